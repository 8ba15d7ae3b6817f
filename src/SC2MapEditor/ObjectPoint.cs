/*
 * Wraps one point entry from map XML as an editable object. The XML constructor passes the element
 * to the base class, records the ten attribute names in AttributeValues, and then copies each
 * attribute found on the element into its own SC2Property wrapper. A second constructor builds a
 * point from strings instead. The values are edited through property-grid editors, and Reload
 * empties the flags before parsing again.
 */
using System;
using System.Xml;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Imaging;
using System.Resources;

namespace SC2MapEditor
{
  public class ObjectPoint : ObjectData
  {

    public ObjectPoint(XmlElement data)
      : base(data)
    {
      SetAttributeFields();
      // Attributes missing from the element leave their property null, so code that reads these
      // properties must handle null.
      ConvertToElements(data);
    }

    /// <summary>
    /// Each name carries the leading underscore of a matching property below, so every entry lines
    /// up with one property; _Flag is not listed.
    /// </summary>
    public void SetAttributeFields()
    {
      AttributeValues.Add("_position");
      AttributeValues.Add("_rotation");
      AttributeValues.Add("_scale");
      AttributeValues.Add("_type");
      AttributeValues.Add("_section");
      AttributeValues.Add("_variation");
      AttributeValues.Add("_name");
      AttributeValues.Add("_color");
      AttributeValues.Add("_pathingSoftRadius");
      AttributeValues.Add("_pathingHardRadius");
    }

    /// <summary>
    /// The flag list is cleared in place rather than replaced, and then Parse rereads the element;
    /// when no flag wrapper exists yet, only Parse runs.
    /// </summary>
    public override void Reload(XmlElement Data)
    {
      if (_Flag != null)
      {
        _Flag.data.Clear();
      }
      Parse(Data);
    }

    /// <summary>
    /// Builds a new point in code rather than from XML. Only position, scale and type are set, the
    /// other properties stay null, and the XML tag is "Point".
    /// </summary>
    public ObjectPoint(string ID, string Position, string Type)
    {
      SetAttributeFields();
      // id is inherited, and this constructor runs the parameterless base constructor, so no
      // element is passed to the base class.
      id = ID;
      _position = new SC2Property<string>();
      _position.data = Position;

      _scale = new SC2Property<string>();
      // The default scale is the text "1,1,1", one per comma-separated component.
      _scale.data = "1,1,1";

      _type = new SC2Property<string>();
      _type.data = Type;

      XMLtagName = "Point";
      
    }

    /// <summary>
    /// Each attribute is checked separately. A present attribute, even an empty one, replaces its
    /// property with a new wrapper, while an absent one leaves the current property as it is, so a
    /// second call keeps earlier values for attributes the new element lacks.
    /// </summary>
    public void ConvertToElements(XmlElement data)
    {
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
      if (data.HasAttribute("pathingHardRadius"))
      {
        _pathingHardRadius = new SC2Property<string>();
        _pathingHardRadius.data = data.Attributes["pathingHardRadius"].Value;
      }
      if (data.HasAttribute("pathingSoftRadius"))
      {
        _pathingSoftRadius = new SC2Property<string>();
        _pathingSoftRadius.data = data.Attributes["pathingSoftRadius"].Value;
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
    }

    #region Class Properties
    /// <summary>
    /// The blank category name sets the flag list apart in the property grid, where
    /// SC2CollectionEditor edits its ObjectFlag entries.
    /// </summary>
    [CategoryAttribute(" ")]
    [Editor(typeof(SC2CollectionEditor), typeof(UITypeEditor))]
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

    [Editor(typeof(SC2PropertyEditor), typeof(UITypeEditor))]
    public SC2Property<string> _pathingSoftRadius { get; set; }

    [Editor(typeof(SC2PropertyEditor), typeof(UITypeEditor))]
    public SC2Property<string> _pathingHardRadius { get; set; }

    [Editor(typeof(SC2PropertyEditor), typeof(UITypeEditor))]
    public SC2Property<string> _name { get; set; }

    [Editor(typeof(SC2PropertyEditor), typeof(UITypeEditor))]
    public SC2Property<string> _color { get; set; }


    #endregion
  }
}
