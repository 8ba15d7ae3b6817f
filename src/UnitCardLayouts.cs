/*
 * Models a card, named by CardId, and the list of buttons placed on it. Each button is a
 * UnitLayoutButtons record of strings plus an integer Row and Column. Both classes use
 * ExpandableObjectConverter, so a property grid can open them into their sub-properties. The
 * constructor starts the button list empty, so callers can add buttons without a null check.
 */
using System.Collections.Generic;
using System.ComponentModel;

[TypeConverter(typeof(ExpandableObjectConverter))]
public class UnitCardLayouts
{
    private string _CardId;
    
    private List<UnitLayoutButtons> _LayoutButtons;

    public string CardId
    {
        get
        {
            return _CardId;
        }

        set
        {
            _CardId = value;
        }
    }

    public List<UnitLayoutButtons> LayoutButtons
    {
        get
        {
            return _LayoutButtons;
        }

        set
        {
            _LayoutButtons = value;
        }
    }

    public UnitCardLayouts()
    {
        // Assigned through the property setter. Setting LayoutButtons later replaces the whole
        // list, and the setter also accepts null.
        LayoutButtons = new List<UnitLayoutButtons>();
    }

    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class UnitLayoutButtons
    {
        /// <summary>
        /// The string members stay null, not empty, until assigned.
        /// </summary>
        private string _Requirements;
        private string _Face;
        private string _Type;
        private string _AbilCmd;        
        private string _SubmenuCardId;
        /// <summary>
        /// Row and Column are 0 when never set, which cannot be told apart from an explicit 0.
        /// </summary>
        private int _Row;
        private int _Column;
        private string _Behavior;
        private string _SubmenuFullSubCmdValidation;

        public string Requirements
        {
            get
            {
                return _Requirements;
            }

            set
            {
                _Requirements = value;
            }
        }

        public string Face
        {
            get
            {
                return _Face;
            }

            set
            {
                _Face = value;
            }
        }

        public string Type
        {
            get
            {
                return _Type;
            }

            set
            {
                _Type = value;
            }
        }

        public string AbilCmd
        {
            get
            {
                return _AbilCmd;
            }

            set
            {
                _AbilCmd = value;
            }
        }

        public string SubmenuCardId
        {
            get
            {
                return _SubmenuCardId;
            }

            set
            {
                _SubmenuCardId = value;
            }
        }

        public int Row
        {
            get
            {
                return _Row;
            }

            set
            {
                _Row = value;
            }
        }

        public int Column
        {
            get
            {
                return _Column;
            }

            set
            {
                _Column = value;
            }
        }        

        public string Behavior
        {
            get
            {
                return _Behavior;
            }

            set
            {
                _Behavior = value;
            }
        }

        public string SubmenuFullSubCmdValidation
        {
            get
            {
                return _SubmenuFullSubCmdValidation;
            }

            set
            {
                _SubmenuFullSubCmdValidation = value;
            }
        }
    }

}
