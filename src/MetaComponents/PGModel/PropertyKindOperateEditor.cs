/*
 * Works the same way as the PropertyOperValue drop-down editor, but over PropertyKindValue. It
 * maps each member name to its integer and shows the names in a ByteValueEditor drop-down inside
 * the property grid. The integer for the user's pick is returned.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using BRIRARIA.MetaData.EntityProperty;
using System.ComponentModel;

namespace BRIRARIA.InitComponents.MetaComponents.PGModel
{
    public class PropertyKindOperateEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }
        public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, System.IServiceProvider provider, object value)
        {
            try
            {
                // When the provider offers no IWindowsFormsEditorService, nothing is shown and the
                // incoming value comes back unchanged.
                IWindowsFormsEditorService editorService = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
                if (editorService != null)
                {
                    Dictionary<string, int> dic = new Dictionary<string, int>();
                    Type t = typeof(PropertyKindValue);
                    string[] names = Enum.GetNames(t);
                    foreach (string name in names)
                    {
                        // The enum is boxed by Enum.Parse and then unboxed to int to get each map
                        // value.
                        dic.Add(name, (int)Enum.Parse(t, name));
                    }
                    // The current value is parsed as an int to preselect an entry, so a
                    // non-numeric value throws here. PrepareValues is called only after ValueItems
                    // is set.
                    ByteValueEditor selector = new ByteValueEditor(editorService, int.Parse(value.ToString()));
                    selector.ValueItems = dic;
                    selector.PrepareValues();
                    editorService.DropDownControl(selector);
                    // DropDownControl blocks until the drop-down closes, and only then is the
                    // selector's Value returned to the grid.
                    return selector.Value;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return value;
        }
    }
}
