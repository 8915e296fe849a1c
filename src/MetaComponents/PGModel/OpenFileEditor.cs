/*
 * Lets a property grid fill a property with a file path picked through a modal open-file dialog.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using System.Windows.Forms;

namespace BRIRARIA.InitComponents.MetaComponents.PGModel
{
    /// <summary>
    /// 打开文件属性编辑器
    /// </summary>
    public class OpenFileEditor : UITypeEditor
    {
        /// <summary>
        /// 重写父类中方法，获取编辑器风格
        /// </summary>
        public override UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
        {
            // Modal asks the grid for an ellipsis button that opens the dialog.
            return UITypeEditorEditStyle.Modal;
        }
        /// <summary>
        /// 重写父类方法，建立编辑器
        /// </summary>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            try
            {
                // Without the editor service, no dialog is shown and the current value is
                // returned.
                IWindowsFormsEditorService iwfes = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
                if (iwfes != null)
                {
                    using (OpenFileDialog ofd = new OpenFileDialog())
                    {
                        // With AddExtension off, the dialog returns the name exactly as chosen or
                        // typed, without appending an extension.
                        ofd.AddExtension = false;
                        if (ofd.ShowDialog() == DialogResult.OK)
                        {
                            // Only an OK result replaces the value with the full chosen path;
                            // cancelling keeps the old value.
                            return ofd.FileName;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            return value;
        }
    }
}
