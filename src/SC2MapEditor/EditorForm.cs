using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace SC2MapEditor
{
    /// <summary>
    /// The editor's window: the game data tree, the property grid of the selected object, and the
    /// map, strings and script views of the open map.
    /// </summary>
    public class EditorForm : Form
    {
        private static EditorForm Editor;       // the open editor, reached by the data classes

        private TreeView DataTree;
        private PropertyGrid DataGrid;
        private TabControl Views;
        private TabPage ScriptPage;
        private Panel MapView;
        private TextBox StringsView;
        private TextBox ScriptView;
        private Sc2EditorTreeNode ObjectsNode;  // category node of the placed objects
        private Point MapClick;                 // last mouse position on the map view
        private Sc2EditorTreeNode GridNode;     // tree node bound to the object in the grid
        private bool SettingStrings;            // the strings view is being filled from the table

        public Settings Settings { get; private set; }

        public Sc2EditorMap CurrentMap { get; private set; }

        public static EditorForm GetForm()
        {
            return Editor;
        }

        public EditorForm(Settings Settings)
        {
            Editor = this;
            this.Settings = Settings;
            Text = "SC2 Map Editor";
            Size = new Size(1100, 700);

            MainMenu Menu = new MainMenu();
            MenuItem FileItem = Menu.MenuItems.Add("File");
            FileItem.MenuItems.Add("Open...", delegate(object sender, EventArgs ea)
            {
                using (FolderBrowserDialog Dialog = new FolderBrowserDialog())
                {
                    Dialog.Description = "Map folder";
                    if (Dialog.ShowDialog() == DialogResult.OK)
                        OpenMap(Dialog.SelectedPath);
                }
            });
            FileItem.MenuItems.Add("Save", delegate(object sender, EventArgs ea)
            {
                if (CurrentMap != null)
                    CurrentMap.Save();
            });
            FileItem.MenuItems.Add("Exit", delegate(object sender, EventArgs ea) { Close(); });
            this.Menu = Menu;

            DataTree = new TreeView();
            DataTree.Name = "DataTree";
            DataTree.Dock = DockStyle.Fill;
            DataTree.HideSelection = false;
            DataTree.LabelEdit = true;
            DataTree.AfterSelect += DataTree_AfterSelect;
            DataTree.BeforeLabelEdit += delegate(object sender, NodeLabelEditEventArgs e) { e.CancelEdit = !((Sc2EditorTreeNode)e.Node).Editable; };
            DataTree.AfterLabelEdit += DataTree_AfterLabelEdit;

            DataGrid = new PropertyGrid();
            DataGrid.Name = "DataGrid";
            DataGrid.Dock = DockStyle.Fill;
            DataGrid.PropertyValueChanged += DataGrid_PropertyValueChanged;

            MapView = new Panel();
            MapView.Name = "MapView";
            MapView.Dock = DockStyle.Fill;
            MapView.AutoScroll = true;
            MapView.BackColor = Color.Black;
            MapView.MouseDown += delegate(object sender, MouseEventArgs e) { MapClick = e.Location; };
            MapView.ContextMenu = new ContextMenu();
            foreach (string Type in SC2DataFactory.GetMultipleTags("Objects"))
            {
                string ObjectType = Type;
                MapView.ContextMenu.MenuItems.Add(ObjectType, delegate(object sender, EventArgs ea) { AddObject(ObjectType); });
            }

            StringsView = NewTextView("StringsView");
            StringsView.TextChanged += delegate(object sender, EventArgs e)
            {
                if (!SettingStrings)
                    Sc2EditorStringManager.Text = StringsView.Text;
            };
            ScriptView = NewTextView("ScriptView");
            ScriptView.ReadOnly = true;

            Views = new TabControl();
            Views.Dock = DockStyle.Fill;
            Views.TabPages.Add("Map");
            Views.TabPages[0].Controls.Add(MapView);
            Views.TabPages.Add("Strings");
            Views.TabPages[1].Controls.Add(StringsView);
            ScriptPage = new TabPage("Script");
            ScriptPage.Controls.Add(ScriptView);
            Views.TabPages.Add(ScriptPage);

            SplitContainer Right = new SplitContainer();
            Right.Dock = DockStyle.Fill;
            Right.Panel1.Controls.Add(DataGrid);
            Right.Panel2.Controls.Add(Views);
            SplitContainer Main = new SplitContainer();
            Main.Dock = DockStyle.Fill;
            Main.Panel1.Controls.Add(DataTree);
            Main.Panel2.Controls.Add(Right);
            Controls.Add(Main);
            Main.SplitterDistance = 300;
            Right.SplitterDistance = 350;
        }

        private static TextBox NewTextView(string Name)
        {
            TextBox View = new TextBox();
            View.Name = Name;
            View.Multiline = true;
            View.WordWrap = false;
            View.ScrollBars = ScrollBars.Both;
            View.Dock = DockStyle.Fill;
            return View;
        }

        /// <summary>
        /// Fills the tree with a category node per supported data name, draws the placed objects
        /// and adds a root node per galaxy script.
        /// </summary>
        public void OpenMap(string MapPath)
        {
            DataGrid.SelectedObject = null;
            DataTree.Nodes.Clear();
            MapView.Controls.Clear();
            CurrentMap = new Sc2EditorMap(MapPath, Settings, MapView);
            foreach (string Name in SC2DataFactory.GetSupportedData())
            {
                Sc2EditorTreeNode Category = NewCategoryNode(Name);
                DataTree.Nodes.Add(Category);
                Sc2EditorXmlDocument Doc = CurrentMap.GetGameData(Name);
                if (Name == "Objects")
                {
                    ObjectsNode = Category;
                    ObjectData.ProcessData(Category, Doc);
                    foreach (TreeNode Group in Category.Nodes)
                    {
                        foreach (Sc2EditorTreeNode Node in Group.Nodes)
                        {
                            ObjectData Object = (ObjectData)Node.BoundObject;
                            Object.Icon = CurrentMap.PlaceObject(Object.XMLData);
                        }
                    }
                    continue;
                }
                foreach (XmlElement Entry in Doc.Entries.Values)
                {
                    Sc2EditorTreeNode Node = SC2DataFactory.GetNode(Entry, Name);
                    if (Name == "UnitData")
                        Node.BindToObject(new UnitData(Entry));
                    else if (Name == "RaceData")
                        Node.BindToObject(new RaceData(Entry));
                    Category.Nodes.Add(Node);
                }
            }
            foreach (SC2GalaxyFile GalaxyFile in CurrentMap.GalaxyFiles)
            {
                DataTree.Nodes.Add(new Sc2EditorTreeNode(GalaxyFile));
            }
            SetStringText(Sc2EditorStringManager.Text);
            Sc2EditorStringManager.IsChanged = false;
            Text = "SC2 Map Editor - " + MapPath;
        }

        /// <summary>
        /// The category's Add menu offers its entry types.
        /// </summary>
        private static Sc2EditorTreeNode NewCategoryNode(string Name)
        {
            Sc2EditorTreeNode Category = new Sc2EditorTreeNode(Name, Name);
            Category.ContextMenu = new ContextMenu();
            MenuItem Add = Category.ContextMenu.MenuItems.Add("Add");
            List<string> Types = SC2DataFactory.HasMultipleTags(Name) ? SC2DataFactory.GetMultipleTags(Name) : new List<string> { SC2DataFactory.DataEntryName(Name) };
            foreach (string Type in Types)
            {
                string EntryType = Type;
                Add.MenuItems.Add(EntryType, delegate(object sender, EventArgs ea) { SC2DataFactory.AddNewNode(Category, Name, EntryType, 0, 0, 0); });
            }
            return Category;
        }

        /// <summary>
        /// Adds an object of the type at the map view's last clicked position, under its group node.
        /// </summary>
        private void AddObject(string Type)
        {
            foreach (Sc2EditorTreeNode Group in ObjectsNode.Nodes)
            {
                if (Group.Text == Type)
                    SC2DataFactory.AddNewNode(Group, "Objects", Type, (MapClick.X - MapView.AutoScrollPosition.X) / (float)Sc2EditorMap.Scale, (MapClick.Y - MapView.AutoScrollPosition.Y) / (float)Sc2EditorMap.Scale, 0);
            }
        }

        private void DataTree_AfterSelect(object sender, TreeViewEventArgs e)
        {
            Sc2EditorTreeNode Node = (Sc2EditorTreeNode)e.Node;
            if (Node.BoundObject != null)
            {
                GridNode = Node;
                BindPropertyGrid(Node.BoundObject);
            }
            if (Node.GalaxyFile != null)
            {
                ScriptView.Text = Node.GalaxyFile.Text;
                Views.SelectedTab = ScriptPage;
            }
        }

        /// <summary>
        /// The new label's value part, after "Label:" when the user kept it, goes to the field.
        /// UpdateField writes the label itself, so the edit's own text is dropped.
        /// </summary>
        private void DataTree_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            if (e.Label == null)
                return;
            e.CancelEdit = true;
            Sc2EditorTreeNode Node = (Sc2EditorTreeNode)e.Node;
            Node.FieldValue = e.Label.StartsWith(Node.FieldLabel + ":") ? e.Label.Substring(Node.FieldLabel.Length + 1) : e.Label;
            Node.Changed = true;
            Node.UpdateField();
        }

        /// <summary>
        /// Writes the grid's object into its element, then builds the entry's field nodes again as
        /// OpenMap does, since a written list has new elements. Placed objects have no field nodes.
        /// </summary>
        private void DataGrid_PropertyValueChanged(object sender, PropertyValueChangedEventArgs e)
        {
            BaseData Data = (BaseData)DataGrid.SelectedObject;
            Data.UpdateElement();
            if (Data is ObjectData)
                return;
            TreeNodeCollection Fields = SC2DataFactory.GetNode(Data.XMLData, Data.ParentType).Nodes;
            TreeNode[] Built = new TreeNode[Fields.Count];
            Fields.CopyTo(Built, 0);
            Fields.Clear();
            DataTree.SelectedNode = GridNode;
            GridNode.Nodes.Clear();
            GridNode.Nodes.AddRange(Built);
        }

        /// <summary>
        /// After a tree edit, the entry's object, bound to the node or to the nearest node above it,
        /// is parsed again from its element, and the grid shows its values anew.
        /// </summary>
        public void ReloadEntry(TreeNode Node)
        {
            while (Node != null && ((Sc2EditorTreeNode)Node).BoundObject == null)
                Node = Node.Parent;
            if (Node == null)
                return;
            BaseData Data = (BaseData)((Sc2EditorTreeNode)Node).BoundObject;
            Data.Reload(Data.XMLData);
            DataGrid.Refresh();
        }

        public void BindPropertyGrid(object Object)
        {
            DataGrid.SelectedObject = Object;
        }

        public void SetStringText(string Text)
        {
            SettingStrings = true;
            StringsView.Text = Text;
            SettingStrings = false;
        }
    }
}
