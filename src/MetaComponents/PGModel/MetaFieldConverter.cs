/*
 * Shows a MetaFieldPGModel in a property grid as one comma-separated summary of its code, name,
 * alias, nullability, data type, default value, length, precision and note. The object stays
 * expandable into child rows. Text typed into the cell is refused, so editing happens only in
 * those rows.
 */
using System;
using System.Text;
using System.ComponentModel;
using System.Globalization;
namespace BRIRARIA.InitComponents.MetaComponents.PGModel
{
    /// <summary>
    /// MetaField的转换类
    /// <summary>
    public class MetaFieldConverter : ExpandableObjectConverter
    {
        /// <summary>
        /// 重写进行类型转换,返回转换后的数值
        /// <summary>
        /// <param name="context"></param>
        /// <param name="destinationType"></param>
        /// <returns></returns>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            // True when asked for this converter's own type; other targets, string included, are
            // decided by ExpandableObjectConverter.
            if (destinationType == typeof(MetaFieldConverter))
            {
                return true;
            }
            return base.CanConvertTo(context, destinationType);
        }
        /// <summary>
        /// 类型转换,返回转换后的数值
        /// <summary>
        /// <param name="context"></param>
        /// <param name="culture"></param>
        /// <param name="value"></param>
        /// <param name="destinationType"></param>
        /// <returns></returns>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // Only a MetaFieldPGModel converted to string gets the summary; every other case falls
            // through to the base conversion.
            if (destinationType == typeof(string) && value is MetaFieldPGModel)
            {
                MetaFieldPGModel mfmodel = (MetaFieldPGModel)value;
                System.Text.StringBuilder buf = new System.Text.StringBuilder();
                // Labels and values are joined in a fixed order. For example, Code "F1", Name
                // "age", Length 4, Decision 0 and empty others produce
                // "编码:F1,名称:age,…,长度:4,精度:0,备注:". Null string members concatenate as empty text.
                buf.Append("编码:" + mfmodel.Code);
                buf.Append(",");
                buf.Append("名称:" + mfmodel.Name);
                buf.Append(",");
                buf.Append("别名:" + mfmodel.AliasName);
                buf.Append(",");
                buf.Append("是否为空:" + mfmodel.IsNull);
                buf.Append(",");
                buf.Append("数据类型:" + mfmodel.DataType);
                buf.Append(",");
                buf.Append("默认值:" + mfmodel.DefaultValue);
                buf.Append(",");
                // Length and Decision are formatted with ToString, unlike the string members,
                // which are concatenated directly.
                buf.Append("长度:" + mfmodel.Length.ToString());
                buf.Append(",");
                buf.Append("精度:" + mfmodel.Decision.ToString());
                buf.Append(",");
                buf.Append("备注:" + mfmodel.Note);
                return buf.ToString();
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
        /// <summary>
        /// 重载方法，使属性可以被扩展
        /// <summary>
        /// <param name="context"></param>
        /// <param name="sourceType"></param>
        /// <returns></returns>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // Returning false for string keeps the summary text from being parsed back into a
            // field object.
            if (sourceType == typeof(string))
            {
                return false;
            }
            return base.CanConvertFrom(context, sourceType);
        }
    }
}
