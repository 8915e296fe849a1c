/*
 * Shows a MetaPropertyPGModel in a property grid as one long comma-separated summary covering
 * identity, grouping, type, display flags, references, kind, operation, data source, table, field
 * and note. The object stays expandable, and text typed into its cell is refused, so changes go
 * through the child rows.
 */
using System;
using System.Text;
using System.ComponentModel;
using System.Globalization;
namespace BRIRARIA.InitComponents.MetaComponents.PGModel
{
    /// <summary>
    /// MetaProperty的转换类
    /// <summary>
    public class MetaPropertyConverter : ExpandableObjectConverter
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
            if (destinationType == typeof(MetaPropertyConverter))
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
            // Only a MetaPropertyPGModel converted to string is summarised; any other value or
            // target uses the base conversion.
            if (destinationType == typeof(string) && value is MetaPropertyPGModel)
            {
                MetaPropertyPGModel mpmodel = (MetaPropertyPGModel)value;
                System.Text.StringBuilder buf = new System.Text.StringBuilder();
                // Seventeen labelled segments are appended in a fixed order, each value
                // concatenated directly, so a null member shows as an empty value. For example,
                // Code "P1" and Name "age" begin the text with "编码:P1,名称:age,".
                buf.Append("编码:" + mpmodel.Code);
                buf.Append(",");
                buf.Append("名称:" + mpmodel.Name);
                buf.Append(",");
                buf.Append("别名:" + mpmodel.AliasName);
                buf.Append(",");
                buf.Append("序号:" + mpmodel.No);
                buf.Append(",");
                buf.Append("隶属组:" + mpmodel.GroupName);
                buf.Append(",");
                buf.Append("数据类型:" + mpmodel.DataType);
                buf.Append(",");
                buf.Append("默认值:" + mpmodel.DefaultValue);
                buf.Append(",");
                buf.Append("是否显示:" + mpmodel.Display);
                buf.Append(",");
                buf.Append("是否只读:" + mpmodel.ReadOnly);
                buf.Append(",");
                buf.Append("静态字典引用:" + mpmodel.StaticDictClass);
                buf.Append(",");
                buf.Append("引用类:" + mpmodel.RefClass);
                buf.Append(",");
                buf.Append("显示级别:" + mpmodel.DisplayLevel);
                buf.Append(",");
                buf.Append("类型:" + mpmodel.Kind);
                buf.Append(",");
                buf.Append("操作方式:" + mpmodel.OperateType);
                buf.Append(",");
                buf.Append("数据来源:" + mpmodel.DataSource);
                buf.Append(",");
                buf.Append("数据表:" + mpmodel.Table);
                buf.Append(",");
                buf.Append("字段:" + mpmodel.Field);
                buf.Append(",");
                // The note is always the last segment and gets no trailing comma, even when it is
                // empty.
                buf.Append("备注:" + mpmodel.Note);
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
            // Refusing string as a source keeps the summary text from being parsed back into a
            // property object.
            if (sourceType == typeof(string))
            {
                return false;
            }
            return base.CanConvertFrom(context, sourceType);
        }
    }
}
