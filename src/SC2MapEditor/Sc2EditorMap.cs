using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using MpqLib.Mpq;

namespace SC2MapEditor
{
    /// <summary>
    /// One opened map: its archive, a document for every supported game data name, its galaxy
    /// scripts, and the map view that shows its placed objects.
    /// </summary>
    public class Sc2EditorMap
    {
        public const int Scale = 4;             // map view pixels per map unit
        const string StringsFile = "enUS.SC2Data\\LocalizedData\\GameStrings.txt";
        const string EmptyData = "<?xml version=\"1.0\" encoding=\"utf-8\"?><Catalog/>";

        private CArchive Archive;
        private Settings Settings;
        private Panel MapView;
        private Dictionary<string, Sc2EditorXmlDocument> GameData = new Dictionary<string, Sc2EditorXmlDocument>();
        public List<SC2GalaxyFile> GalaxyFiles = new List<SC2GalaxyFile>();

        /// <summary>
        /// Each document is the map's own, else the one in the game's Base.SC2Data (Settings.Path),
        /// else an empty catalog, so that every GetGameData call finds one.
        /// </summary>
        public Sc2EditorMap(string MapPath, Settings Settings, Panel MapView)
        {
            Archive = new CArchive(MapPath);
            this.Settings = Settings;
            this.MapView = MapView;
            foreach (string Name in SC2DataFactory.GetSupportedData())
            {
                byte[] Data = ReadMapFile(DataPath(Name));
                bool InMap = Data != null;
                if (!InMap)
                    Data = ReadBaseFile("GameData", Name + ".xml");
                XmlDocument Doc = new XmlDocument();
                if (Data != null)
                    Doc.Load(new MemoryStream(Data));
                else
                    Doc.LoadXml(EmptyData);
                if (SC2DataFactory.HasMultipleTags(Name))
                    GameData[Name] = new Sc2EditorXmlDocument(Doc, SC2DataFactory.GetMultipleTags(Name));
                else
                    GameData[Name] = new Sc2EditorXmlDocument(Doc, SC2DataFactory.DataEntryName(Name));
                GameData[Name].InMap = InMap;
            }
            Sc2EditorStringManager.Init(ReadMapFile(StringsFile) ?? new byte[0], ReadBaseFile("..", "enUS.SC2Data", "LocalizedData", "GameStrings.txt") ?? new byte[0]);
            foreach (CFileInfo FileInfo in Archive.FindFiles("*.galaxy"))
            {
                GalaxyFiles.Add(new SC2GalaxyFile(FileInfo, Encoding.UTF8.GetString(Archive.ReadFile(FileInfo.FileName))));
            }
        }

        public Sc2EditorXmlDocument GetGameData(string Name)
        {
            return GameData[Name];
        }

        /// <summary>
        /// The document's path in the map; Objects lies at the map's root.
        /// </summary>
        private static string DataPath(string Name)
        {
            if (Name == "Objects")
                return "Objects";
            return "Base.SC2Data\\GameData\\" + Name + ".xml";
        }

        /// <summary>
        /// Reads from Settings.CustomDataPath instead of the archive when it is set. Null when the
        /// file is missing.
        /// </summary>
        private byte[] ReadMapFile(string FileName)
        {
            if (Settings.CustomDataPath != "")
            {
                string FullName = Path.Combine(Settings.CustomDataPath, FileName.Replace('\\', Path.DirectorySeparatorChar));
                return File.Exists(FullName) ? File.ReadAllBytes(FullName) : null;
            }
            if (Archive.GetFileInfo(FileName) == null)
                return null;
            return Archive.ReadFile(FileName);
        }

        /// <summary>
        /// A file below the game's Base.SC2Data, or null when it is missing or no path is set.
        /// </summary>
        private byte[] ReadBaseFile(params string[] Names)
        {
            if (Settings.Path == "")
                return null;
            string FullName = Path.Combine(Settings.Path, Path.Combine(Names));
            return File.Exists(FullName) ? File.ReadAllBytes(FullName) : null;
        }

        /// <summary>
        /// Draws an object on the map view at its position's x and y.
        /// </summary>
        public PictureBox PlaceObject(XmlElement Element)
        {
            string[] Position = Element.GetAttribute("position").Split(Utility.CommaSplit);
            PictureBox Icon = new PictureBox();
            Icon.Size = new Size(6, 6);
            Icon.BackColor = Element.Name == "Unit" ? Color.Red : Element.Name == "Doodad" ? Color.LimeGreen : Color.Yellow;
            Icon.Location = new Point((int)(float.Parse(Position[0], CultureInfo.InvariantCulture) * Scale) + MapView.AutoScrollPosition.X,
                (int)(float.Parse(Position[1], CultureInfo.InvariantCulture) * Scale) + MapView.AutoScrollPosition.Y);
            MapView.Controls.Add(Icon);
            return Icon;
        }

        /// <summary>
        /// Writes every changed document into the map, also one that came from the base data, and
        /// the strings when they changed.
        /// </summary>
        public void Save()
        {
            foreach (KeyValuePair<string, Sc2EditorXmlDocument> Data in GameData)
            {
                if (!Data.Value.Changed)
                    continue;
                Archive.WriteFile(DataPath(Data.Key), Data.Value.GetDocument().ToByteArray());
                Data.Value.Changed = false;
                Data.Value.InMap = true;
            }
            if (Sc2EditorStringManager.IsChanged)
            {
                Archive.WriteFile(StringsFile, Sc2EditorStringManager.GetData());
                Sc2EditorStringManager.IsChanged = false;
            }
        }
    }
}
