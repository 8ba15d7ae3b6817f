using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;

namespace SC2MapEditor
{
    /// <summary>
    /// Grid editor for a texture path: the "..." button picks the texture file with a file dialog.
    /// </summary>
    public class SC2TextureEditor : SC2PropertyEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        /// <summary>
        /// A picked file becomes a new wrapper of the property's own type, marked changed by
        /// SetData. Cancelling keeps the old value.
        /// </summary>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Filter = "Textures (*.dds;*.tga)|*.dds;*.tga|All files (*.*)|*.*";
                if (dialog.ShowDialog() != DialogResult.OK)
                    return value;
                SC2PropertyInterface si = (SC2PropertyInterface)Activator.CreateInstance(context.PropertyDescriptor.PropertyType);
                si.SetData(dialog.FileName);
                return si;
            }
        }
    }
}
