/*
 * Subclass of SC2Property that adds no members or behaviour of its own.
 */
using System.Windows.Forms;

namespace SC2MapEditor
{
  public class SC2Attribute<T> : SC2Property<T>
  {
    public SC2Attribute()
      : base()
    {

    }
  }
}
