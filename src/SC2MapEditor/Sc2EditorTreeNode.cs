using System;
using System.Windows.Forms;

namespace SC2MapEditor
{
    /// <summary>
    /// Tree node that can be a category folder, an XML entry, an editable field or a galaxy file
    /// root, depending on which constructor built it.
    /// </summary>
    public class Sc2EditorTreeNode : TreeNode
    {
        /** Galaxy file reference */
        public SC2GalaxyFile GalaxyFile { get; private set; }

        public string EntryName = "";           // XML entry having added this node as child
        public string DataName = "";            // XML game data having added this node anywhere
        public int ObjectRef = -1;              // For game data object field node, &lt;elem&gt; id property
        public string FieldLabel = "";          // For game data object field node, label concerning field
        public string FieldValue = "";          // For game data object field node, value of field
        public bool Editable = false;           // For game data object field node, permission of editing
        public object BinaryValue = null;       // For binary file text box node, value of field
        public object EnumType = null;          // For game data object field node, type of choice if its enumerable
        public int AttributeRef = -1;           // For game data object field node, value of id attribute
        public string AttributeName = "";       // For game data object field node, label of attribute containing ObjectRef value
        public bool Changed = false;            // For game data, node structure update permission assertion
        public ModelPath MPath = null;          // For text attribute node, model path reference
        public object BoundObject = null;       // For any node, object binding

        /* Categorized node creator (for categories folders in the trees) */
        public Sc2EditorTreeNode(string Text) : this()
        {
            this.Text = Text;
        }

		/* XML data subnode creator */
		public Sc2EditorTreeNode(string Data, string Entry) : this()
		{
			EntryName = Entry;
			DataName = Data;
			this.Text = this.EntryName;
		}

		/* Game data object field node creator */
		public Sc2EditorTreeNode(string Label, string Value, int Ref, string Attr, string DataName, string EntryName) : this()
		{
			this.DataName = DataName;
			this.EntryName = EntryName;
			this.FieldLabel = Label;
			this.FieldValue = Value;
			this.Editable = true;
            this.AttributeRef = Ref;
            this.AttributeName = Attr;
			this.ObjectRef = Ref;
			// Changed starts false, so this call only rebuilds Text; it never pushes the node back
			// to the game data during construction.
			this.UpdateField();
		}

		public Sc2EditorTreeNode(string Label, string Value, int Ref, string Attr, string DataName, string EntryName, Object Type) : this()
		{
			this.DataName = DataName;
			this.EntryName = EntryName;
			this.FieldLabel = Label;
			this.FieldValue = Value;
			this.Editable = true;
			this.AttributeRef = Ref;
			this.AttributeName = Attr;
			this.ObjectRef = Ref;
			this.UpdateField();
		    // EnumType is set after UpdateField, which does not read it, so the order here has no
		    // effect on the label.
		    this.EnumType = Type;
		    this.BuildDefaultContextMenu();
		}

        public Sc2EditorTreeNode()
        {

        }

        /* Game data object field node creator (shortcut) */
        public Sc2EditorTreeNode(string Label, string Value, Boolean Edit) : this()
        {
            this.FieldLabel = Label;
            this.FieldValue = Value;
            // Editable is assigned after UpdateField; with ObjectRef still -1 the call only sets
            // Text, so the order is harmless.
            this.UpdateField();
            this.Editable = Edit;
        }

        /* Game data object field node creator (shortcut) */
        public Sc2EditorTreeNode(string Label, string Value, Boolean Edit, object Type) : this(Label, Value, Edit)
        {
			this.EnumType = Type;
			this.BuildDefaultContextMenu();
        }

        /* Root node creator for Sc2 file */
        public Sc2EditorTreeNode(SC2GalaxyFile galaxyFile) : this()
        {
            // Requires galaxyFile and its FileInfo to be non-null, otherwise this throws before
            // GalaxyFile is set.
            this.Text = galaxyFile.FileInfo.FileName;
            this.GalaxyFile = galaxyFile;
        }

        /* Default context menu creation: an enum field offers its members' StringValue (or name) */
        public void BuildDefaultContextMenu()
        {
            Type Enumeration = this.EnumType as Type;
            if (Enumeration == null || !Enumeration.IsEnum)
                return;
            this.ContextMenu = new ContextMenu();
            foreach (string Name in Enum.GetNames(Enumeration))
            {
                object[] Values = Enumeration.GetField(Name).GetCustomAttributes(typeof(StringValueAttribute), false);
                string Value = Values.Length > 0 ? ((StringValueAttribute)Values[0]).Value : Name;
                this.ContextMenu.MenuItems.Add(Name, delegate(object sender, EventArgs ea)
                {
                    this.FieldValue = Value;
                    this.Changed = true;
                    this.UpdateField();
                });
            }
        }

        /* Binded object creation */
        public void BindToObject(object o)
        {
            this.BoundObject = o;
        }

        /* Field node structure changed test */
        public void UpdateField()
		{
		    // Text always has the form "Label:Value", e.g. "Life:100"; a node built from a plain
		    // label without a field gets ":" alone.
		    this.Text = this.FieldLabel + ":" + this.FieldValue;

		    // BinaryValue acts as a marker: only a node that already holds a binary value gets the
		    // new text copied into it, and null stays null.
		    if (this.BinaryValue != null)
                this.BinaryValue = this.FieldValue;

			// Only nodes tied to an XML object (ObjectRef set) and flagged Changed reach the game
			// data, so plain display nodes never trigger an update.
			if(this.ObjectRef != -1)
			{
				if(this.Changed)
				{
					EditorForm.GetForm().CurrentMap.GetGameData(this.DataName).UpdateNode(this);
					EditorForm.GetForm().ReloadEntry(this);
				}
			}
		}
    }

    public class ModelPath
    {
        public string Type = String.Empty;
        public string Race = String.Empty;
        public string Name = String.Empty;

        public ModelPath(string t, string r, string n)
        {
            this.Type = t;
            this.Race = r;
            this.Name = n;
        }
    }
}
