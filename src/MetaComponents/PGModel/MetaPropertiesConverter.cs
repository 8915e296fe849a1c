/*
 * Gives a MetaPropertiesCollectionPGModel a fixed caption in the property grid. It stays
 * expandable so each contained property can be edited as a child row, and text typed into its cell
 * is refused.
 */
using System;
using System.ComponentModel;
using System.Globalization;
namespace BRIRARIA.InitComponents.MetaComponents.PGModel
{
    /// <summary>
    /// MetaProperties的转换类
    /// <summary>
    public class MetaPropertiesConverter : ExpandableObjectConverter
    {
        /// <summary>
        /// 重写进行类型转换,返回转换后的数值
        /// <summary>
        /// <param name="context"></param>
        /// <param name="destinationType"></param>
        /// <returns></returns>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            // True for this converter's own type; every other target, string included, is decided
            // by ExpandableObjectConverter.
            if (destinationType == typeof(MetaPropertiesConverter))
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
            // Every MetaPropertiesCollectionPGModel shows the same caption regardless of its
            // contents. Other values fall through to the base conversion.
            if (destinationType == typeof(string) && value is MetaPropertiesCollectionPGModel)
            {
                return "设置对象属性";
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
            // String is not accepted as a source, so the caption cannot be edited as text into a
            // collection.
            if (sourceType == typeof(string))
            {
                return false;
            }
            return base.CanConvertFrom(context, sourceType);
        }
    }
}
