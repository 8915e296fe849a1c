/*
 * Property-grid editing helpers for three kinds of values. DropdownStringConverter fills a grid
 * drop-down with dictionary entries read from the database, shown as NAME(ID) and open to free
 * typing. ClassKindActionEditor and ClassKindOperateEditor build a name-to-integer map from the
 * ActionValue or OperateValue enum. They hand that map and the current integer to a
 * ByteValueEditor, show it through the grid's IWindowsFormsEditorService and return its Value once
 * the drop-down closes. DatePickerEditor does the same with a single-date MonthCalendar and
 * returns the chosen day as a short date string.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.Data.SqlClient;
using BRIRARIA.ToolUtilities;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.Windows.Forms;

namespace BRIRARIA.InitComponents.MetaComponents.PGModel
{
    public class DropdownStringConverter : StringConverter
    {
       

        /// <summary>
        /// Returning true makes the grid offer the list from GetStandardValues as a drop-down.
        /// </summary>
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            string[] displayValues = null;
            // Each call of this method runs the query, reading the entries of the dictionary class
            // whose NAME is '元类类型'.
            DataTable dt = DBManager.Query("SELECT ID,NAME FROM S_STATIC_DICTVALUE WHERE STATICDICTCLASSID=(SELECT ID FROM S_STATIC_DICTCLASS WHERE NAME='元类类型')", "S_Static_DictClass,S_Static_DictValue");
            if (dt != null)
            {
                displayValues = new string[dt.Rows.Count];
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // Each entry shows its name followed by its id in brackets, e.g. NAME 实体类 with
                    // ID 7 gives "实体类(7)". StringConverter does no mapping back, so the property
                    // receives that whole text.
                    displayValues[i] = dt.Rows[i]["NAME"].ToString() + "(" + dt.Rows[i]["ID"].ToString() + ")";
                }
            }
            return new StandardValuesCollection(displayValues);
        }

        /// <summary>
        /// False lets the user type text that is not in the list.
        /// </summary>
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return false;
        }
    }
    /// <summary>
    /// 隔离editor服务范例
    /// </summary>
    public class ClassKindActionEditor : UITypeEditor
    {
        public override System.Drawing.Design.UITypeEditorEditStyle
                GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        public override object EditValue(ITypeDescriptorContext context,
                                         IServiceProvider provider, object value)
        {
            try
            {
                // Without this service the value is returned unchanged at the end of the method.
                IWindowsFormsEditorService iws =
                    (IWindowsFormsEditorService)provider.GetService
                                   (typeof(IWindowsFormsEditorService));
                if (iws != null)
                {
                    // Maps each enum member name to its integer value, e.g. a member declared as X
                    // = 4 gives the pair X→4; these pairs become the check items.
                    System.Collections.Generic.Dictionary<string, int> valueItems = new System.Collections.Generic.Dictionary<string, int>();
                    Type t = typeof(ActionValue);
                    string[] strNames = Enum.GetNames(t);
                    foreach (string name in strNames)
                    {
                        valueItems.Add(name, (int)Enum.Parse(t, name));
                    }
                    // The current value is read as an int through its text, so it must be an
                    // integer or the string of one; the editor's bit test against it decides which
                    // items start checked.
                    BRIRARIA.MetaData.EntityProperty.ByteValueEditor editor = new BRIRARIA.MetaData.EntityProperty.ByteValueEditor(iws, Int32.Parse(value.ToString()));
                    editor.ValueItems = valueItems;
                    // Must follow the ValueItems assignment, since PrepareValues builds the list
                    // and its check marks from that map.
                    editor.PrepareValues();
                    // Blocks until the drop-down closes. Value then holds the OR of the checked
                    // items if Save was pressed, or the starting value otherwise.
                    iws.DropDownControl(editor);
                    return editor.Value;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return value;
        }
    }
    /// <summary>
    /// 隔离editor服务范例
    /// </summary>
    public class ClassKindOperateEditor : UITypeEditor
    {
        public override System.Drawing.Design.UITypeEditorEditStyle
                GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        /// <summary>
        /// Same flow as ClassKindActionEditor, with OperateValue supplying the names and flag
        /// values.
        /// </summary>
        public override object EditValue(ITypeDescriptorContext context,
                                         IServiceProvider provider, object value)
        {
            try
            {
                IWindowsFormsEditorService iws =
                    (IWindowsFormsEditorService)provider.GetService
                                   (typeof(IWindowsFormsEditorService));
                if (iws != null)
                {
                    System.Collections.Generic.Dictionary<string, int> valueItems = new System.Collections.Generic.Dictionary<string, int>();
                    Type t = typeof(OperateValue);
                    string[] strNames = Enum.GetNames(t);
                    foreach (string name in strNames)
                    {
                        valueItems.Add(name, (int)Enum.Parse(t, name));
                    }
                    BRIRARIA.MetaData.EntityProperty.ByteValueEditor editor = new BRIRARIA.MetaData.EntityProperty.ByteValueEditor(iws, Int32.Parse(value.ToString()));
                    editor.ValueItems = valueItems;
                    editor.PrepareValues();
                    iws.DropDownControl(editor);
                    return editor.Value;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return value;
        }
    }
    /// <summary>
    /// 隔离editor服务范例
    /// </summary>
    public class DatePickerEditor : UITypeEditor
    {
        /// <summary>
        /// One calendar per editor instance, reused across edits; each branch below sets its
        /// selection before showing it.
        /// </summary>
        private MonthCalendar dateControl = new MonthCalendar();

        /// <summary>
        /// 初始化控件
        /// </summary>
        public DatePickerEditor()
        {
            // Limits the calendar to one day so SelectionStart alone describes the choice.
            dateControl.MaxSelectionCount = 1;
        }

        /// <summary>
        /// 设置编辑器的编辑样式为下拉样式
        /// </summary>
        /// <param name="context">上下文环境</param>
        /// <returns>编辑器样式枚举</returns>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        /// <summary>
        /// 处理编辑器控件显示
        /// </summary>
        /// <param name="context"></param>
        /// <param name="provider"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            try
            {
                IWindowsFormsEditorService service =
                    (IWindowsFormsEditorService)provider.GetService
                                   (typeof(IWindowsFormsEditorService));
                if (service != null)
                {
                    // With no value yet, the calendar opens on today and the result is whatever
                    // day is selected on close.
                    if (value == null)
                    {

                        #region 未设置日期
                        dateControl.SelectionStart = DateTime.Today;

                        service.DropDownControl(dateControl);

                        return dateControl.SelectionStart.ToShortDateString();
                        #endregion
                    }
                    else if (value is string)
                    {

                        #region 设置的字符串类型的日期
                        DateTime date;
                        // Text that DateTime.TryParse cannot read falls back to today rather than
                        // failing.
                        dateControl.SelectionStart = DateTime.TryParse((string)value, out date) ? date : DateTime.Today;

                        service.DropDownControl(dateControl);

                        return dateControl.SelectionStart.ToShortDateString();
                        #endregion
                    }
                    else if (value is DateTime)
                    {

                        #region 设置的日期类型的数据
                        dateControl.SelectionStart = (DateTime)value;

                        service.DropDownControl(dateControl);

                        // A DateTime value comes back as a string too, so the property receives
                        // text in the current culture's short date format.
                        return dateControl.SelectionStart.ToShortDateString();
                        #endregion
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }

            // Any other value type, or a missing editor service, leaves the value as it was.
            return value;
        }
    }
}
