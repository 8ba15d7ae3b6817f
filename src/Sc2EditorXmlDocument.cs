/*
 * Indexes the entry elements of a loaded XmlDocument by their id attribute and numbers every node
 * beneath each entry, so that editor tree items can refer to a node by entry id plus an integer.
 * The constructors store the document and call MapElements, which fills Entries, NodeMapper and
 * MaxNode. The Add, Remove and Update methods then change the XML and these tables together, and
 * some of them set Changed. GetNodeById turns a number back into a node, which UpdateNode and
 * AddNewAttribute then edit, while MaxID feeds GetNewID for new entry ids.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;
using System.Windows.Forms;
using System.Xml;
using SC2MapEditor;

public class Sc2EditorXmlDocument
{
        private XmlDocument Document = null;
        public Dictionary<string, XmlElement> Entries = null;
        /// <summary>
        /// Next free node number per entry id; numbers are never handed back, so removed nodes
        /// leave gaps.
        /// </summary>
        private Dictionary<string, int> MaxNode = null;
        private string EntryElementName = null;
        private List<string> ExtraEntryNames = null;
        public Dictionary< string, Dictionary<XmlNode, int> > NodeMapper = new Dictionary< string, Dictionary<XmlNode, int> >();
        public bool Changed = false;
        public bool InMap = false;

        public int MaxID = 0;


    public Sc2EditorXmlDocument(XmlDocument Doc, string EntryName)
    {
        Document = Doc;
        EntryElementName = EntryName;
        // MaxNode has to exist before MapElements runs, since mapping writes each entry's next
        // free number into it.
        MaxNode = new Dictionary<string,int>();
        MapElements();
    }

    public Sc2EditorXmlDocument(XmlDocument Doc, List<string> ExtraNames)
    {
        Document = Doc;
        // A non-null name list makes MapElements take its list branch, gathering every listed tag
        // instead of a single one.
        ExtraEntryNames = ExtraNames;
        MaxNode = new Dictionary<string, int>();
        MapElements();
    }

    public int GetNodeID(XmlNode Node, string EntryName)
    {
        // Returns -1 when either the entry id or the node is not mapped.
        if (NodeMapper.ContainsKey(EntryName))
            if (NodeMapper[EntryName].ContainsKey(Node))
                return NodeMapper[EntryName][Node];
        return -1;
    }

    public XmlNode GetNodeById(string EntryName, int NodeID)
    {
        // Linear search over the entry's map; the first node holding NodeID wins, and null comes
        // back when none does.
        if (NodeMapper.ContainsKey(EntryName))
            foreach (var item in NodeMapper[EntryName])
            {
                if (item.Value == NodeID)
                    return item.Key;
            }
        return null;
    }

    public void AddNewNode(string EntryName, XmlNode Node)
    {
        // Does nothing for an unknown entry id. Only the appended node gets a number, taken from
        // MaxNode; its own children stay unmapped.
        if (NodeMapper.ContainsKey(EntryName)) { 
        Entries[EntryName].AppendChild(Node);
        NodeMapper[EntryName][Node] = MaxNode[EntryName]++;
        }
    }

    public XmlNode LoadEntry(string Name)
    {
        if (Entries.ContainsKey(Name))
            return Entries[Name];
        return null;
    }

    public XmlDocument GetDocument()
    {
        return Document;
    }

    public int GetNewID()
    {
        // Skips any number already used as an entry id and leaves MaxID one past the value
        // returned. With MaxID 5 and an entry "6", 6 is taken, 7 is returned and MaxID ends at 8.
        MaxID++;
        while (Entries.ContainsKey(MaxID.ToString()))
        {
            MaxID++;
        }
        return MaxID++;
    }

    public void MapElements()
    {
        // Rebuilds both tables from scratch, so earlier numbering is dropped; MaxNode is not
        // cleared and keeps values for ids unless they are overwritten.
        Entries = new Dictionary<string, XmlElement>();
        NodeMapper = new Dictionary<string, Dictionary<XmlNode, int>>();
        if (ExtraEntryNames != null)
        {
            foreach (string EntryName in ExtraEntryNames)
            {
                foreach (XmlElement item in Document.GetElementsByTagName(EntryName))
                {
                    // Every matched element must carry an id attribute; a repeated id replaces the
                    // earlier entry and its numbering.
                    string id = item.Attributes["id"].Value;
                    // Checks whether the list of names holds "Point", not whether this entry is a
                    // Point. An id that is not a number is left out of MaxID.
                    int idInt;
                    if (ExtraEntryNames.Contains("Point") && int.TryParse(id, out idInt))
                    {
                        if (idInt > MaxID)
                        {
                            MaxID = idInt + 1;
                        }
                    }
                    Entries[id] = item;
                    NodeMapper[id] = new Dictionary<XmlNode, int>();
                    int count = 0;
                    MapNodes(item, NodeMapper[id], ref count);
                    // The entry element itself is not numbered; its descendants get 0 to count-1
                    // and the next free number is count+1, so one number is skipped. With three
                    // descendants they get 0, 1, 2 and MaxNode becomes 4.
                    MaxNode[item.Attributes["id"].Value] = count + 1;
                }
            }
        }
        else
        {
            foreach (XmlElement item in Document.GetElementsByTagName(EntryElementName))
            {
                string id = item.Attributes["id"].Value;
                Entries[id] = item;
                NodeMapper[id] = new Dictionary<XmlNode, int>();
                int count = 0;
                MapNodes(item, NodeMapper[id], ref count);
                MaxNode[item.Attributes["id"].Value] = count + 1;
            }
        }
    }

    public void MapNodes(XmlNode DataNode, Dictionary<XmlNode, int> SubNodeMapper, ref int count)
    {
        // Numbers descendants depth-first, parent before children; ChildNodes includes text and
        // comment nodes but not attributes. A node already in the map keeps its number and its
        // subtree is not walked again.
        foreach (XmlNode item in DataNode.ChildNodes)
        {
            if (!SubNodeMapper.ContainsKey(item))
            {
                SubNodeMapper.Add(item, count++);
                MapNodes(item, SubNodeMapper, ref count);
            }
        }
    }

    public void AddNewNode(XmlElement Node, string EntryName)
    {
        // Entries.Add throws if EntryName is already present. Unlike MapElements, the new element
        // itself takes number 0 and its descendants follow from 1.
        Entries.Add(EntryName, Node);
        NodeMapper[EntryName] = new Dictionary<XmlNode, int>();
        int count = 0;
        NodeMapper[EntryName].Add(Node, count++);
        MapNodes(Node, NodeMapper[EntryName], ref count);
        MaxNode[Node.Attributes["id"].Value] = count + 1;
        // Attaches to the root element, whether or not a declaration or comment comes before it.
        Document.DocumentElement.AppendChild(Node);
        Changed = true;
    }

    public void RemoveNode(XmlElement Node, string EntryName)
    {
        // Unmaps the node and its whole subtree first; Node must be a direct child of the entry
        // element or RemoveChild throws. MaxNode is left as is.
        RemoveSubNodes(Node, EntryName);
        Entries[EntryName].RemoveChild(Node);
    }

    public void RemoveSubNodes(XmlNode Node, string EntryName)
    {
        if (NodeMapper[EntryName].ContainsKey(Node))
        {
            NodeMapper[EntryName].Remove(Node);
        }

        foreach (XmlNode node in Node.ChildNodes)
        {
            RemoveSubNodes(node, EntryName);
        }
    }

    public void AddNewSubNode(string EntryName, XmlElement Node)
    {
        
        // Continues from the entry's next free number and, as in MapElements, leaves one number
        // unused after the new subtree.
        int count = MaxNode[EntryName];
        NodeMapper[EntryName].Add(Node, count++);
        MapNodes(Node, NodeMapper[EntryName], ref count);
        MaxNode[EntryName] = count + 1;
        Entries[EntryName].AppendChild(Node);
        Changed = true;
    }

    public XmlElement GetElement(string Name)
    {
        if (Entries.ContainsKey(Name))
            return Entries[Name];
        return null;
    }

    public void UpdateNode(Sc2EditorTreeNode DataNode)
    {
        // DataNode.ObjectRef must be a number mapped for DataNode.EntryName, and the named
        // attribute must already exist on that node; AddNewAttribute is the way to create one.
        XmlNode Node = GetNodeById(DataNode.EntryName, DataNode.ObjectRef);
            Node.Attributes[DataNode.AttributeName].Value = DataNode.FieldValue;
            Changed = true;
    }

    public void AddNewAttribute(Sc2EditorTreeNode DataNode, string name, string value)
    {
        XmlNode Node = GetNodeById(DataNode.EntryName, DataNode.ObjectRef);
        // The attribute is created by this document because Attributes.Append rejects attributes
        // that belong to a different document.
        XmlAttribute attnew = Document.CreateAttribute(name);
        attnew.Value = value;
        Node.Attributes.Append(attnew);
        Changed = true;
    }


}
