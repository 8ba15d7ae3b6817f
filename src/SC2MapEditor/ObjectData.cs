/*
 * Wraps the elements of a map's Objects data as editable objects and shows them in the editor's
 * tree. ProcessData first creates one group node for each tag returned by
 * SC2DataFactory.GetMultipleTags("Objects"). It then builds an ObjectData subclass for each
 * document entry by reflection, labels a node after it and binds the object to that node. Unit,
 * Doodad, Group and Camera lift selected XML attributes into SC2Property properties so the
 * property grid can edit them, and their Reload clears list properties before parsing again.
 * RemoveNode, reached from each node's Delete menu item, detaches the tree node, the drawing icon
 * and the XML element, then flags the Objects data as changed.
 */
using System.Collections.Generic;
using System.Xml;
using System.Reflection;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using System;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Security.Permissions;
	namespace SC2MapEditor
	{

    //ObjectData subclasses are located all below in seperate classes !!

    //class ObjectData is the basic wrapper class for a SC2 data <objects> element.
    public class ObjectData : BaseData
    {
        public string _const { get; set; }

        //we need a reference to keep track of the bitmap object for drawing
        private PictureBox _Icon;
        /// <summary>
        /// RemoveNode reads this to take the icon control off its parent; while it is null, no
        /// control is removed.
        /// </summary>
        public PictureBox Icon
        {
            get { return _Icon; }
            set { _Icon = value; }
        }

        /// <summary>
        /// base(data) runs first, then the "Objects" parent type is set before parsing; RemoveNode
        /// later uses the same ParentType key to look up the game data to flag as changed.
        /// </summary>
        public ObjectData(XmlElement data) : base(data)
        {
            ParentType = "Objects"; //parent type associated with this class

            parseElement(data); //call method to parse element and retrieve values
        }

        //blank constructor
        public ObjectData()
        {
            // Constructors that build new objects from arguments, such as Unit(string, string,
            // string), run this one implicitly, so they get the Objects parent type too.
            ParentType = "Objects"; //parent type associated with this class
        }
        
        //creates a node for this object type inside the TreeView
        public static Sc2EditorTreeNode AddNewNode(Sc2EditorTreeNode RootNode, ObjectData OData)
        {
            // The label falls back to the bare id, and units, doodads and points override it the
            // same way ProcessData does. For example, a Unit with id "7" and unit type "TypeA"
            // gets the label "TypeA 7".
            string treenodename = OData.id;
            string id = OData.id; //by default
            //change the treenode string
            if (OData is Unit)
            {
                // A Unit passed here must have _unitType set, or reading .data throws
                // NullReferenceException; the three-argument Unit constructor always sets it.
                treenodename = ((Unit)OData)._unitType.data + " " + id;
            }
            else if (OData is Doodad)
            {
                // A doodad without a type attribute keeps the plain id as its label.
                if (((Doodad)OData)._type != null)
                    treenodename = ((Doodad)OData)._type.data + " " + id;
            }
            else if (OData is ObjectPoint)
            {
                // A point with a name is labelled by the name alone, without the id.
                if (((ObjectPoint)OData)._name != null)
                    treenodename = ((ObjectPoint)OData)._name.data;
            }

            Sc2EditorTreeNode Node = new Sc2EditorTreeNode(treenodename); //create new node

            // Binding must come before CreateContextMenu is used, because the Delete handler reads
            // BoundObject from the node.
            Node.BindToObject(OData); //bind object to node

            RootNode.Nodes.Add(Node);
            // EnsureVisible expands the node's parents and scrolls the tree so the new node is on
            // screen.
            Node.EnsureVisible();

            // Shows the new object in the form's property grid right away, so it can be edited
            // just after it is added.
            EditorForm.GetForm().BindPropertyGrid(OData);

            //set context menu
            CreateContextMenu(Node);
            return Node;
        }

        //constructs a context menu
        public static void CreateContextMenu(Sc2EditorTreeNode Node)
        {
            // The delegate captures Node and casts its BoundObject to ObjectData only when Delete
            // is clicked. Both callers in this class bind the node before calling here.
            ContextMenu cm = new ContextMenu();
            MenuItem del = new MenuItem("Delete");
            del.Click += delegate(object sender, EventArgs ea) { ((ObjectData)Node.BoundObject).RemoveNode(Node); };
            cm.MenuItems.Add(del);
            Node.ContextMenu = cm;
        }

        //this method handles removing the node + removal of bitmap icon
        public void RemoveNode(Sc2EditorTreeNode Node)
        {
            // The steps run in order: tree node, icon control, XML element, then the change flag.
            // Node.Parent, Icon.Parent and XMLData.ParentNode are dereferenced directly, so each
            // must still be attached when this runs.
            Node.Parent.Nodes.Remove(Node); //remove node from tree
            if (Icon != null)
                Icon.Parent.Controls.Remove(Icon); //remove drawing icon control

            XMLData.ParentNode.RemoveChild(XMLData); //remove element from XML
            // Marks the whole "Objects" data set as changed so the removal is saved; the bound
            // object itself is not touched here.
            EditorForm.GetForm().CurrentMap.GetGameData(ParentType).Changed = true; //flag XML as changed
        }

        //processes entries in the XmlDocument to a TreeView
        public static void ProcessData(Sc2EditorTreeNode RootNode, Sc2EditorXmlDocument doc)
        {
            //first create all parent node's this object's children will be nested into
            Dictionary<string,Sc2EditorTreeNode> parentnodes = new Dictionary<string,Sc2EditorTreeNode>();
            // Reused first for the group nodes and then for each entry's node.
            Sc2EditorTreeNode newnode;

            // One group node per tag name, keyed by that name. A duplicate tag would make
            // Dictionary.Add throw ArgumentException.
            foreach (string key in SC2DataFactory.GetMultipleTags("Objects"))
            {
                newnode = new Sc2EditorTreeNode(key);
                parentnodes.Add(key,newnode);
                RootNode.Nodes.Add(newnode);
            }

            //create child nodes
            foreach (KeyValuePair<string, XmlElement> entry in doc.Entries)
            {
                // Each entry needs an id attribute; without one, the attribute indexer returns
                // null and reading .Value throws.
                string treenodename = entry.Value.Attributes["id"].Value; //treenode display name
                string id = treenodename; //id stays the same

                string xmlname = entry.Value.Name;
                // The XML element Point maps to the class ObjectPoint. Every other element name is
                // used directly as the class name, so a Doodad element becomes
                // SC2MapEditor.Doodad.
                if (xmlname == "Point") xmlname = "ObjectPoint";

                // A null assembly name makes Activator search the calling assembly. The element is
                // passed to the type's constructor that takes one XmlElement, and the as cast
                // yields null if the created type is not an ObjectData.
                ObjectData value = Activator.CreateInstance(null,"SC2MapEditor."+xmlname, false,BindingFlags.Default, null, new object[] { entry.Value }, null, null).Unwrap() as ObjectData; //cast it to object data
                //change the treenode string
                if (xmlname == "Unit")
                {
                    // As in AddNewNode, the label becomes the unit type, a space and the id; this
                    // reads _unitType without a null check, so a unit element is expected to carry
                    // unitType.
                    treenodename = ((Unit)value)._unitType.data + " " + id;
                }
                else if (xmlname == "Doodad")
                {
                    if (((Doodad)value)._type != null)
                        treenodename = ((Doodad)value)._type.data + " " + id;
                }
                else if (xmlname == "ObjectPoint")
                {
                    if (((ObjectPoint)value)._name != null)
                        treenodename = ((ObjectPoint)value)._name.data;
                }

                newnode = new Sc2EditorTreeNode(treenodename);
                // The group is found by the raw element name, not by xmlname, so a Point entry
                // goes under the group keyed "Point". An element name missing from the tag list
                // makes the indexer throw KeyNotFoundException.
                parentnodes[entry.Value.Name].Nodes.Add(newnode);

                // Unlike AddNewNode, this neither expands the node nor binds the property grid, so
                // loading a whole document does not change the selection.
                newnode.BindToObject(value); //bind object to node
                //set context menu
                CreateContextMenu(newnode);
            }
        }
    
    }
    //Props can be added manually for extra features
    public class Unit : ObjectData
    {
        [Editor(typeof(SC2PropertyEditor), typeof(UITypeEditor))]
        public SC2Property<string> _position { get; set; }

        /// <summary>
        /// Category(" ") places these collection properties in their own group in the property
        /// grid, apart from the attribute properties below.
        /// </summary>
        [Editor(typeof(SC2CollectionEditor), typeof(UITypeEditor)), Category(" ")]
        public SC2Property<List<ObjectAIRebuild>> _AIRebuild { get; set; }
        [Editor(typeof(SC2CollectionEditor), typeof(UITypeEditor)), Category(" ")]
        public SC2Property<List<ObjectFlag>> _Flag { get; set; }
        [Editor(typeof(SC2CollectionEditor), typeof(UITypeEditor)), Category(" ")]
        public SC2Property<List<Spawn>> _Spawn { get; set; }
        [Editor(typeof(SC2CollectionEditor), typeof(UITypeEditor)), Category(" ")]
        public SC2Property<List<ObjectAIActive>> _AIActive { get; set; }
        [Editor(typeof(SC2CollectionEditor), typeof(UITypeEditor)), Category(" ")]
        public SC2Property<List<PatrolPoint>> _PatrolPoint { get; set; }

        [Editor(typeof(SC2CollectionEditor), typeof(UITypeEditor)), Category(" ")]
        public SC2Property<List<ObjectAIFlag>> _AIFlag { get; set; }

#region "Standard Attributes"

        /// <summary>
        /// The attribute properties stay null unless ConvertToElements finds the matching attribute
        /// or the argument constructor sets them.
        /// </summary>
        [Editor(typeof(SC2PropertyEditor), typeof(UITypeEditor))]
        public SC2Property<int?> _resources { get; set; }

        [Editor(typeof(SC2PropertyEditor), typeof(UITypeEditor))]
        public SC2Property<int?> _player { get; set; }

        [Editor(typeof(SC2PropertyEditor), typeof(UITypeEditor))]
        public SC2Property<string> _scale { get; set; }

        [Editor(typeof(SC2PropertyEditor), typeof(UITypeEditor))]
        public SC2Property<string> _section { get; set; }

        [Editor(typeof(SC2PropertyEditor), typeof(UITypeEditor))]
        public SC2Property<string> _unitType { get; set; }

        [Editor(typeof(SC2PropertyEditor), typeof(UITypeEditor))]
        public SC2Property<string> _variation { get; set; }

        [Editor(typeof(SC2PropertyEditor), typeof(UITypeEditor))]
        public SC2Property<string> _rotation { get; set; }

#endregion
        /// <summary>
        /// base(data) runs first, so ObjectData has already called parseElement before the
        /// attribute names are registered and the attributes are converted.
        /// </summary>
        public Unit(XmlElement data)
            : base(data)
        {
             SetAttributeFields();
            ConvertToElements(data); //some attributes can't be represented in Attribute form, so convert them to objects
        }
        //adds any name attributes to a list of lists
        //the editor can then create sub property pages for them
        //SC2Properties will be created for these
        public void SetAttributeFields()
        {
            // Each entry is a property name whose part after the underscore matches the XML
            // attribute that ConvertToElements reads into it, such as _unitType for unitType.
            AttributeValues.Add("_variation");
            AttributeValues.Add("_position");
            AttributeValues.Add("_rotation");
            AttributeValues.Add("_scale");
            AttributeValues.Add("_unitType");
            AttributeValues.Add("_section");
            AttributeValues.Add("_resources");
            AttributeValues.Add("_player");
        }

        //blank constructor used for new unit creation
        public Unit(string ID, string Position,string Type) {
            // Without an XmlElement, properties come from the arguments. Scale starts at "1,1,1",
            // and XMLtagName is set to "Unit", the element name ProcessData maps to this class.
            SetAttributeFields();
            id = ID;
            _position = new SC2Property<string>();
            _position.data = Position;
            _unitType = new SC2Property<string>();
            _unitType.data = Type;
            _scale = new SC2Property<string>();
            _scale.data = "1,1,1";
            XMLtagName = "Unit";
        }

        public override void Reload(XmlElement Data)
        {
            //erase all lists before processing data to avoid double entries
            //lists are not initialized by default
            //"!= null" is important here
            if (_AIFlag != null)
                _AIFlag.data.Clear();
            if (_AIRebuild != null)
                _AIRebuild.data.Clear();
            if (_AIActive != null)
                _AIActive.data.Clear();
            if (_PatrolPoint != null)
                _PatrolPoint.data.Clear();
            if (_Spawn != null)
                _Spawn.data.Clear();
            if (_Flag != null)
                _Flag.data.Clear();

            // Parse and parseElement come from the base classes. Unit calls both here, while
            // Doodad, Group and Camera call only Parse.
            Parse(Data);
            parseElement(Data);
        }

        //converts some attributes to SC2Property objects to make them accessible in the property grid
        public void ConvertToElements(XmlElement data)
        {
            // Each attribute is copied only when present. A missing attribute leaves any earlier
            // property value in place, and a present one replaces it with a new SC2Property.
            if (data.HasAttribute("position"))
            {
                _position = new SC2Property<string>();
                _position.data = data.Attributes["position"].Value;
            }
            if (data.HasAttribute("rotation"))
            {
                _rotation = new SC2Property<string>();
                _rotation.data = data.Attributes["rotation"].Value;
            }
            if (data.HasAttribute("scale"))
            {
                _scale = new SC2Property<string>();
                _scale.data = data.Attributes["scale"].Value;
            }
            if (data.HasAttribute("unitType"))
            {
                _unitType = new SC2Property<string>();
                _unitType.data = data.Attributes["unitType"].Value;
            }
            if (data.HasAttribute("variation"))
            {
                _variation = new SC2Property<string>();
                _variation.data = data.Attributes["variation"].Value;
            }
            if (data.HasAttribute("section"))
            {
                _section = new SC2Property<string>();
                _section.data = data.Attributes["section"].Value;
            }

            if (data.HasAttribute("player"))
            {
                _player = new SC2Property<int?>();
                // int.Parse throws FormatException on a non-integer value such as "1.5"; a value
                // of "2" gives 2.
                _player.data = int.Parse(data.Attributes["player"].Value);
            }

            if (data.HasAttribute("resources"))
            {
                _resources = new SC2Property<int?>();
                // Same parsing rule as player: a value of "500" gives 500, and a non-integer
                // throws.
                _resources.data = int.Parse(data.Attributes["resources"].Value);
            }
        }
    }

    public class Doodad : ObjectData
    {
        [Editor(typeof(SC2CollectionEditor), typeof(UITypeEditor)), Category(" ")]
        public SC2Property<List<ObjectFlag>> _Flag { get; set; }

        [Editor(typeof(SC2PropertyEditor), typeof(UITypeEditor))]
        public SC2Property<string> _position { get; set; }

        [Editor(typeof(SC2PropertyEditor), typeof(UITypeEditor))]
        public SC2Property<string> _scale { get; set; }

        [Editor(typeof(SC2PropertyEditor), typeof(UITypeEditor))]
        public SC2Property<string> _section { get; set; }

        [Editor(typeof(SC2PropertyEditor), typeof(UITypeEditor))]
        public SC2Property<string> _type { get; set; }

        [Editor(typeof(SC2PropertyEditor), typeof(UITypeEditor))]
        public SC2Property<string> _variation { get; set; }

        [Editor(typeof(SC2PropertyEditor), typeof(UITypeEditor))]
        public SC2Property<string> _rotation { get; set; }

        /// <summary>
        /// Follows the same order as Unit: the base constructor parses first, then the attribute
        /// names are registered and the attributes converted.
        /// </summary>
        public Doodad(XmlElement data) : base(data)
        {
            SetAttributeFields();
            ConvertToElements(data);
        }

        public void SetAttributeFields()
        {
            // Same list as Unit, but with _type in place of _unitType and without _resources and
            // _player.
            AttributeValues.Add("_variation");
            AttributeValues.Add("_position");
            AttributeValues.Add("_rotation");
            AttributeValues.Add("_scale");
            AttributeValues.Add("_type");
            AttributeValues.Add("_section"); 
        }

        public override void Reload(XmlElement Data)
        {
            // _Flag is the only list property on Doodad, so it is the only one cleared before
            // Parse.
            if (_Flag != null)
                _Flag.data.Clear();

            Parse(Data);
        }

        //blank constructor used for new unity creation
        public Doodad(string ID, string Position, string Type) {
            // Mirrors the Unit argument constructor: position and type come from the arguments,
            // scale starts at "1,1,1", and the tag name is Doodad.
            SetAttributeFields();
            id = ID;
            _position = new SC2Property<string>();
            _position.data = Position;
            _scale = new SC2Property<string>();
            _scale.data = "1,1,1";
            _type = new SC2Property<string>();
            _type.data = Type;
            XMLtagName = "Doodad";
        }

        //converts some attributes to SC2Property objects to make them accessible in the property grid
        public void ConvertToElements(XmlElement data)
        {
            // Same copy rule as Unit: only attributes present on the element replace the current
            // property values.
            if (data.HasAttribute("position"))
            {
                _position = new SC2Property<string>();
                _position.data = data.Attributes["position"].Value;
            }
            if (data.HasAttribute("rotation"))
            {
                _rotation = new SC2Property<string>();
                _rotation.data = data.Attributes["rotation"].Value;
            }
            if (data.HasAttribute("scale"))
            {
                _scale = new SC2Property<string>();
                _scale.data = data.Attributes["scale"].Value;
            }
            if (data.HasAttribute("type"))
            {
                _type = new SC2Property<string>();
                _type.data = data.Attributes["type"].Value;
            }
            if (data.HasAttribute("variation"))
            {
                _variation = new SC2Property<string>();
                _variation.data = data.Attributes["variation"].Value;
            }
            if (data.HasAttribute("section"))
            {
                _section = new SC2Property<string>();
                _section.data = data.Attributes["section"].Value;
            }
        }
    }

    public class Group : ObjectData
    {
        [Editor(typeof(SC2CollectionEditor), typeof(UITypeEditor)), Category(" ")]
        public SC2Property<List<GroupObject>> _GroupObject { get; set; }

        [Editor(typeof(SC2PropertyEditor), typeof(UITypeEditor))]
        public SC2Property<string> _name { get; set; }

        [Editor(typeof(SC2PropertyEditor), typeof(UITypeEditor))]
        public SC2Property<string> _type { get; set; }

        [Editor(typeof(SC2PropertyEditor), typeof(UITypeEditor))]
        public SC2Property<string> _loot { get; set; }

        /// <summary>
        /// Unlike Unit and Doodad, Group registers no attribute names and converts only the type
        /// and loot attributes.
        /// </summary>
        public Group(XmlElement data)
            : base(data)
        {
            ConvertToElements(data);
        }

        public override void Reload(XmlElement Data)
        {
            // _GroupObject is the only list property here, so it is cleared before Parse to avoid
            // entries doubling up on reload.
            if (_GroupObject != null)
                _GroupObject.data.Clear();
            Parse(Data);
        }

        //converts some attributes to SC2Property objects to make them accessible in the property grid
        public void ConvertToElements(XmlElement data)
        {
            // Only type and loot are read; other attributes on the element are not copied into
            // properties here.
            if (data.HasAttribute("type"))
            {
                _type = new SC2Property<string>();
                _type.data = data.Attributes["type"].Value;
            }
            if (data.HasAttribute("loot"))
            {
                _loot = new SC2Property<string>();
                _loot.data = data.Attributes["loot"].Value;
            }
        }
    }

    public class Camera : ObjectData
    {
        [Editor(typeof(SC2CollectionEditor), typeof(UITypeEditor)), Category(" ")]
        public SC2Property<List<CameraValue>> _CameraValue { get; set; }

        [Editor(typeof(SC2PropertyEditor), typeof(UITypeEditor))]
        public SC2Property<string> _position { get; set; }

        [Editor(typeof(SC2PropertyEditor), typeof(UITypeEditor))]
        public SC2Property<string> _scale { get; set; }

        [Editor(typeof(SC2PropertyEditor), typeof(UITypeEditor))]
        public SC2Property<string> _section { get; set; }

        [Editor(typeof(SC2PropertyEditor), typeof(UITypeEditor))]
        public SC2Property<string> _variation { get; set; }

        [Editor(typeof(SC2PropertyEditor), typeof(UITypeEditor))]
        public SC2Property<string> _rotation { get; set; }

        [Editor(typeof(SC2PropertyEditor), typeof(UITypeEditor))]
        public SC2Property<string> _name { get; set; }

        [Editor(typeof(SC2PropertyEditor), typeof(UITypeEditor))]
        public SC2Property<string> _color { get; set; }

        [Editor(typeof(SC2PropertyEditor), typeof(UITypeEditor))]
        public SC2Property<string> _target { get; set; }

        /// <summary>
        /// The base constructor parses first, then up to eight attributes are converted: position,
        /// rotation, scale, name, color, target, variation and section.
        /// </summary>
        public Camera(XmlElement data) : base(data)
        {
            ConvertToElements(data);
        }

        public override void Reload(XmlElement Data)
        {
            // _CameraValue is the only list property, so it alone is cleared before Parse.
            if (_CameraValue != null)
                _CameraValue.data.Clear();
            Parse(Data);
        }

        //blank constructor used for new unity creation
        public Camera(string ID, string Position,string Type) {
            // Sets the id and position from the arguments, a scale of "1,1,1" and the tag name
            // Camera; the other properties stay null.
            id = ID;
            _position = new SC2Property<string>();
            _position.data = Position;
            _scale = new SC2Property<string>();
            _scale.data = "1,1,1";
            XMLtagName = "Camera";
        }

        //converts some attributes to SC2Property objects to make them accessible in the property grid
        public void ConvertToElements(XmlElement data)
        {
            // Each of the eight attributes is copied only when present, so absent ones leave their
            // property unchanged.
            if (data.HasAttribute("position"))
            {
                _position = new SC2Property<string>();
                _position.data = data.Attributes["position"].Value;
            }
            if (data.HasAttribute("rotation"))
            {
                _rotation = new SC2Property<string>();
                _rotation.data = data.Attributes["rotation"].Value;
            }
            if (data.HasAttribute("scale"))
            {
                _scale = new SC2Property<string>();
                _scale.data = data.Attributes["scale"].Value;
            }
            if (data.HasAttribute("name"))
            {
                _name = new SC2Property<string>();
                _name.data = data.Attributes["name"].Value;
            }
            if (data.HasAttribute("color"))
            {
                _color = new SC2Property<string>();
                _color.data = data.Attributes["color"].Value;
            }
            if (data.HasAttribute("target"))
            {
                _target = new SC2Property<string>();
                _target.data = data.Attributes["target"].Value;
            }
            if (data.HasAttribute("variation"))
            {
                _variation = new SC2Property<string>();
                _variation.data = data.Attributes["variation"].Value;
            }
            if (data.HasAttribute("section"))
            {
                _section = new SC2Property<string>();
                _section.data = data.Attributes["section"].Value;
            }
        }
    }

}
