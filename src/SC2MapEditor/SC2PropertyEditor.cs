using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;

namespace SC2MapEditor
{
    /// <summary>
    /// Grid editor for a single SC2Property value. Text is typed through SC2PropertyConverter; this
    /// only marks a changed value in red, as SC2CollectionEditor does for lists.
    /// </summary>
    public class SC2PropertyEditor : UITypeEditor
    {
        public override bool GetPaintValueSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override void PaintValue(PaintValueEventArgs e)
        {
            SC2PropertyInterface spi = e.Value as SC2PropertyInterface;
            if (spi != null && spi.IsChanged())
                e.Graphics.FillRectangle(Brushes.Red, e.Bounds);
            else
                base.PaintValue(e);
        }
    }
}
