using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Xml;

namespace SC2MapEditor
{
    /// <summary>
    /// Base of the objects edited in the property grid: one element of a game data document. Each
    /// SC2Property property named "_" + a child's tag holds that child, or, when its name is in
    /// AttributeValues, an attribute of the element. The members here are fields, so the grid does
    /// not show them.
    /// </summary>
    public class BaseData
    {
        public string id;                       // id attribute of the element, its entry name
        public string ParentType;               // game data name of the document holding the element
        public string XMLtagName;               // tag of the element
        public List<string> AttributeValues = new List<string>(); // properties kept as attributes
        public XmlElement XMLData;              // the element read by Parse

        public BaseData()
        {
        }

        public BaseData(XmlElement data)
        {
            Parse(data);
        }

        /// <summary>
        /// Takes the element, its tag name and its id. Child elements are read by parseElement.
        /// </summary>
        public void Parse(XmlElement data)
        {
            XMLData = data;
            XMLtagName = data.Name;
            if (data.HasAttribute("id"))
                id = data.Attributes["id"].Value;
        }

        public virtual void Reload(XmlElement Data)
        {
            Parse(Data);
            parseElement(Data);
        }

        /// <summary>
        /// Fills the SC2Property named "_" + each child's tag: a scalar from the child's value
        /// attribute, a list of an enum from its index attribute, but for a flag cleared with
        /// value="0", and a list of a class with one item per child. A list is created when null
        /// and added to otherwise. Values are set without SetData, so parsed values do not read as
        /// changed.
        /// </summary>
        public void parseElement(XmlElement data)
        {
            foreach (XmlNode child in data.ChildNodes)
            {
                if (!(child is XmlElement))
                    continue;
                PropertyInfo p = GetType().GetProperty("_" + child.Name);
                if (p == null || !typeof(SC2PropertyInterface).IsAssignableFrom(p.PropertyType))
                {
                    Sc2EditorLogger.LogMessage("Unsupported XML tag: " + child.Name + " in " + id, LogLevel.NormalOperation);
                    continue;
                }
                try
                {
                    object prop = p.GetValue(this, null);
                    if (prop == null)
                    {
                        prop = Activator.CreateInstance(p.PropertyType);
                        p.SetValue(this, prop, null);
                    }
                    PropertyInfo dataProperty = p.PropertyType.GetProperty("data");
                    Type type = p.PropertyType.GetGenericArguments()[0];
                    if (typeof(IList).IsAssignableFrom(type))
                    {
                        if (dataProperty.GetValue(prop, null) == null)
                            dataProperty.SetValue(prop, Activator.CreateInstance(type), null);
                        if (!IsCleared(type.GetGenericArguments()[0], child))
                            ((IList)dataProperty.GetValue(prop, null)).Add(ReadItem(type.GetGenericArguments()[0], (XmlElement)child));
                    }
                    else if (((XmlElement)child).HasAttribute("value"))
                    {
                        dataProperty.SetValue(prop, ConvertValue(type, child.Attributes["value"].Value), null);
                    }
                }
                catch (Exception ex)
                {
                    Sc2EditorLogger.LogMessage("Unreadable XML tag: " + child.Name + " in " + id + ": " + ex.Message, LogLevel.NormalOperation);
                }
            }
        }

        /// <summary>
        /// An enum item comes from the index attribute. A class item takes the element's attributes
        /// as its properties, and each child element whose tag names a list property of the item
        /// as one more entry of that list.
        /// </summary>
        private static object ReadItem(Type type, XmlElement element)
        {
            if (type.IsEnum)
                return Enum.Parse(type, element.Attributes["index"].Value);
            object item = Activator.CreateInstance(type);
            foreach (XmlAttribute attribute in element.Attributes)
            {
                PropertyInfo p = type.GetProperty(attribute.Name);
                if (p != null)
                    p.SetValue(item, ConvertValue(p.PropertyType, attribute.Value), null);
            }
            foreach (XmlNode child in element.ChildNodes)
            {
                PropertyInfo p = type.GetProperty(child.Name);
                if (p == null || !(child is XmlElement) || !typeof(IList).IsAssignableFrom(p.PropertyType))
                    continue;
                if (p.GetValue(item, null) == null)
                    p.SetValue(item, Activator.CreateInstance(p.PropertyType), null);
                ((IList)p.GetValue(item, null)).Add(ReadItem(p.PropertyType.GetGenericArguments()[0], (XmlElement)child));
            }
            return item;
        }

        /// <summary>
        /// An enum item whose element has value="0" clears that flag rather than setting it.
        /// </summary>
        private static bool IsCleared(Type type, XmlNode element)
        {
            return type.IsEnum && ((XmlElement)element).GetAttribute("value") == "0";
        }

        private static object ConvertValue(Type type, string value)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            if (type.IsEnum)
                return Enum.Parse(type, value);
            return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Writes the grid's values back into the element and sets its document's Changed: the
        /// SC2Property values marked Changed, or every one that is set when CreateCompleteXML is
        /// on. A list replaces the child elements of its tag, but for the flags cleared there that it
        /// does not set.
        /// </summary>
        public virtual void UpdateElement()
        {
            Sc2EditorXmlDocument Doc = EditorForm.GetForm().CurrentMap.GetGameData(ParentType);
            bool Complete = EditorForm.GetForm().Settings.CreateCompleteXML;
            foreach (PropertyInfo p in GetType().GetProperties())
            {
                SC2PropertyInterface prop = p.GetValue(this, null) as SC2PropertyInterface;
                if (prop == null || prop.GetData() == null || !(prop.IsChanged() || Complete))
                    continue;
                string name = p.Name.Substring(1);
                if (AttributeValues.Contains(p.Name))
                {
                    XMLData.SetAttribute(name, Convert.ToString(prop.GetData(), CultureInfo.InvariantCulture));
                }
                else if (prop.GetData() is IList)
                {
                    Type type = p.PropertyType.GetGenericArguments()[0].GetGenericArguments()[0];
                    List<XmlNode> cleared = new List<XmlNode>();
                    XmlNode old;
                    while ((old = XMLData.GetChild(name)) != null)
                    {
                        Doc.RemoveNode((XmlElement)old, id);
                        if (IsCleared(type, old) && !((IList)prop.GetData()).Contains(Enum.Parse(type, old.Attributes["index"].Value)))
                            cleared.Add(old);
                    }
                    foreach (object item in (IList)prop.GetData())
                        Doc.AddNewSubNode(id, WriteItem(name, item));
                    foreach (XmlNode item in cleared)
                        Doc.AddNewSubNode(id, (XmlElement)item);
                }
                else
                {
                    XmlElement child = (XmlElement)XMLData.GetChild(name);
                    if (child == null)
                    {
                        child = XMLData.OwnerDocument.CreateElement(name);
                        Doc.AddNewSubNode(id, child);
                    }
                    child.SetAttribute("value", Convert.ToString(prop.GetData(), CultureInfo.InvariantCulture));
                }
            }
            Doc.Changed = true;
        }

        /// <summary>
        /// An enum item is written with its index and value="1"; a class item with its properties
        /// as attributes and its list properties as child elements.
        /// </summary>
        private XmlElement WriteItem(string name, object item)
        {
            XmlElement element = XMLData.OwnerDocument.CreateElement(name);
            if (item is Enum)
            {
                element.SetAttribute("index", item.ToString());
                element.SetAttribute("value", "1");
                return element;
            }
            foreach (PropertyInfo p in item.GetType().GetProperties())
            {
                object value = p.GetValue(item, null);
                if (value is IList)
                {
                    foreach (object subItem in (IList)value)
                        element.AppendChild(WriteItem(p.Name, subItem));
                }
                else if (value != null)
                {
                    element.SetAttribute(p.Name, Convert.ToString(value, CultureInfo.InvariantCulture));
                }
            }
            return element;
        }
    }
}
