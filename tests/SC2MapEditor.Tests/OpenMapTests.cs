/*
 * Opens copies of the sample map and checks what the form builds from them: tree nodes with
 * name:value labels, the parsed entries the grid shows, the strings and script text, and the icons
 * on the map view. Most tests look nodes up by label path through Editor.Node and use the lookup
 * itself as the check. The last tests build UnitData and a race straight from an XmlDocument to
 * check reload and logging. One test checks that a second map opened on the same form carries none
 * of the first map's strings.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using SC2MapEditor;
using Xunit;

namespace SC2MapEditor.Tests
{
    /// <summary>
    /// Opening a map: the tree, the grid, the strings and script views and the map view.
    /// </summary>
    public class OpenMapTests
    {
        [Fact]
        public void TreeShowsUnitFieldsWeaponCommandsAndRace()
        {
            EditorForm Form = Editor.Open(Editor.CopySample());
            Sc2EditorTreeNode Marine = Editor.Node(Form, "UnitData", "Marine");
            // Each field label is name:value, and resources show as "Cost: Minerals:50".
            foreach (string Field in new[] { "Race:Terr", "MaxLife:45", "Cost: Minerals:50", "ResourceDrop: Minerals:1", "Movable:1", "Light:1" })
                Editor.Node(Form, "UnitData", "Marine", Field);
            Editor.Node(Form, "UnitData", "Marine", "Weapon", "Damage:6");
            // Commands sit four levels deep: Commands, the command, the train action, then its
            // fields.
            Editor.Node(Form, "UnitData", "Marine", "Commands", "Command Marine", "Train Marine", "Time:25");
            Editor.Node(Form, "UnitData", "Marine", "Commands", "Command Marine", "Train Marine", "Minerals:50");
            Editor.Node(Form, "RaceData", "Terr", "Start Minerals:50");
            Editor.Node(Form, "RaceData", "Terr", "StartingUnit", "Unit:CommandCenter");
            // ModelData is not in the map, so it comes from the game's Base.SC2Data.
            Assert.Equal("Terr", Marine.MPath.Race);
            // RequirementData is nowhere: an empty catalog.
            Assert.Empty(Editor.Node(Form, "RequirementData").Nodes);
            // The catalog behind that node also holds no entries.
            Assert.Empty(Form.CurrentMap.GetGameData("RequirementData").Entries);
        }

        [Fact]
        public void SelectingAnEntryShowsItsParsedObjectInTheGrid()
        {
            EditorForm Form = Editor.Open(Editor.CopySample());
            Editor.Get<TreeView>(Form, "DataTree").SelectedNode = Editor.Node(Form, "UnitData", "Marine");
            UnitData Marine = (UnitData)Editor.Get<PropertyGrid>(Form, "DataGrid").SelectedObject;
            Assert.Equal(45f, Marine._LifeMax.data);
            Assert.Equal(2.25f, Marine._Speed.data);
            Assert.Equal(UnitRace.Terr, Marine._Race.data);
            // Values read from the file are not marked changed.
            Assert.False(Marine._LifeMax.Changed);
            Assert.Equal(UnitResource.Vespene, Marine._CostResource.data[1].index);
            // The flags come back in the order the file lists them.
            Assert.Equal(new List<UnitFlagList> { UnitFlagList.Movable, UnitFlagList.Turnable }, Marine._FlagArray.data);
            Assert.Equal("GaussRifle", Marine._WeaponArray.data[0].Link);
            Assert.Equal("BarracksTrain,Train1", Marine._CardLayouts.data[0].LayoutButtons[1].AbilCmd);
            // Nested lists are parsed: the first fidget's first chance has value 50.
            Assert.Equal(50, Marine._Fidget.data[0].ChanceArray[0].value);
            // The map's string wins over the base one; the tooltip is only in the base strings.
            Assert.Equal("Marine", Marine.GameName);
            Assert.Equal("General-purpose infantry.", Marine.GameTooltip);

            Editor.Get<TreeView>(Form, "DataTree").SelectedNode = Editor.Node(Form, "RaceData", "Terr");
            object Race = Editor.Get<PropertyGrid>(Form, "DataGrid").SelectedObject;
            // The race's property is read by reflection and cast to SC2Property<int?>, using the
            // name as declared, "_FoodCieling".
            Assert.Equal(200, ((SC2Property<int?>)Race.GetType().GetProperty("_FoodCieling").GetValue(Race, null)).data);
        }

        [Fact]
        public void StringsViewShowsTheTableAndAGalaxyNodeShowsItsScript()
        {
            EditorForm Form = Editor.Open(Editor.CopySample());
            Assert.Contains("Button/Hotkey/Marine=A", Editor.Get<TextBox>(Form, "StringsView").Text);
            // Selecting the .galaxy node loads its script text into the script view.
            Editor.Get<TreeView>(Form, "DataTree").SelectedNode = Editor.Node(Form, "MapScript.galaxy");
            Assert.Contains("void InitMap", Editor.Get<TextBox>(Form, "ScriptView").Text);
        }

        [Fact]
        public void MapViewDrawsEachObjectAsItsIcon()
        {
            string Map = Editor.CopySample();
            // An id that is no number is read as the others.
            File.WriteAllText(Path.Combine(Map, "Objects"), Editor.ReadMapFile(Map, "Objects").Replace("<Doodad id=\"3\"", "<Doodad id=\"D3\""));
            EditorForm Form = Editor.Open(Map);
            // Three objects give three icon controls.
            Assert.Equal(3, Editor.Get<Panel>(Form, "MapView").Controls.Count);
            Unit Marine = (Unit)Editor.Node(Form, "Objects", "Unit", "Marine 1").BoundObject;
            // Icons are placed at the object's map coordinates, 40 and 30, times
            // Sc2EditorMap.Scale.
            Assert.Equal(new Point(40 * Sc2EditorMap.Scale, 30 * Sc2EditorMap.Scale), Marine.Icon.Location);
            // A flag's index is kept as a string.
            Assert.Equal("HeightAbsolute", Marine._Flag.data[0].index);
            Editor.Node(Form, "Objects", "Point", "Start Location");
            Editor.Node(Form, "Objects", "Doodad", "Rocks D3");
        }

        [Fact]
        public void CustomDataPathIsReadInsteadOfTheMap()
        {
            string Custom = Editor.CopySample();
            // The custom folder's unit catalog holds only a Zergling with LifeMax 35.
            File.WriteAllText(Path.Combine(Custom, "Base.SC2Data", "GameData", "UnitData.xml"),
                "<?xml version=\"1.0\" encoding=\"utf-8\"?><Catalog><CUnit id=\"Zergling\"><LifeMax value=\"35\"/></CUnit></Catalog>");
            // The map opened is another fresh copy; the third argument points data reads at the
            // custom folder.
            EditorForm Form = Editor.Open(Editor.CopySample(), false, Custom);
            Editor.Node(Form, "UnitData", "Zergling", "MaxLife:35");
            // Only the Zergling is listed, so the map's own Marine was not read.
            Assert.Single(Editor.Node(Form, "UnitData").Nodes);
        }

        [Fact]
        public void OpeningASecondMapDropsTheFirstMapsStrings()
        {
            const string StringsFile = "enUS.SC2Data\\LocalizedData\\GameStrings.txt";
            string First = Editor.CopySample();
            // The first map's strings hold only a Zealot name.
            File.WriteAllText(Path.Combine(First, "enUS.SC2Data", "LocalizedData", "GameStrings.txt"), "Unit/Name/Zealot=Zealot\r\n");
            string Second = Editor.CopySample();
            EditorForm Form = Editor.Open(First);
            // The second map opens on the same form without closing it first.
            Form.OpenMap(Second);
            Assert.DoesNotContain("Zealot", Editor.Get<TextBox>(Form, "StringsView").Text);
            Editor.Get<TreeView>(Form, "DataTree").SelectedNode = Editor.Node(Form, "UnitData", "Marine");
            UnitData Marine = (UnitData)Editor.Get<PropertyGrid>(Form, "DataGrid").SelectedObject;
            Marine.GameName = "Space Marine";
            // The name is set on the object directly, and the grid event is raised by hand.
            Editor.Raise(Editor.Get<PropertyGrid>(Form, "DataGrid"), "OnPropertyValueChanged", new PropertyValueChangedEventArgs(null, null));
            // The first menu's second item saves into the second map.
            Form.Menu.MenuItems[0].MenuItems[1].PerformClick();
            string Saved = Editor.ReadMapFile(Second, StringsFile);
            Assert.Contains("Unit/Name/Marine=Space Marine", Saved);
            // The saved table has the new name and nothing from the first map.
            Assert.DoesNotContain("Zealot", Saved);
        }

        [Fact]
        public void UnknownTagIsLoggedAndReloadDoesNotRepeatListEntries()
        {
            XmlDocument Doc = new XmlDocument();
            Doc.LoadXml("<Catalog><CUnit id=\"Probe\"><NoSuchTag value=\"1\"/><CostResource index=\"Minerals\" value=\"50\"/><FlagArray index=\"Worker\" value=\"1\"/></CUnit></Catalog>");
            // NoSuchTag is no known field; parsing logs it and goes on to the lists.
            UnitData Probe = new UnitData((XmlElement)Doc.DocumentElement.FirstChild);
            // Reloading from the same element must replace the lists, not append to them, so each
            // still has one item.
            Probe.Reload((XmlElement)Doc.DocumentElement.FirstChild);
            Assert.Single(Probe._CostResource.data);
            Assert.Single(Probe._FlagArray.data);
            // A race reloads through BaseData, as a tree edit reloads it.
            Doc.LoadXml("<Catalog><CRace id=\"Prot\"><ShowResource index=\"Minerals\" value=\"1\"/><StartingResource index=\"Minerals\" value=\"50\"/></CRace></Catalog>");
            // RaceData is created by name through reflection, with the element as its constructor
            // argument.
            BaseData Race = (BaseData)Activator.CreateInstance(typeof(BaseData).Assembly.GetType("SC2MapEditor.RaceData"), Doc.DocumentElement.FirstChild);
            Race.Reload((XmlElement)Doc.DocumentElement.FirstChild);
            foreach (string List in new[] { "_ShowResource", "_StartingResource" })
            {
                object Property = Race.GetType().GetProperty(List).GetValue(Race, null);
                Assert.Single((IList)Property.GetType().GetProperty("data").GetValue(Property, null));
            }
            // The log is read from log.txt in the working directory.
            Assert.Contains("Unsupported XML tag: NoSuchTag in Probe", File.ReadAllText("log.txt"));
        }
    }
}
