/*
 * Holds one race entry from an editor XML document as a set of SC2Property fields that the
 * property grid edits, each through the editor type named in its attribute. The constructor passes
 * the element to BaseData and then runs parseElement on it, while Reload empties the four list
 * fields before reparsing. ProcessData turns each entry of a document into a tree node named by
 * its id attribute and bound to a new RaceData. RaceStartingUnit is the element type of the
 * starting-unit list and shows as an expandable object in the grid.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.Windows.Forms;

namespace SC2MapEditor
{
    /// <summary>
    /// DefaultProperty makes _AttributeId the property the grid selects first when a race is shown.
    /// </summary>
    [Serializable()]
    [DefaultProperty("_AttributeId")]
    class RaceData : BaseData
    {
        /// <summary>
        /// SC2PropertyEditor serves single values, SC2TextureEditor the image paths and
        /// SC2CollectionEditor the list fields. The int and enum fields are nullable, as
        /// SC2Property&lt;T&gt; rejects a T whose default is not null.
        /// </summary>
        [Editor(typeof(SC2PropertyEditor), typeof(UITypeEditor))]
        public SC2Property<UnitRace?> _AttributeId { get; set; }

        [Editor(typeof(SC2TextureEditor), typeof(UITypeEditor))]
        public SC2Property<string> _DefeatImage { get; set; }

        [Editor(typeof(SC2PropertyEditor), typeof(UITypeEditor))]
        public SC2Property<string> _DefeatMusic { get; set; }

        [Editor(typeof(SC2CollectionEditor), typeof(UITypeEditor))]
        public SC2Property<List<AbilityFlags>> _Flags { get; set; }

        [Editor(typeof(SC2PropertyEditor), typeof(UITypeEditor))]
        public SC2Property<int?> _FoodCieling { get; set; }

        [Editor(typeof(SC2PropertyEditor), typeof(UITypeEditor))]
        public SC2Property<string> _GameMusic { get; set; }

        [Editor(typeof(SC2PropertyEditor), typeof(UITypeEditor))]
        public SC2Property<int?> _Gloassary { get; set; }

        [Editor(typeof(SC2TextureEditor), typeof(UITypeEditor))]
        public SC2Property<string> _LoadingImage { get; set; }

        [Editor(typeof(SC2PropertyEditor), typeof(UITypeEditor))]
        public SC2Property<string> _Name { get; set; }

        [Editor(typeof(SC2CollectionEditor), typeof(UITypeEditor))]
        public SC2Property<List<UnitResource>> _ShowResource { get; set; }

        [Editor(typeof(SC2CollectionEditor), typeof(UITypeEditor))]
        public SC2Property<List<UnitCostResource>> _StartingResource { get; set; }

        [Editor(typeof(SC2CollectionEditor), typeof(UITypeEditor))]
        public SC2Property<List<RaceStartingUnit>> _StartingUnitArray { get; set; }

        [Editor(typeof(SC2PropertyEditor), typeof(UITypeEditor))]
        public SC2Property<string> _StartLocationAlert { get; set; }

        [Editor(typeof(SC2TextureEditor), typeof(UITypeEditor))]
        public SC2Property<string> _VictoryImage { get; set; }

        [Editor(typeof(SC2PropertyEditor), typeof(UITypeEditor))]
        public SC2Property<string> _VictoryMusic { get; set; }

        [Editor(typeof(SC2PropertyEditor), typeof(UITypeEditor))]
        public SC2Property<int?> _GlossaryTeamColorIndex { get; set; }

        public RaceData(XmlElement data)
            : base(data)
        {
            ParentType = "RaceData";
                parseElement(data);
        }

        /// <summary>
        /// The lists are emptied before reparsing, so their entries are not added twice. Other
        /// properties keep their objects.
        /// </summary>
        public override void Reload(XmlElement Data)
        {
            ClearArrays();
            parseElement(Data);
        }

        /// <summary>
        /// Each list is emptied in place, so the SC2Property object stays the same, and a field
        /// that is still null is skipped.
        /// </summary>
        public void ClearArrays()
        {
            if (_StartingResource != null)
            {
                _StartingResource.data.Clear();
            }
            if (_StartingUnitArray != null)
            {
                _StartingUnitArray.data.Clear();
            }
            if (_Flags != null)
            {
                _Flags.data.Clear();
            }
            if (_ShowResource != null)
            {
                _ShowResource.data.Clear();
            }
        }

        /// <summary>
        /// Every entry must carry an id attribute, otherwise Attributes["id"] is null and reading
        /// its Value throws. The id is passed as both of the first two node arguments.
        /// </summary>
        public static void ProcessData(Sc2EditorTreeNode RootNode, Sc2EditorXmlDocument doc)
        {
            string name;
            Sc2EditorTreeNode tmpNode;
            RaceData rd;
            foreach (KeyValuePair<string, XmlElement> xe in doc.Entries)
            {
                name = xe.Value.Attributes["id"].Value;
                tmpNode = new Sc2EditorTreeNode(name, name, false);
                RootNode.Nodes.Add(tmpNode);
                rd = new RaceData(xe.Value);
                tmpNode.BindToObject(rd);
            }
        }
    }

    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class RaceStartingUnit
    {
        /// <summary>
        /// Offset starts as an empty list, so entries can be added to it without a null check.
        /// </summary>
        public RaceStartingUnit()
        {
            Offset = new List<UnitOffset>();
        }

        /// <summary>
        /// Each offset is a small object holding one string, which the collection editor can create
        /// through the parameterless constructor.
        /// </summary>
        public class UnitOffset
        {
            public UnitOffset()
            {

            }
            public string value { get; set; }

        }

        public string Unit { get; set; }

        public int? Count { get; set; }

        public List<UnitOffset> Offset { get; set; }
    }
}
