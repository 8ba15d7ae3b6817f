/*
 * Pairs a UnitResource index with an integer value as one expandable property-grid entry. The
 * value defaults to 0 and is not range-checked.
 */
using System.ComponentModel;

[TypeConverter(typeof(ExpandableObjectConverter))]
public class UnitCostResource
{
    private UnitResource _index;

    private int _value;

    public UnitResource index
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

    public int value
    {
        get
        {
            return _value;
        }

        set
        {
            _value = value;
        }
    }
}
