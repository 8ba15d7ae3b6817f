/*
 * Drives the editor form the way a user would, then saves, reopens and checks that each edit
 * survived: tree label edits, context menu clicks, property grid edits, a right-click on the map
 * view and typing in the strings view. Each test works on its own map from Editor.CopySample, so
 * tests share no files. GridEdit and EditLabel stand in for the grid and the tree. GridEdit
 * converts text through the property's converter with a GridContext, then raises the grid's change
 * event with the old value. Every test that reopens replaces Form with the form SaveAndReopen
 * returns, and later checks read from that form.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using SC2MapEditor;
using Xunit;

namespace SC2MapEditor.Tests
{
    /// <summary>
    /// Each edit made as the form takes it, saved, and seen again in the reopened map.
    /// </summary>
    public class EditMapTests
    {
        /// <summary>
        /// Path of the unit catalog relative to the map folder, read back after saving to check the
        /// written XML text.
        /// </summary>
        const string UnitFile = "Base.SC2Data\\GameData\\UnitData.xml";

        private static UnitData SelectMarine(EditorForm Form)
        {
            // Selecting the Marine node puts its parsed entry into the grid; the cast assumes the
            // grid then holds a UnitData.
            Editor.Get<TreeView>(Form, "DataTree").SelectedNode = Editor.Node(Form, "UnitData", "Marine");
            return (UnitData)Editor.Get<PropertyGrid>(Form, "DataGrid").SelectedObject;
        }

        /// <summary>
        /// Sets a property as the grid does, through its converter, and raises the grid's event.
        /// </summary>
        private static void GridEdit(EditorForm Form, object Object, string Property, string Text)
        {
            // The property is looked up by its name as a string, so a name that matches no
            // property gives null here and the lines below throw.
            PropertyDescriptor Descriptor = TypeDescriptor.GetProperties(Object)[Property];
            // The old value is read before the set so that the change event below can carry it.
            object Old = Descriptor.GetValue(Object);
            // The text goes through the property's own TypeConverter, with the edited object and
            // descriptor as context, so "80" or a description is parsed the way the grid would
            // parse it.
            Descriptor.SetValue(Object, Descriptor.Converter.ConvertFrom(new GridContext(Object, Descriptor), null, Text));
            // Value first, then the event: the same order the grid follows when a user commits a
            // cell.
            Editor.Raise(Editor.Get<PropertyGrid>(Form, "DataGrid"), "OnPropertyValueChanged", new PropertyValueChangedEventArgs(null, Old));
        }

        /// <summary>
        /// Types the label into the tree's edit box and ends the edit, as Enter does.
        /// </summary>
        private static void EditLabel(EditorForm Form, TreeNode Node, string Label)
        {
            Node.BeginEdit();
            // Any TextBox among the tree's child controls during the edit gets the new label.
            foreach (Control Box in Editor.Get<TreeView>(Form, "DataTree").Controls)
                if (Box is TextBox)
                    Box.Text = Label;
            // EndEdit(false) ends the edit without cancelling it, so the label is committed rather
            // than dropped.
            Node.EndEdit(false);
        }

        [Fact]
        public void FieldEditedInTheTreeIsSaved()
        {
            string Map = Editor.CopySample();
            EditorForm Form = Editor.Open(Map);
            // The label keeps the name:value form; only the value after the colon changes, from 45
            // to 60.
            EditLabel(Form, Editor.Node(Form, "UnitData", "Marine", "MaxLife:45"), "MaxLife:60");
            // Only a bare value is typed here, yet after reopening the node reads "Damage:8" under
            // Weapon, so the field name is kept and only the value is taken.
            EditLabel(Form, Editor.Node(Form, "UnitData", "Marine", "Damage:6"), "8");
            // The node already carries the new text before anything is saved.
            Assert.Equal("MaxLife:60", Editor.Node(Form, "UnitData", "Marine", "MaxLife:60").Text);
            // The lookups after this line search the reopened form; a node that is not there fails
            // the lookup.
            Form = Editor.SaveAndReopen(Form, Map);
            Editor.Node(Form, "UnitData", "Marine", "MaxLife:60");
            Editor.Node(Form, "UnitData", "Marine", "Weapon", "Damage:8");
        }

        [Fact]
        public void EnumChoiceSetsTheMembersStringValue()
        {
            string Map = Editor.CopySample();
            EditorForm Form = Editor.Open(Map);
            // The race is chosen from the node's context menu: Terr becomes Prot, which the
            // reopened tree shows as "Race:Prot".
            Editor.Click(Editor.Node(Form, "UnitData", "Marine", "Race:Terr").ContextMenu, "Prot");
            Editor.Click(Editor.Node(Form, "UnitData", "Marine", "Light:1").ContextMenu, "False");
            // Light="0" clears the attribute: the grid leaves it out, and a grid edit of the list
            // keeps it cleared.
            UnitData Marine = SelectMarine(Form);
            // Of the attributes only Biological is left once Light is cleared.
            Assert.Equal(new List<UnitAttributes> { UnitAttributes.Biological }, Marine._Attributes.data);
            // Replacing the list with Armored and raising the change event stands for a grid edit
            // of the list; after reopening, Light is still 0 and Armored is 1.
            Marine._Attributes.SetData(new List<UnitAttributes> { UnitAttributes.Armored });
            Editor.Raise(Editor.Get<PropertyGrid>(Form, "DataGrid"), "OnPropertyValueChanged", new PropertyValueChangedEventArgs(null, null));
            Form = Editor.SaveAndReopen(Form, Map);
            Editor.Node(Form, "UnitData", "Marine", "Race:Prot");
            Editor.Node(Form, "UnitData", "Marine", "Light:0");
            Editor.Node(Form, "UnitData", "Marine", "Armored:1");
        }

        [Fact]
        public void UnitAddMenuAddsAFlag()
        {
            string Map = Editor.CopySample();
            EditorForm Form = Editor.Open(Map);
            // The menu path is Add, then Flags, then Worker; the flag shows up at once as
            // "Worker:1".
            Editor.Click(Editor.Node(Form, "UnitData", "Marine").ContextMenu, "Add", "Flags", "Worker");
            Editor.Node(Form, "UnitData", "Marine", "Worker:1");
            Form = Editor.SaveAndReopen(Form, Map);
            Editor.Node(Form, "UnitData", "Marine", "Worker:1");
        }

        [Fact]
        public void CategoryAddMenuAddsAnEntry()
        {
            string Map = Editor.CopySample();
            EditorForm Form = Editor.Open(Map);
            // Adding a CUnit to the category makes an entry labelled "CUnit 1".
            Editor.Click(Editor.Node(Form, "UnitData").ContextMenu, "Add", "CUnit");
            Editor.Node(Form, "UnitData", "CUnit 1");
            Form = Editor.SaveAndReopen(Form, Map);
            // After reopening, the entry is found under the label "1" and has a parsed object
            // bound to it.
            Assert.NotNull(Editor.Node(Form, "UnitData", "1").BoundObject);
        }

        [Fact]
        public void MapClickAddsAnObjectWhereItWasClicked()
        {
            string Map = Editor.CopySample();
            // Objects without an XML declaration: the new object still goes under the root.
            File.WriteAllText(Path.Combine(Map, "Objects"), Editor.ReadMapFile(Map, "Objects").Replace("<?xml version=\"1.0\" encoding=\"utf-8\"?>", ""));
            EditorForm Form = Editor.Open(Map);
            Panel MapView = Editor.Get<Panel>(Form, "MapView");
            // A decimal comma in the culture does not reach the position.
            CultureInfo Culture = Thread.CurrentThread.CurrentCulture;
            // The culture is set before the click so it applies while the new position is
            // formatted; the finally restores it even if the click throws, so later tests run in
            // the original culture.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            // A right-button press at (101, 62) records where the menu opened; the expected
            // position 25.25,15.5 is that point divided by four on each axis.
            Editor.Raise(MapView, "OnMouseDown", new MouseEventArgs(MouseButtons.Right, 1, 101, 62, 0));
            try { Editor.Click(MapView.ContextMenu, "Unit"); }
            finally { Thread.CurrentThread.CurrentCulture = Culture; }
            // The sample shows three objects on the map view, and the new unit makes four.
            Assert.Equal(4, MapView.Controls.Count);
            // The new unit is the fifth object, and its position is written with a dot whatever
            // the culture.
            Editor.Node(Form, "Objects", "Unit", "Unit 5", "Position:25.25,15.5,0");
            Form = Editor.SaveAndReopen(Form, Map);
            // After reopening, the Unit category holds the Marine and the new unit.
            Assert.Equal(2, Editor.Node(Form, "Objects", "Unit").Nodes.Count);
            Assert.Equal(4, Editor.Get<Panel>(Form, "MapView").Controls.Count);
        }

        [Fact]
        public void GridEditWritesOnlyChangedValuesUnlessCompleteXML()
        {
            // The same edits run twice: once with plain saving, once with complete XML passed as
            // the second argument to Open.
            foreach (bool Complete in new[] { false, true })
            {
                string Map = Editor.CopySample();
                EditorForm Form = Editor.Open(Map, Complete);
                UnitData Marine = SelectMarine(Form);
                // Setting data directly skips the change mark, so this value is saved only when
                // complete XML writes everything.
                Marine._Speed.data = 3f; // set, but not marked changed
                GridEdit(Form, Marine, "_LifeMax", "80");
                // A value with non-ASCII letters checks that the text survives the round trip
                // through the saved file.
                GridEdit(Form, Marine, "_Description", "Infanterie légère");
                Form = Editor.SaveAndReopen(Form, Map);
                Marine = SelectMarine(Form);
                Assert.Equal(80f, Marine._LifeMax.data);
                Assert.Equal("Infanterie légère", Marine._Description.data);
                // Without complete XML, the sample's 2.25 comes back; with it, the 3 set above was
                // written too.
                Assert.Equal(Complete ? 3f : 2.25f, Marine._Speed.data);
            }
        }

        [Fact]
        public void GridEditOfAPlacedObjectWritesItsAttribute()
        {
            string Map = Editor.CopySample();
            EditorForm Form = Editor.Open(Map);
            // The placed Marine is selected first so the grid's change event acts on it.
            Editor.Get<TreeView>(Form, "DataTree").SelectedNode = Editor.Node(Form, "Objects", "Unit", "Marine 1");
            // _player is set from the text "2" through its converter.
            GridEdit(Form, Editor.Node(Form, "Objects", "Unit", "Marine 1").BoundObject, "_player", "2");
            Form = Editor.SaveAndReopen(Form, Map);
            Assert.Equal(2, ((Unit)Editor.Node(Form, "Objects", "Unit", "Marine 1").BoundObject)._player.data);
        }

        [Fact]
        public void GameNameEditedInTheGridGoesIntoTheStrings()
        {
            string Map = Editor.CopySample();
            EditorForm Form = Editor.Open(Map);
            // A name edit shows up as the Unit/Name/Marine line in the strings view before any
            // save.
            GridEdit(Form, SelectMarine(Form), "GameName", "Space Marine");
            Assert.Contains("Unit/Name/Marine=Space Marine", Editor.Get<TextBox>(Form, "StringsView").Text);
            Form = Editor.SaveAndReopen(Form, Map);
            Assert.Equal("Space Marine", SelectMarine(Form).GameName);
            // Only the name line is written; no tooltip line for Marine is added to the map's
            // strings.
            Assert.DoesNotContain("Button/Tooltip/Marine", Editor.ReadMapFile(Map, "enUS.SC2Data\\LocalizedData\\GameStrings.txt"));
        }

        [Fact]
        public void DeleteRemovesTheObjectFromTheMap()
        {
            string Map = Editor.CopySample();
            EditorForm Form = Editor.Open(Map);
            // Delete removes both the tree node and the icon, so the map view drops from three
            // controls to two.
            Editor.Click(Editor.Node(Form, "Objects", "Unit", "Marine 1").ContextMenu, "Delete");
            Assert.Equal(2, Editor.Get<Panel>(Form, "MapView").Controls.Count);
            Form = Editor.SaveAndReopen(Form, Map);
            Assert.Empty(Editor.Node(Form, "Objects", "Unit").Nodes);
            Assert.Equal(2, Editor.Get<Panel>(Form, "MapView").Controls.Count);
        }

        [Fact]
        public void EditedStringsAreSaved()
        {
            string Map = Editor.CopySample();
            EditorForm Form = Editor.Open(Map);
            TextBox Strings = Editor.Get<TextBox>(Form, "StringsView");
            // The caret is moved to the end so that Paste appends instead of replacing text.
            Strings.SelectionStart = Strings.TextLength;
            Strings.Paste("Unit/Name/Zealot=Zélote\r\n");
            Form = Editor.SaveAndReopen(Form, Map);
            Assert.Contains("Unit/Name/Zealot=Zélote", Editor.ReadMapFile(Map, "enUS.SC2Data\\LocalizedData\\GameStrings.txt"));
        }

        [Fact]
        public void LineDeletedInTheStringsViewStaysOutAfterAGridNameEdit()
        {
            string Map = Editor.CopySample();
            EditorForm Form = Editor.Open(Map);
            TextBox Strings = Editor.Get<TextBox>(Form, "StringsView");
            // The hotkey line goes, and a line whose value holds '=' comes in.
            Strings.Text = Strings.Text.Replace("Button/Hotkey/Marine=A", "Button/Name/Marine=<c val=\"ff8000\">Élite</c>");
            // The grid name edit that follows must not bring back the deleted hotkey line or drop
            // the new one.
            GridEdit(Form, SelectMarine(Form), "GameName", "Space Marine");
            Form = Editor.SaveAndReopen(Form, Map);
            string Saved = Editor.ReadMapFile(Map, "enUS.SC2Data\\LocalizedData\\GameStrings.txt");
            Assert.Contains("Unit/Name/Marine=Space Marine", Saved);
            Assert.Contains("Button/Name/Marine=<c val=\"ff8000\">Élite</c>", Saved);
            Assert.DoesNotContain("Button/Hotkey/Marine", Saved);
        }

        /// <summary>
        /// A list of an enum is one element per item with index and value="1"; a list of a class is
        /// one element per item, its list properties as child elements; both replace what was there.
        /// </summary>
        [Fact]
        public void ListsAreWrittenBackInPlaceOfTheirElements()
        {
            string Map = Editor.CopySample();
            // A comment inside a list element that the write replaces.
            File.WriteAllText(Path.Combine(Map, "Base.SC2Data", "GameData", "UnitData.xml"), Editor.ReadMapFile(Map, UnitFile).Replace("<CardLayouts CardId=\"Card\">", "<CardLayouts CardId=\"Card\"><!-- main card -->"));
            EditorForm Form = Editor.Open(Map);
            UnitData Marine = SelectMarine(Form);
            // Replacing the flags with only Worker drops Movable and Turnable, so no "Movable"
            // text may remain.
            Marine._FlagArray.SetData(new List<UnitFlagList> { UnitFlagList.Worker });
            UnitCardLayouts Card = new UnitCardLayouts();
            Card.CardId = "Main";
            // Column is left unset and is expected to be written as Column="0".
            Card.LayoutButtons.Add(new UnitCardLayouts.UnitLayoutButtons { Face = "Move", Row = 1 });
            Marine._CardLayouts.SetData(new List<UnitCardLayouts> { Card });
            // One change event covers both list replacements.
            Editor.Raise(Editor.Get<PropertyGrid>(Form, "DataGrid"), "OnPropertyValueChanged", new PropertyValueChangedEventArgs(null, null));
            Form = Editor.SaveAndReopen(Form, Map);
            string Xml = Editor.ReadMapFile(Map, UnitFile);
            Assert.Contains("<FlagArray index=\"Worker\" value=\"1\" />", Xml);
            Assert.DoesNotContain("Movable", Xml);
            // The exact text shows that the comment went with the old element and that the new
            // card has a single LayoutButtons child.
            Assert.Contains("<CardLayouts CardId=\"Main\"><LayoutButtons Face=\"Move\" Row=\"1\" Column=\"0\" /></CardLayouts>", Xml);
            // The reopened Marine has one card layout, not the old one plus the new one.
            Assert.Single(SelectMarine(Form)._CardLayouts.data);
        }

        /// <summary>
        /// The tree's field nodes point at the elements a grid edit wrote, and the grid shows what a
        /// tree edit wrote, so neither edit undoes the other.
        /// </summary>
        [Fact]
        public void TreeAndGridEditsOfOneEntryKeepEachOther()
        {
            string Map = Editor.CopySample();
            EditorForm Form = Editor.Open(Map);
            UnitData Marine = SelectMarine(Form);
            // Two cost entries are set through the grid: 90 minerals and 25 vespene.
            Marine._CostResource.SetData(new List<UnitCostResource> { new UnitCostResource { index = UnitResource.Minerals, value = 90 }, new UnitCostResource { index = UnitResource.Vespene, value = 25 } });
            Editor.Raise(Editor.Get<PropertyGrid>(Form, "DataGrid"), "OnPropertyValueChanged", new PropertyValueChangedEventArgs(null, null));
            // The tree then edits the minerals node that the grid wrote, from 90 to 150, keeping
            // the vespene entry.
            EditLabel(Form, Editor.Node(Form, "UnitData", "Marine", "Cost: Minerals:90"), "Cost: Minerals:150");
            // The first menu's second item writes the map here; the form is disposed and reopened
            // by hand with complete XML, not through SaveAndReopen.
            Form.Menu.MenuItems[0].MenuItems[1].PerformClick();
            Form.Dispose();
            Form = Editor.Open(Map, true);
            Marine = SelectMarine(Form);
            EditLabel(Form, Editor.Node(Form, "UnitData", "Marine", "MaxLife:45"), "MaxLife:120");
            // The tree edit reaches the object already shown in the grid, without selecting it
            // again.
            Assert.Equal(120f, Marine._LifeMax.data);
            // This grid edit comes after the tree edit and must keep MaxLife at 120.
            GridEdit(Form, Marine, "GameName", "Space Marine");
            Form = Editor.SaveAndReopen(Form, Map);
            Editor.Node(Form, "UnitData", "Marine", "Cost: Minerals:150");
            Editor.Node(Form, "UnitData", "Marine", "Cost: Vespene:25");
            Editor.Node(Form, "UnitData", "Marine", "MaxLife:120");
            Assert.Equal("Space Marine", SelectMarine(Form).GameName);
        }

        [Fact]
        public void SaveWritesChangedDocumentsOnlyAndBaseOnesIntoTheMap()
        {
            string Map = Editor.CopySample();
            string Upgrades = Editor.ReadMapFile(Map, "Base.SC2Data\\GameData\\UpgradeData.xml");
            string Strings = Editor.ReadMapFile(Map, "enUS.SC2Data\\LocalizedData\\GameStrings.txt");
            EditorForm Form = Editor.Open(Map);
            // ModelData comes from the game's base data, not the map; marking it changed is the
            // only edit.
            Form.CurrentMap.GetGameData("ModelData").Changed = true;
            Form = Editor.SaveAndReopen(Form, Map);
            // Saving writes it into the map's own GameData folder, and the reopened catalog
            // reports InMap.
            Assert.Contains("<CModel id=\"Marine\"", Editor.ReadMapFile(Map, "Base.SC2Data\\GameData\\ModelData.xml"));
            Assert.True(Form.CurrentMap.GetGameData("ModelData").InMap);
            // Untouched documents keep their exact text; upgrades and strings are compared with
            // what was read before opening.
            Assert.Equal(Upgrades, Editor.ReadMapFile(Map, "Base.SC2Data\\GameData\\UpgradeData.xml"));
            Assert.Equal(Strings, Editor.ReadMapFile(Map, "enUS.SC2Data\\LocalizedData\\GameStrings.txt"));
        }

        /// <summary>
        /// The context the grid hands to a converter: the edited object and its property.
        /// </summary>
        private class GridContext : ITypeDescriptorContext
        {
            public GridContext(object Instance, PropertyDescriptor Descriptor)
            {
                this.Instance = Instance;
                PropertyDescriptor = Descriptor;
            }
            /// <summary>
            /// No container or services are offered; a converter asking for either gets null.
            /// </summary>
            public IContainer Container { get { return null; } }
            public object Instance { get; private set; }
            public PropertyDescriptor PropertyDescriptor { get; private set; }
            public void OnComponentChanged() { }
            /// <summary>
            /// Returning true lets the change go ahead.
            /// </summary>
            public bool OnComponentChanging() { return true; }
            public object GetService(System.Type serviceType) { return null; }
        }
    }
}
