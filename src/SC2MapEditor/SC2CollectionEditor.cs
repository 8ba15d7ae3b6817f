/*
 * Lets the property grid edit a list that is held inside an SC2Property. GetItems and SetItems
 * unwrap the SC2Property to its list before the base editor reads or writes items. SetItems then
 * returns a new SC2Property holding the edited list, so a committed edit is marked changed through
 * SetData. PaintValue fills the value box red for changed properties.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;

namespace SC2MapEditor
{
    public class SC2CollectionEditor : CollectionEditor
    {
        Type real_type;
        Type item_type;
        Type SC2PropType;
        /// <summary>
        /// For t = SC2Property&lt;List&lt;UnitResource&gt;&gt;, the base gets
        /// List&lt;UnitResource&gt;, real_type is List&lt;UnitResource&gt; and item_type is
        /// UnitResource. SC2PropType keeps t for building the returned wrapper.
        /// </summary>
        public SC2CollectionEditor(Type t)
            : base(t.GetGenericArguments()[0])
        {
            if(t.IsGenericType)
                real_type = t.GetGenericArguments()[0];
            else
                real_type = t;
            // item_type stays null when the list type is not generic, and CreateCollectionItemType
            // then asks the base.
            if(real_type.IsGenericType)
                item_type = real_type.GetGenericArguments()[0];
            SC2PropType = t;
        }

        protected override object[] GetItems(object editValue)
        {
            if(editValue is SC2PropertyInterface)
            {
                SC2PropertyInterface si = (SC2PropertyInterface)editValue;
                if (si.GetData() != null)
                {
                    if (si.GetData() is System.Collections.IList)
                    {
                        editValue = si.GetData();
                    }
                }
            }
            return base.GetItems(editValue);
        }

        protected override object SetItems(object editValue, object[] value)
        {
            // An empty wrapper gets a fresh list of real_type, so the base has a list to write the
            // items into.
            if(editValue is SC2PropertyInterface)
            {
                SC2PropertyInterface si = (SC2PropertyInterface)editValue;
                if(si.GetData() != null)
                {
                    if(si.GetData() is System.Collections.IList)
                    {
                        editValue = si.GetData();
                    }
                }
                else
                {
                    editValue = Activator.CreateInstance(real_type);
                }
            }
            base.SetItems(editValue, value);
            // SetData casts to T, so editValue must be of the wrapper's own list type. SetData
            // also sets Changed.
            object ret = Activator.CreateInstance(SC2PropType);
            ((SC2PropertyInterface)ret).SetData(editValue);
            return ret;
        }

        protected override object CreateInstance(Type itemType)
        {
            return base.CreateInstance(itemType);
        }

        /// <summary>
        /// The Add button creates items of the list's element type. Mono's base constructor asks
        /// for it before item_type is set, and the base finds the same type from the list then.
        /// </summary>
        protected override Type CreateCollectionItemType()
        {
            return item_type ?? base.CreateCollectionItemType();
        }


        public override bool GetPaintValueSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override void PaintValue(PaintValueEventArgs e)
        {
            Rectangle r = e.Bounds;
            // Mono's grid paints with no Context, so the value comes from the event itself.
            SC2PropertyInterface spi = e.Value as SC2PropertyInterface;
            // Changed is set by SetData, which SetItems calls on the wrapper it returns.
            if (spi != null && spi.IsChanged())
            {
                e.Graphics.FillRectangle(Brushes.Red, r);
            }
            else
                base.PaintValue(e);
        }
    }
}
