/*
 * Wraps a list of UnitChanceArray entries, each a string index paired with an integer value. The
 * constructor creates the list empty, ready for entries to be added. No code here checks that
 * indexes are unique or that values fall in any range.
 */
using System.Collections.Generic;
using System.ComponentModel;

[TypeConverter(typeof(ExpandableObjectConverter))]
public class UnitFidget
{
    private List<UnitChanceArray> _ChanceArray;

    public List<UnitChanceArray> ChanceArray
    {
        get
        {
            return _ChanceArray;
        }

        set
        {
            _ChanceArray = value;
        }
    }

    public UnitFidget()
    {
        ChanceArray = new List<UnitChanceArray>();
    }

    /// <summary>
    /// Nested record of one index/value pair. The index starts null and the value starts at 0.
    /// </summary>
    public class UnitChanceArray
    {
        private string _index;

        private int _value;

        public string index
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
}
