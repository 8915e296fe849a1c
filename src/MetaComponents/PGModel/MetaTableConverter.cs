/*
 * Shows a MetaTablePGModel in a property grid as a summary of its name, alias, prefix and optional
 * note. The table stays expandable into child rows for editing, and text typed into its cell is
 * refused.
 */
using System;
using System.Text;
using System.ComponentModel;
using System.Globalization;
namespace BRIRARIA.InitComponents.MetaComponents.PGModel
{
    /// <summary>
    /// MetaTable的扩展类型编辑器
    /// </summary>
    public class MetaTableConverter : ExpandableObjectConverter
    {
        /// <summary>
        /// 重写进行类型转换,返回转换后的数值
        /// </summary>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            // True for this converter's own type; every other target, string included, goes to
            // ExpandableObjectConverter.
            if (destinationType == typeof(MetaTableConverter))
            {
                return true;
            }
            else
            {
                return base.CanConvertTo(context, destinationType);
            }
        }
        /// <summary>
        /// 类型转换,返回转换后的数值
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // Only a MetaTablePGModel going to string gets the summary; any other case uses the
            // base conversion.
            if (destinationType == typeof(string) && value is MetaTablePGModel )
            {
                MetaTablePGModel mtmodel = (MetaTablePGModel)value;
                System.Text.StringBuilder buf = new System.Text.StringBuilder();
                // For example, Name "T_USER", AliasName "用户" and Prefix "U" produce
                // "名称:T_USER,别名:用户,前缀:U,", followed by the note segment if there is one.
                buf.Append("名称:" + mtmodel.Name);
                buf.Append(",");
                buf.Append("别名:" + mtmodel.AliasName);
                buf.Append(",");
                buf.Append("前缀:" + mtmodel.Prefix);
                buf.Append(",");
                // When Note is null, the note segment is skipped and the summary keeps the comma
                // appended after the prefix.
                if (mtmodel.Note != null)
                {
                    buf.Append("备注:" + mtmodel.Note.ToString());
                }
                return buf.ToString();
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
        /// <summary>
        /// 重载方法，使属性可以被扩展
        /// </summary>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // String is not accepted as a source, so the summary cannot be typed back into a table
            // object.
            if (sourceType == typeof(string))
            {
                return false;
            }
            else
            {
                return base.CanConvertFrom(context, sourceType);
            }
        }
    }
}
