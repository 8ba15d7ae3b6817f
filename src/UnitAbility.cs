/*
 * Plain data holder for one ability entry: a string link plus optional index and removed numbers,
 * shown as an expandable node in a property grid. Nullable ints let "not set" be told apart from
 * zero.
 */
using System.ComponentModel;

[TypeConverter(typeof(ExpandableObjectConverter))]
public class UnitAbility
{
    private string _Link;

    private int? _index;

    private int? _removed;

    public string Link
    {
        get
        {
            return _Link;
        }

        set
        {
            _Link = value;
        }
    }

    public int? index
    {
        get
        {
            return _index;
        }

        set
        {
            _index = value;
        }
    }

    public int? removed
    {
        get
        {
            return _removed;
        }

        set
        {
            _removed = value;
        }
    }
}
