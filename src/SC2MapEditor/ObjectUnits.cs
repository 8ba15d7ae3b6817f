/*
 * Defines small value holders for the property grid; ExpandableObjectConverter lets each instance
 * expand into editable sub-rows. Several pair an index with an integer value: ObjectAIRebuild and
 * ObjectAIActive use integer indexes, and the others use string indexes.
 */
using System.ComponentModel;
using System.Drawing.Design;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Resources;
using DevIL;

namespace SC2MapEditor
{
  #region Class Properties

  [TypeConverter(typeof(ExpandableObjectConverter))]
  public class ObjectAIRebuild
  {
    public int index { get; set; }
    public int value { get; set; }
  }

  [TypeConverter(typeof(ExpandableObjectConverter))]
  public class ObjectAIActive
  {
    public int index { get; set; }
    public int value { get; set; }
  }

  [TypeConverter(typeof(ExpandableObjectConverter))]
  public class ObjectAIFlag
  {
    public string index { get; set; }
    public int value { get; set; }
  }

  [TypeConverter(typeof(ExpandableObjectConverter))]
  public class ObjectFlag
  {
    public string index { get; set; }
    public int value { get; set; }
  }

  [TypeConverter(typeof(ExpandableObjectConverter))]
  public class CameraValue
  {
    public string index { get; set; }
    public int value { get; set; }
  }

  /// <summary>
  /// All four spawn settings are kept as strings, so no numeric range or format is enforced here.
  /// </summary>
  [TypeConverter(typeof(ExpandableObjectConverter))]
  public class Spawn
  {
    public string diff { get; set; }
    public string chance { get; set; }
    public string respawnChance { get; set; }
    public string respawnTime { get; set; }
  }

  [TypeConverter(typeof(ExpandableObjectConverter))]
  public class ObjectResources
  {
    public string index { get; set; }
    public int value { get; set; }
  }

  /// <summary>
  /// Refers to another object by its string id, together with an integer wait time.
  /// </summary>
  [TypeConverter(typeof(ExpandableObjectConverter))]
  public class PatrolPoint
  {
    public string id { get; set; }
    public int waitTime { get; set; }
  }

  /// <summary>
  /// Holds only a string id.
  /// </summary>
  [TypeConverter(typeof(ExpandableObjectConverter))]
  public class GroupObject
  {
    public string id { get; set; }
  }

  #endregion
}
