using MpqLib.Mpq;

namespace SC2MapEditor
{
    /// <summary>
    /// A galaxy script of the map: its file in the archive and the script's text.
    /// </summary>
    public class SC2GalaxyFile
    {
        public CFileInfo FileInfo { get; private set; }

        public string Text { get; private set; }

        public SC2GalaxyFile(CFileInfo FileInfo, string Text)
        {
            this.FileInfo = FileInfo;
            this.Text = Text;
        }
    }
}
