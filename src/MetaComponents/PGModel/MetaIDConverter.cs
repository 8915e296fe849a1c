/*
 * Shows a MetaIDSpacePGModel in a property grid as a one-line summary of its ID space name,
 * bounds, current value, step, valid count and optional note. The object stays expandable, and
 * text typed into the cell is refused.
 */
using System;
using System.Text;
using System.ComponentModel;
using System.Globalization;
namespace BRIRARIA.InitComponents.MetaComponents.PGModel
{
    /// <summary>
    /// MetaID的转换类
    /// <summary>
    public class MetaIDConverter : ExpandableObjectConverter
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
            // left to ExpandableObjectConverter.
            if (destinationType == typeof(MetaIDConverter))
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
            // Only a MetaIDSpacePGModel going to string gets the summary; any other value or
            // target goes to the base conversion.
            if (destinationType == typeof(string) && value is MetaIDSpacePGModel)
            {
                MetaIDSpacePGModel mivmodel = (MetaIDSpacePGModel)value;
                System.Text.StringBuilder buf = new System.Text.StringBuilder();
                buf.Append("ID空间:" + mivmodel.Name);
                buf.Append(",");
                // The numeric members are formatted with ToString in sequence. For example,
                // MinValue 1, MaxValue 100, CurrentValue 5, Step 1 and ValidCount 95 produce
                // "最小值:1,最大值:100,当前值:5,步长:1,有效个数:95,".
                buf.Append("最小值:" + mivmodel.MinValue.ToString());
                buf.Append(",");
                buf.Append("最大值:" + mivmodel.MaxValue.ToString());
                buf.Append(",");
                buf.Append("当前值:" + mivmodel.CurrentValue.ToString());
                buf.Append(",");
                buf.Append("步长:" + mivmodel.Step.ToString());
                buf.Append(",");
                buf.Append("有效个数:" + mivmodel.ValidCount.ToString());
                buf.Append(",");
                // The note segment is added only when Note is non-null. Without it, the summary
                // ends with the comma appended after the valid count.
                if (mivmodel.Note != null)
                {
                    buf.Append("备注:" + mivmodel.Note.ToString());
                }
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
            // Refusing string as a source means typed text is never parsed back into an ID space
            // object.
            if (sourceType == typeof(string))
            {
                return false;
            }
            return base.CanConvertFrom(context, sourceType);
        }
    }
}
