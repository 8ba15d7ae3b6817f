/*
 * Builds the editor's tree view of SC2 game-data XML and adds the new elements created from that
 * tree. Init fills four static lookup tables, and every other method reads them, so Init must run
 * first. GetNode sends each data entry to a builder for its data type. The builders read the
 * entry's XML from the current map's game data and add child Sc2EditorTreeNodes. Each child
 * carries a node ID, an attribute name, a data name and an entry name, so a later edit can find
 * the attribute it shows. The add methods create XML elements, insert them through the
 * Sc2EditorXmlDocument, and then add or reload the matching tree nodes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Windows.Forms;
using SC2MapEditor;


    /// <summary>
    /// Describes one XML child tag that AddSimpleFields shows as an editable tree field, and the
    /// optional filter on that tag's plural index attribute.
    /// </summary>
    public class EditTagData
    {
        /// <summary>
        /// Element name that GetEditTagData compares with XmlNode.Name.
        /// </summary>
        public string TagName;
        /// <summary>
        /// Values accepted for the tag's plural index attribute, the one GetPluralIndex names; when
        /// null, any element with a matching name qualifies.
        /// </summary>
        public string[] SupportedTypes;
        /// <summary>
        /// Display label; AddSimpleFields puts it before the matched type as "Label: type", or
        /// shows the type alone when it is empty.
        /// </summary>
        public string Label;
        /// <summary>
        /// Attribute whose value is shown and edited; none of the constructors change it, so every
        /// entry uses "value".
        /// </summary>
        public string AttrName = "value";
        /// <summary>
        /// A member of an enum, stored so that AddSimpleFields can pass its type to the tree node,
        /// for example UnitRace.Neut yields typeof(UnitRace).
        /// </summary>
        public Enum EnumType;

        /// <summary>
        /// Name-only entry: SupportedTypes and EnumType stay null, so the tag matches on its name
        /// and has no enum type.
        /// </summary>
        public EditTagData(string Tag, string Label)
        {
            this.TagName = Tag;
            this.Label = Label;
        }

        /// <summary>
        /// Unlike the four-argument form, this one always splits Types, so Types must not be null.
        /// </summary>
        public EditTagData(string Tag, string Label, string Types)
        {
            this.TagName = Tag;
            this.Label = Label;
            this.SupportedTypes = Types.Split(Utility.PipeSplit);
            this.EnumType = null;
        }

        /// <summary>
        /// Types is a pipe-separated list of accepted index values, for example "Minerals|Vespene"
        /// gives two entries.
        /// </summary>
        public EditTagData(string Tag, string Label, string Types, Enum EnumType)
        {
            this.TagName = Tag;
            this.Label = Label;
            // An empty Types string leaves SupportedTypes null, so the tag matches on its name alone.
            if (Types != "")
                this.SupportedTypes = Types.Split(Utility.PipeSplit);
            this.EnumType = EnumType;
        }
    }

    /// <summary>
    /// Static registry and builder. It decides which data files, tags and element types the editor
    /// shows, and turns their XML into tree nodes.
    /// </summary>
    public static class SC2DataFactory
    {
        /// <summary>
        /// Maps each data name to its single element type. An empty value marks data with several
        /// element types, which MultipleTagData lists instead.
        /// </summary>
        static Dictionary<string, string> SupportedData;
        /// <summary>
        /// Maps a repeated tag to the attribute that tells its copies apart, for example
        /// CostResource to "index".
        /// </summary>
        static Dictionary<string, string> PluralTags;
        /// <summary>
        /// Per data name, the simple tags that AddSimpleFields shows; only "UnitData" is filled.
        /// </summary>
        static Dictionary<string, List<EditTagData>> DisplayedTags;
        /// <summary>
        /// Element types allowed for the data names whose SupportedData value is empty.
        /// </summary>
        static Dictionary<string, List<string>> MultipleTagData;

        /// <summary>
        /// Rebuilds every table from scratch. Any call before this one hits a null dictionary, and
        /// calling it twice replaces the earlier tables.
        /// </summary>
        static public void Init()
        {
            SupportedData = new Dictionary<string, string>();
            SupportedData.Add("RaceData", "CRace" );
            SupportedData.Add("UnitData", "CUnit");
            SupportedData.Add("UpgradeData", "CUpgrade");
            SupportedData.Add("ModelData", "CModel");
            SupportedData.Add("RequirementData", "CRequirement");
            SupportedData.Add("WeaponData", "CWeaponLegacy");
            // These three entries have no single element type; their possible types are listed in
            // MultipleTagData below.
            SupportedData.Add("EffectData", "");
            SupportedData.Add("AbilData", "");
            SupportedData.Add("Objects", "");

            // Effect element types for EffectData. GetWeaponNode follows CEffectDamage,
            // CEffectLaunchMissile and CEffectCreatePersistent.
            List<string> EffectList = new List<string>();
            EffectList.Add("CEffectDamage");
            EffectList.Add("CEffectLaunchMissile");
            EffectList.Add("CEffectSet");
            EffectList.Add("CEffectEnumArea");
            EffectList.Add("CEffectCreatePersistent");
            EffectList.Add("CEffectModifyUnit");
            EffectList.Add("CEffectCreateUnit");
            EffectList.Add("CEffectApplyBehavior");
            EffectList.Add("CEffectCreateHealer");


            List<string> AbilList = new List<string>();
            AbilList.Add("CAbilBuild");
            AbilList.Add("CAbilMorph");
            AbilList.Add("CAbilEffectInstant");
            AbilList.Add("CAbilBehavior");
            AbilList.Add("CAbilTrain");

            List<string> ObjectList = new List<string>();
            ObjectList.Add("Unit");
            ObjectList.Add("Point");
            ObjectList.Add("Doodad");

            // Keys match the SupportedData entries that have an empty element type.
            MultipleTagData = new Dictionary<string, List<string>>();
            MultipleTagData.Add("EffectData", EffectList);
            MultipleTagData.Add("AbilData", AbilList);
            MultipleTagData.Add("Objects", ObjectList);

            // Attribute names differ per tag: most use "index", links use "LINK" or "Reference",
            // and AffectedUnitArray uses "value".
            PluralTags = new Dictionary<string, string>();
            PluralTags.Add("Attributes", "index");
            PluralTags.Add("FlagArray", "index");
            PluralTags.Add("CostResource", "index");
            PluralTags.Add("AbilArray", "LINK");
            PluralTags.Add("Collide", "index");
            PluralTags.Add("BehaviorArray", "LINK");
            PluralTags.Add("EditorFlags", "index");
            PluralTags.Add("PlaneArray", "index");
            PluralTags.Add("EffectArray", "Reference");
            PluralTags.Add("AffectedUnitArray", "value");
            PluralTags.Add("ResourceDropOff", "index");

            // List order matters: GetEditTagData returns the first entry that matches, and
            // BuildUnitContextMenu lists the Stats items in this order.
            DisplayedTags = new Dictionary<string, List<EditTagData>>();
            DisplayedTags.Add("UnitData", new List<EditTagData>());
            // Empty Types keeps SupportedTypes null, so any Race element matches, and the field
            // carries the UnitRace type.
            DisplayedTags["UnitData"].Add(new EditTagData("Race", "Race", "", UnitRace.Neut));
            DisplayedTags["UnitData"].Add(new EditTagData("LifeStart", "StartLife"));
            DisplayedTags["UnitData"].Add(new EditTagData("LifeMax", "MaxLife"));
            DisplayedTags["UnitData"].Add(new EditTagData("LifeArmor", "Armor"));
            DisplayedTags["UnitData"].Add(new EditTagData("ShieldsStart", "StartShields"));
            DisplayedTags["UnitData"].Add(new EditTagData("ShieldsMax", "MaxShields"));
            DisplayedTags["UnitData"].Add(new EditTagData("ShieldRegenRate", "Shield Regen"));
            DisplayedTags["UnitData"].Add(new EditTagData("Food", "Food"));
            // Matches only CostResource elements whose index is Minerals or Vespene, shown as
            // "Cost: Minerals" and "Cost: Vespene".
            DisplayedTags["UnitData"].Add(new EditTagData("CostResource", "Cost", "Minerals|Vespene", UnitResource.Minerals));
            DisplayedTags["UnitData"].Add(new EditTagData("TechTreeUnlockedUnitArray", "Unlocks"));
            DisplayedTags["UnitData"].Add(new EditTagData("EnergyMax", "MaxEnergy"));
            DisplayedTags["UnitData"].Add(new EditTagData("ShieldRegenDelay", "ShieldRegenDelay"));
            DisplayedTags["UnitData"].Add(new EditTagData("EnergyRegenRate", "EnergyRegen"));
            // Accepts every UnitAttributes name as an index, with an empty label so each field
            // shows just its attribute name; BooleanEnum gives the field a boolean enum type.
            DisplayedTags["UnitData"].Add(new EditTagData("Attributes", "", string.Join("|", Enum.GetNames(typeof(UnitAttributes))), BooleanEnum.False));
            DisplayedTags["UnitData"].Add(new EditTagData("Sight", "Sight"));
            DisplayedTags["UnitData"].Add(new EditTagData("FlagArray", "", string.Join("|",Enum.GetNames(typeof(UnitFlagList))),BooleanEnum.False));
            DisplayedTags["UnitData"].Add(new EditTagData("ResourceDropOff", "ResourceDrop", "Minerals|Vespene|Terrazine|Custom", BooleanEnum.False));

        }

        /// <summary>
        /// Attaches an Add menu with three submenus, Stats, Flags and Attributes, to a unit tree
        /// node. Each item adds a new child element to the node's entry through AddNewField.
        /// </summary>
        static public void BuildUnitContextMenu(Sc2EditorTreeNode Node)
        {
            Sc2EditorXmlDocument Doc = SC2MapEditor.EditorForm.GetForm().CurrentMap.GetGameData(Node.DataName);
            XmlNode DataNode = Doc.GetElement(Node.EntryName);
            Node.ContextMenu = new ContextMenu();
            MenuItem addItem = new MenuItem("Add");
            MenuItem statsItem = new MenuItem("Stats");
            MenuItem flagItem = new MenuItem("Flags");
            MenuItem attributesItem = new MenuItem("Attributes");

            // FlagArray and Attributes are skipped here because the Flags and Attributes submenus
            // below list each of their enum names.
            foreach (EditTagData data in DisplayedTags["UnitData"])
            {
                if (data.TagName == "FlagArray" || data.TagName == "Attributes")
                {
                    continue;
                }
                MenuItem item = new MenuItem(data.TagName);
                // Copied into a local declared inside the loop so that each click handler captures
                // its own tag name, not a shared loop variable.
                string tagName = data.TagName;
                item.Click += delegate(Object sender, EventArgs ea)
                {
                    // A stat is added as an element named after the tag with value="0", and its
                    // tree node starts with an empty display value.
                    SC2DataFactory.AddNewField(Node, Doc, DataNode, tagName, tagName, "", "value|0", "UnitData", Node.EntryName);
                };
                statsItem.MenuItems.Add(item);
            }
            // Flag and Attr below are per-iteration locals for the same reason: a handler
            // capturing i would read its final value.
            for (int i = 0; i < Enum.GetNames(typeof(UnitFlagList)).Length; i++)
            {
                string Flag = Enum.GetNames(typeof(UnitFlagList))[i];
                MenuItem item = new MenuItem(Flag);
                item.Click += delegate(Object sender, EventArgs ea)
                {
                    // For a flag named F this adds <FlagArray value="1" index="F"/>, and the tree
                    // node labeled F shows "1".
                    SC2DataFactory.AddNewField(Node, Doc, DataNode, "FlagArray", Flag, "1", "value|1|index|" + Flag, "UnitData", Node.EntryName);
                };
                flagItem.MenuItems.Add(item);
            }
            for (int i = 0; i < Enum.GetNames(typeof(UnitAttributes)).Length; i++)
            {
                string Attr = Enum.GetNames(typeof(UnitAttributes))[i];
                MenuItem item = new MenuItem(Attr);
                item.Click += delegate(Object sender, EventArgs ea)
                {
                    SC2DataFactory.AddNewField(Node, Doc, DataNode, "Attributes", Attr, "1", "value|1|index|" + Attr, "UnitData", Node.EntryName);
                };
                attributesItem.MenuItems.Add(item);
            }

            addItem.MenuItems.Add(statsItem);
            addItem.MenuItems.Add(flagItem);
            addItem.MenuItems.Add(attributesItem);
            Node.ContextMenu.MenuItems.Add(addItem);
        }

        /// <summary>
        /// AttrData holds alternating attribute names and values separated by pipes, so it must
        /// have an even number of pieces. The first name becomes the attribute the new tree node
        /// edits, so callers put "value" first.
        /// </summary>
        static public void AddNewField(Sc2EditorTreeNode Node, Sc2EditorXmlDocument Doc, XmlNode DataNode, string ElementName, string FieldLabel, string FieldValue, string AttrData, string DataName, string EntryName)
        {
            XmlElement NewElement = Doc.GetDocument().CreateElement(ElementName);
            // For example, "value|1|index|F" splits into four pieces and yields value="1" and
            // index="F" in that order.
            string[] AttrList = AttrData.Split(Utility.PipeSplit);
            for (int i = 0; i < AttrList.Length; i += 2)
            {
                XmlAttribute NewAttribute = Doc.GetDocument().CreateAttribute(AttrList[i]);
                NewAttribute.Value = AttrList[i + 1];
                NewElement.Attributes.Append(NewAttribute);
            }
            // The element goes under the entry named by the tree node, then the node gets a child
            // pointing at the new element's ID, and the form reloads that node.
            Doc.AddNewSubNode(Node.EntryName, NewElement);
            Node.Nodes.Add(new Sc2EditorTreeNode(FieldLabel,FieldValue, Doc.GetNodeID(NewElement, EntryName), AttrList[0], DataName, EntryName));
            SC2MapEditor.EditorForm.GetForm().ReloadEntry(Node);
        }

        /// <summary>
        /// Returns the first DisplayedTags entry for DataName whose tag name equals the node's name
        /// and whose SupportedTypes, if set, contains the node's plural index value. Returns null
        /// when no entry matches. DataName must be a DisplayedTags key, so AddSimpleFields checks
        /// that first.
        /// </summary>
        static public EditTagData GetEditTagData(XmlNode Node, string DataName)
        {
            foreach (EditTagData data in DisplayedTags[DataName])
            {
                if (data.TagName == Node.Name)
                {
                    // A null SupportedTypes accepts the element on its name alone.
                    if (data.SupportedTypes == null) return data;
                    foreach (string type in data.SupportedTypes)
                    {
                        // An element without the plural index attribute matches no typed entry.
                        if (Node.Attributes[GetPluralIndex(Node.Name)] != null)
                        {
                            if (Node.Attributes[GetPluralIndex(Node.Name)].Value == type)
                            {
                                return data;
                            }
                        }
                    }
                }
            }
            // Also reached when the name matches but the index value is not listed, for example
            // CostResource with an index other than Minerals or Vespene.
            return null;
        }


        static public IEnumerable<string> GetSupportedData()
        {
            return SupportedData.Keys;
        }

        static public bool DataSupported(string DataName)
        {
            return SupportedData.ContainsKey(DataName);
        }


        static public bool IsPluralTag(string TagName)
        {
            return PluralTags.ContainsKey(TagName);
        }

        static public bool HasMultipleTags(string DataName)
        {
            return MultipleTagData.ContainsKey(DataName);
        }

        /// <summary>
        /// DataName must be a key; call HasMultipleTags first.
        /// </summary>
        static public List<string> GetMultipleTags(string DataName)
        {
            return MultipleTagData[DataName];
        }

        /// <summary>
        /// Returns the distinguishing attribute for a repeated tag, or string.Empty for any other
        /// tag.
        /// </summary>
        static public string GetPluralIndex(string TagName)
        {
            if (PluralTags.ContainsKey(TagName))
            {
                return PluralTags[TagName];
            }
            return string.Empty;
        }


        /// <summary>
        /// For example, "WeaponData" gives "CWeaponLegacy" and "EffectData" gives an empty string.
        /// An unknown name throws, because the dictionary indexer is used.
        /// </summary>
        static public string DataEntryName(string DataName)
        {
            return SupportedData[DataName];
        }

        /// <summary>
        /// Sends race, unit, upgrade and object entries to their own builders; any other data name
        /// gets a node holding only its id.
        /// </summary>
        static public Sc2EditorTreeNode GetNode(XmlNode DataNode, string Type)
        {
            switch (Type)
            {
                case "RaceData": return GetRaceDataNode(DataNode, Type);
                case "UnitData": return GetUnitDataNode(DataNode, Type);
                case "UpgradeData": return GetUpgradeDataNode(DataNode, Type);
                case "Objects": return GetObjectNode(DataNode, Type);
                default: 
                    return GetDefaultDataNode(DataNode, Type);
            }

        }

        /// <summary>
        /// Shows the entry's id and no children; the entry must have an id attribute.
        /// </summary>
        static public Sc2EditorTreeNode GetDefaultDataNode(XmlNode DataNode, string DataName)
        {

            Sc2EditorTreeNode Node = new Sc2EditorTreeNode(DataName, DataNode.Attributes["id"].Value);
            return Node;
        }

        /// <summary>
        /// Builds a race node with Start Minerals, Start Gas and StartingUnit fields. If the entry
        /// has no gas entry, it adds one to the document, so opening a race can change its XML.
        /// </summary>
        static public Sc2EditorTreeNode GetRaceDataNode(XmlNode DataNode, string DataName)
        {
            string ID = DataNode.Attributes["id"].Value;
            Sc2EditorTreeNode Node = new Sc2EditorTreeNode(DataName, ID);
            Sc2EditorXmlDocument Doc = SC2MapEditor.EditorForm.GetForm().CurrentMap.GetGameData(DataName);
            bool GasAdded = false;
            foreach (XmlNode SubNode in Doc.GetElement(ID))
            {
                // Any StartingResource whose index is not Minerals counts as gas.
                if (SubNode.Name == "StartingResource")
                {
                    if (SubNode.Attributes["index"].Value == "Minerals")
                    {
                        Node.Nodes.Add(new Sc2EditorTreeNode("Start Minerals", SubNode.Attributes["value"].Value, Doc.GetNodeID(SubNode, ID), "value", DataName, ID));
                    }
                    else
                    {
                        Node.Nodes.Add(new Sc2EditorTreeNode("Start Gas", SubNode.Attributes["value"].Value, Doc.GetNodeID(SubNode, ID), "value", DataName, ID));
                        GasAdded = true;

                    }

                }
                else if (SubNode.Name == "StartingUnitArray")
                {
                    // Each StartingUnitArray element gets its own StartingUnit group. The Unit and
                    // Count fields share the element's node ID and differ only in the attribute
                    // they edit.
                    Sc2EditorTreeNode StartingUnitNode = new Sc2EditorTreeNode("StartingUnit");
                    Node.Nodes.Add(StartingUnitNode);
                    StartingUnitNode.Nodes.Add(new Sc2EditorTreeNode("Unit", SubNode.Attributes["Unit"].Value, Doc.GetNodeID(SubNode, ID), "Unit", DataName, ID));
                    if (SubNode.Attributes["Count"] != null)
                    {
                        StartingUnitNode.Nodes.Add(new Sc2EditorTreeNode("Count", SubNode.Attributes["Count"].Value, Doc.GetNodeID(SubNode, ID), "Count", DataName, ID));
                    }
                }
            }

            // Writes <StartingResource index="Vespene" value="0"/> into the race entry so that
            // Start Gas always has an element to edit.
            if (!GasAdded)
            {
                XmlElement NewNode = Doc.GetDocument().CreateElement("StartingResource");
                XmlAttribute index = Doc.GetDocument().CreateAttribute("index");
                index.Value = "Vespene";
                XmlAttribute value = Doc.GetDocument().CreateAttribute("value");
                value.Value = "0";
                NewNode.Attributes.Append(index);
                NewNode.Attributes.Append(value);
                Doc.AddNewNode(ID, NewNode);
                Node.Nodes.Add(new Sc2EditorTreeNode("Start Gas", "0", Doc.GetNodeID(NewNode, ID), "value", DataName, ID));
            }
            return Node;
            
        }

        /// <summary>
        /// Builds a Commands node with one Command child per CardLayouts child. Row and Column edit
        /// the unit's card layout. Train or build details are read from the AbilData entry that the
        /// AbilCmd attribute points to, and their fields edit that ability entry.
        /// </summary>
        static public Sc2EditorTreeNode GetCommandNode(XmlNode SubNode, Sc2EditorXmlDocument UnitDoc, string EntryName, string DataName)
        {
            Sc2EditorTreeNode Node = new Sc2EditorTreeNode("Commands");
            Sc2EditorXmlDocument AbilDoc = SC2MapEditor.EditorForm.GetForm().CurrentMap.GetGameData("AbilData");
            foreach (XmlNode CardLayout in SubNode.ChildNodes)
            {
                Sc2EditorTreeNode CommandNode = new Sc2EditorTreeNode("Command");
                // Without a Face attribute the child keeps the plain label "Command".
                if(CardLayout.HasAttribute("Face"))
                {
                    CommandNode.Text = "Command " + CardLayout.Attributes["Face"].Value;
                }
                // Column is read whenever Row is present. Both fields share the layout's node ID
                // and differ only in attribute name.
                if (CardLayout.HasAttribute("Row"))
                {
                    CommandNode.Nodes.Add(new Sc2EditorTreeNode("Row",CardLayout.Attributes["Row"].Value, UnitDoc.GetNodeID(CardLayout, EntryName), "Row", DataName, EntryName));
                    CommandNode.Nodes.Add(new Sc2EditorTreeNode("Column",CardLayout.Attributes["Column"].Value, UnitDoc.GetNodeID(CardLayout, EntryName), "Column", DataName, EntryName));
                   if (CardLayout.HasAttribute("AbilCmd"))
                   {
                       string AbilCmd = CardLayout.Attributes["AbilCmd"].Value;
                       // The first piece of AbilCmd names the AbilData entry, and the second piece
                       // is matched against the InfoArray index attribute.
                       string[] LinkInfo = AbilCmd.Split(Utility.CommaSplit);
                       XmlNode AbilElement = AbilDoc.GetElement(LinkInfo[0]);
                       if (AbilElement != null)
                       {
                           // Only train and build abilities are expanded; other ability types
                           // leave the command with its Row and Column fields.
                           if (AbilElement.Name == "CAbilTrain" || AbilElement.Name == "CAbilBuild")
                           {
                               XmlNode InfoArray = AbilElement.GetChild("InfoArray", "index", LinkInfo[1]);
                               if (InfoArray != null)
                               {
                                   // A Unit child element gives "Train <unit>"; failing that, a
                                   // Unit attribute on the InfoArray gives "Build <unit>". With
                                   // neither, no time or cost fields are added.
                                   XmlNode UnitNode = InfoArray.GetChild("Unit");
                                   Sc2EditorTreeNode ChildNode = null;
                                   if (UnitNode != null)
                                   {
                                       ChildNode = new Sc2EditorTreeNode("Train " + UnitNode.Attributes["value"].Value);
                                       CommandNode.Nodes.Add(ChildNode);
                                   }
                                   else if (InfoArray.HasAttribute("Unit"))
                                   {
                                       ChildNode = new Sc2EditorTreeNode("Build " + InfoArray.Attributes["Unit"].Value);
                                       CommandNode.Nodes.Add(ChildNode);
                                   }
                                   if (ChildNode != null)
                                   {
                                       XmlNode MineralCost = InfoArray.GetChild("Resource", "index", "Minerals");
                                       if (InfoArray.HasAttribute("Time"))
                                       {
                                           // Time and cost fields name "AbilData" and the ability
                                           // id, so edits go to the ability entry, not to the
                                           // unit.
                                           ChildNode.Nodes.Add(new Sc2EditorTreeNode("Time", InfoArray.Attributes["Time"].Value, AbilDoc.GetNodeID(InfoArray, LinkInfo[0]), "Time", "AbilData", LinkInfo[0]));
                                       }
                                       if (MineralCost != null)
                                       {
                                           ChildNode.Nodes.Add(new Sc2EditorTreeNode("Minerals", MineralCost.Attributes["value"].Value, AbilDoc.GetNodeID(MineralCost, LinkInfo[0]), "value", "AbilData", LinkInfo[0]));

                                       }
                                       XmlNode GasCost = InfoArray.GetChild("Resource", "index", "Vespene");
                                       if (GasCost != null)
                                       {
                                           ChildNode.Nodes.Add(new Sc2EditorTreeNode("Gas", GasCost.Attributes["value"].Value, AbilDoc.GetNodeID(GasCost, LinkInfo[0]), "value", "AbilData", LinkInfo[0]));
                                       }
                                      
                                   }
                               }
                           }
                       }
                   }

                    
                    
                }
                Node.Nodes.Add(CommandNode);
            }
            return Node;

        }

        /// <summary>
        /// Builds a unit node: context menu, optional model path, weapon and command groups, then
        /// the simple tag fields. The entry must exist in UnitData and have an id attribute.
        /// </summary>
        static public Sc2EditorTreeNode GetUnitDataNode(XmlNode DataNode, string DataName)
        {
            string ID = DataNode.Attributes["id"].Value;
            Sc2EditorTreeNode Node = new Sc2EditorTreeNode(DataName, ID);
            // The menu is built from DisplayedTags and the unit document, so Init must have run.
            BuildUnitContextMenu(Node);            
            Sc2EditorXmlDocument Doc = SC2MapEditor.EditorForm.GetForm().CurrentMap.GetGameData(DataName);
            // The model path is set only when the ModelData entry with the same id has both parent
            // and Race attributes and its parent is "Unit".
            XmlNode ModelNode = SC2MapEditor.EditorForm.GetForm().CurrentMap.GetGameData("ModelData").GetElement(ID);
            if(ModelNode != null)
            {
                if(ModelNode.HasAttribute("parent") && ModelNode.HasAttribute("Race"))
                {
                    if(ModelNode.Attributes["parent"].Value == "Unit")
                    {
                        Node.MPath = new ModelPath("units",ModelNode.Attributes["Race"].Value,ID);
                    }
                }
            }
            // Each WeaponArray that has a Link and each CardLayouts element adds its own group
            // node, in document order.
            foreach (XmlNode SubNode in Doc.GetElement(ID).ChildNodes)
            {

                if (SubNode.Name == "WeaponArray" && SubNode.Attributes["Link"] != null)
                {
                    Node.Nodes.Add(GetWeaponNode(SubNode.Attributes["Link"].Value));
                }
                else if (SubNode.Name == "CardLayouts")
                {
                    Node.Nodes.Add(GetCommandNode(SubNode, Doc, ID, DataName));
                }
            }

            // Simple fields are appended after the weapon and command groups.
            AddSimpleFields(Doc.GetElement(ID), Node, Doc, ID, DataName);
            return Node;
        }

        /// <summary>
        /// Adds one editable field for each child element matched by GetEditTagData. Data names
        /// without a DisplayedTags entry add nothing.
        /// </summary>
        static public void AddSimpleFields(XmlNode ParentDataNode, Sc2EditorTreeNode Node, Sc2EditorXmlDocument EditDoc, string EntryName, string DataName)
        {
            if (DisplayedTags.ContainsKey(DataName))
            {
                foreach (XmlNode SubNode in ParentDataNode.ChildNodes)
                {

                    EditTagData TagData;
                    if ((TagData = GetEditTagData(SubNode, DataName)) != null)
                    {
                        if (TagData.SupportedTypes == null)
                        {
                            // Name-only tags are labeled with TagData.Label and show the value of
                            // TagData.AttrName, which must exist on the element.
                            Node.Nodes.Add(new Sc2EditorTreeNode(TagData.Label, SubNode.Attributes[TagData.AttrName].Value, EditDoc.GetNodeID(SubNode, EntryName), TagData.AttrName, DataName, EntryName, TagData.EnumType != null ? TagData.EnumType.GetType() :  null));
                        }
                        else
                        {
                            // GetEditTagData has already confirmed that the index attribute exists
                            // and matches one type, so exactly one iteration adds a node.
                            foreach (string type in TagData.SupportedTypes)
                            {
                                if (SubNode.Attributes[GetPluralIndex(SubNode.Name)].Value == type)
                                {
                                    // For example, ResourceDropOff with index="Vespene" is labeled
                                    // "ResourceDrop: Vespene", while an Attributes entry, whose
                                    // label is empty, shows just its index name.
                                    string Label = type;
                                    if (TagData.Label != "")
                                    {
                                        Label = TagData.Label + ": " + Label;
                                    }
                                    Node.Nodes.Add(new Sc2EditorTreeNode(Label, SubNode.Attributes[TagData.AttrName].Value, EditDoc.GetNodeID(SubNode, EntryName), TagData.AttrName, DataName, EntryName, TagData.EnumType != null ? TagData.EnumType.GetType() : null));
                                }
                            }
                        }

                    }

                }
            }
        }

        /// <summary>
        /// Shows only the upgrade's id, with no child fields.
        /// </summary>
        static public Sc2EditorTreeNode GetUpgradeDataNode(XmlNode DataNode, string DataName)
        {

            Sc2EditorTreeNode Node = new Sc2EditorTreeNode(DataName, DataNode.Attributes["id"].Value);

            return Node;
        }

        /// <summary>
        /// Objects get typed attributes and a map position; any other data gets a bare element with
        /// a new id.
        /// </summary>
        static public void AddNewNode(Sc2EditorTreeNode ParentNode,string DataName, string Type, float x, float y, float z)
        {
            switch (DataName)
            {
                case "Objects": 
                    AddNewObjectMode(ParentNode, Type, x, y, z);
                    break;
                default: 
                    AddNewGenericNode(ParentNode, Type);
                    break;
            }
        }


        /// <summary>
        /// ParentNode must belong to a TreeView, because the new node is selected in it and
        /// scrolled into view.
        /// </summary>
        static public void AddNewGenericNode(Sc2EditorTreeNode ParentNode, string Type)
        {
            Sc2EditorXmlDocument Doc = SC2MapEditor.EditorForm.GetForm().CurrentMap.GetGameData(ParentNode.DataName);
            XmlElement NewNode = Doc.GetDocument().CreateElement(Type);
            XmlAttribute id = Doc.GetDocument().CreateAttribute("id");
            // The id comes from the document's GetNewID and is also the key passed to AddNewNode.
            id.Value = Doc.GetNewID().ToString();
            NewNode.Attributes.Append(id);
           
            Doc.AddNewNode(NewNode,id.Value);
            // The label joins element name and id, for example a CEffectDamage element with id 7
            // becomes "CEffectDamage 7".
            Sc2EditorTreeNode Node = GetGenericNode(NewNode, ParentNode.DataName);
            ParentNode.Nodes.Add(Node);
            ParentNode.TreeView.SelectedNode = Node;
            Node.Expand();
            Node.EnsureVisible();
        }

        static public Sc2EditorTreeNode GetGenericNode(XmlNode DataNode, string DataName)
        {
            Sc2EditorTreeNode Node = new Sc2EditorTreeNode(DataName, DataNode.Name + " " + DataNode.Attributes["id"].Value);

            return Node;
        }

        /// <summary>
        /// Unit, Doodad and Point attributes are created empty for the user to fill in, but for
        /// player, which starts at "0" since Unit reads it as a number when the map is opened. Scale
        /// starts at "0, 0, 0" and rotate at "0". For example, x=10.5, y=20, z=0 gives position
        /// "10.5,20,0" in any culture.
        /// </summary>
        static public Sc2EditorTreeNode AddNewObjectMode(Sc2EditorTreeNode ParentNode, string Type, float x, float y, float z)
        {
            // Objects always go into the "Objects" document, whatever data name ParentNode
            // carries.
            Sc2EditorXmlDocument Doc = SC2MapEditor.EditorForm.GetForm().CurrentMap.GetGameData("Objects");
            XmlElement NewNode = Doc.GetDocument().CreateElement(Type);
            // Types other than Unit, Doodad and Point get only the shared attributes added below.
            switch (Type)
            {
                case "Unit":
                    XmlAttribute unitType = Doc.GetDocument().CreateAttribute("unitType");
                    NewNode.Attributes.Append(unitType);
                    XmlAttribute player = Doc.GetDocument().CreateAttribute("player");
                    player.Value = "0";
                    NewNode.Attributes.Append(player);
                    break;
                case "Doodad":
                    XmlAttribute type = Doc.GetDocument().CreateAttribute("type");
                    NewNode.Attributes.Append(type);
                    break;
                case "Point":
                    XmlAttribute name = Doc.GetDocument().CreateAttribute("name");
                    NewNode.Attributes.Append(name);
                    XmlAttribute pointType = Doc.GetDocument().CreateAttribute("type");
                    NewNode.Attributes.Append(pointType);
                    break;
            }
            XmlAttribute position = Doc.GetDocument().CreateAttribute("position");
            position.Value = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0},{1},{2}", x, y, z);
            XmlAttribute scale = Doc.GetDocument().CreateAttribute("scale");
            scale.Value = "0, 0, 0";
            XmlAttribute rotate = Doc.GetDocument().CreateAttribute("rotate");
            rotate.Value = "0";
            XmlAttribute id = Doc.GetDocument().CreateAttribute("id");
            id.Value = Doc.GetNewID().ToString();
            NewNode.Attributes.Append(id);
            NewNode.Attributes.Append(position);
            NewNode.Attributes.Append(scale);
            NewNode.Attributes.Append(rotate);
            // The element is stored before the tree node is built, because GetObjectNode looks up
            // node IDs in the document.
            Doc.AddNewNode(NewNode, id.Value);
            Sc2EditorTreeNode Node = GetObjectNode(NewNode, "Objects");
            ParentNode.Nodes.Add(Node);
            ParentNode.TreeView.SelectedNode = Node;
            Node.Expand();
            Node.EnsureVisible();
            // Objects added with an x of 0 are stored and listed but not passed to PlaceObject.
            if (x != 0)
            {
                SC2MapEditor.EditorForm.GetForm().CurrentMap.PlaceObject(NewNode);
            }
            return Node;
        }

        /// <summary>
        /// Builds an object node labeled "&lt;element&gt; &lt;id&gt;". Its child fields all share
        /// the element's node ID and differ by attribute name.
        /// </summary>
        static public Sc2EditorTreeNode GetObjectNode(XmlNode DataNode, string DataName)
        {

            string ID = DataNode.Attributes["id"].Value;
            Sc2EditorXmlDocument Doc = SC2MapEditor.EditorForm.GetForm().CurrentMap.GetGameData(DataName);
            Sc2EditorTreeNode Node = new Sc2EditorTreeNode(DataName, DataNode.Name + " " + DataNode.Attributes["id"].Value);
            switch (DataNode.Name)
            {
                case "Unit":                    
                    // unitType is read without a presence check, and AddNewObjectMode always
                    // creates it for units.
                    Node.Nodes.Add(new Sc2EditorTreeNode("Unit Type", DataNode.Attributes["unitType"].Value, Doc.GetNodeID(DataNode, ID), "unitType", DataName, ID));
                    if (DataNode.HasAttribute("player"))
                    {
                        Node.Nodes.Add(new Sc2EditorTreeNode("Player", DataNode.Attributes["player"].Value, Doc.GetNodeID(DataNode, ID), "player", DataName, ID));
                    }
                    break;
                case "Point":
                    if (DataNode.HasAttribute("name"))
                    {
                        Node.Nodes.Add(new Sc2EditorTreeNode("Name", DataNode.Attributes["name"].Value, Doc.GetNodeID(DataNode, ID), "name", DataName, ID));
                    }
                    break;
                case "Doodad":
                    if (DataNode.HasAttribute("type"))
                    {
                        Node.Nodes.Add(new Sc2EditorTreeNode("Type", DataNode.Attributes["type"].Value, Doc.GetNodeID(DataNode, ID), "type", DataName, ID));
                    }
                    break;

            };
            // position and scale are read for every object, so every object element must carry
            // both; rotate is not shown.
            Node.Nodes.Add(new Sc2EditorTreeNode("Position", DataNode.Attributes["position"].Value, Doc.GetNodeID(DataNode, ID), "position", DataName, ID));
            Node.Nodes.Add(new Sc2EditorTreeNode("Scale", DataNode.Attributes["scale"].Value, Doc.GetNodeID(DataNode, ID), "scale", DataName, ID));

            return Node;
        }

        /// <summary>
        /// Finds a weapon's damage amount by following links from WeaponData into EffectData. If
        /// any link is missing, it returns a "Weapon" node with no children.
        /// </summary>
        static public Sc2EditorTreeNode GetWeaponNode(string WeaponLink)
        {
            Sc2EditorTreeNode Node = new Sc2EditorTreeNode("Weapon");
            Sc2EditorXmlDocument WeaponDoc = SC2MapEditor.EditorForm.GetForm().CurrentMap.GetGameData("WeaponData");
            Sc2EditorXmlDocument EffectDoc = SC2MapEditor.EditorForm.GetForm().CurrentMap.GetGameData("EffectData");
            XmlNode WeaponNode = WeaponDoc.GetElement(WeaponLink);
            XmlNode TargetNode = null;

            if (WeaponNode != null)
            {
                // An Effect child names the effect to follow; without one, the effect with the
                // same id as the weapon is used.
                XmlNode WeaponEffect = WeaponNode.GetChild("Effect");
                if (WeaponEffect != null)
                {
                    TargetNode = EffectDoc.GetElement(WeaponEffect.Attributes["value"].Value);
                }
                else
                {
                    TargetNode = EffectDoc.GetElement(WeaponLink);
                }
            }
            if (TargetNode != null)
            {
                if (TargetNode.Name == "CEffectDamage")
                {
                    XmlNode DamageAmount = TargetNode.GetChild("Amount");
                    if (DamageAmount != null)
                    {
                        // The Damage field names "EffectData" and the effect's own id, so edits
                        // change the damage effect, not the weapon.
                        Node.Nodes.Add(new Sc2EditorTreeNode("Damage", DamageAmount.Attributes["value"].Value,EffectDoc.GetNodeID(DamageAmount,TargetNode.Attributes["id"].Value),"value","EffectData",TargetNode.Attributes["id"].Value));
                    }
                }
                else if (TargetNode.Name == "CEffectLaunchMissile")
                {
                    // Follows one hop to the impact effect and reads its Amount, whatever that
                    // effect's type is.
                    XmlNode ImpactEffect = TargetNode.GetChild("ImpactEffect");
                    if (ImpactEffect != null)
                    {
                        TargetNode = EffectDoc.GetElement(ImpactEffect.Attributes["value"].Value);
                        if (TargetNode != null)
                        {
                            XmlNode DamageAmount = TargetNode.GetChild("Amount");
                            if (DamageAmount != null)
                            {
                                Node.Nodes.Add(new Sc2EditorTreeNode("Damage", DamageAmount.Attributes["value"].Value, EffectDoc.GetNodeID(DamageAmount, TargetNode.Attributes["id"].Value),"value","EffectData",TargetNode.Attributes["id"].Value));
                            }
                        }
                    }
                    
                }
                else if (TargetNode.Name == "CEffectCreatePersistent")
                {
                    // Follows the PeriodicEffectArray child that GetChild returns. Like the
                    // missile case, it goes only one level deep.
                    XmlNode PeriodicEffect = TargetNode.GetChild("PeriodicEffectArray");
                    if (PeriodicEffect != null)
                    {
                        TargetNode = EffectDoc.GetElement(PeriodicEffect.Attributes["value"].Value);
                        if (TargetNode != null)
                        {
                            XmlNode DamageAmount = TargetNode.GetChild("Amount");
                            if (DamageAmount != null)
                            {
                                Node.Nodes.Add(new Sc2EditorTreeNode("Damage", DamageAmount.Attributes["value"].Value, EffectDoc.GetNodeID(DamageAmount, TargetNode.Attributes["id"].Value), "value", "EffectData", TargetNode.Attributes["id"].Value));
                            }
                        }
                    }
                }
            }
                
            // Holds at most one Damage child.
            return Node;
        }
    }
