/*
 * Shows a MetaStaticDictValuePGModel in a property grid as a summary of its code, name, order
 * number, kind value, three values and note. The object stays expandable, and typed text in its
 * cell is refused, so edits happen in the child rows.
 */
using System;
using System.Text;
using System.ComponentModel;
using System.Globalization;
namespace BRIRARIA.InitComponents.MetaComponents.PGModel
{
	/// <summary>
	/// StaticDictValue的转换类
	/// <summary>
	public class StaticDictValueConverter : ExpandableObjectConverter
	{
		/// <summary>
		/// 重写进行类型转换,返回转换后的数值
		/// <summary>
		/// <param name="context"></param>
		/// <param name="destinationType"></param>
		/// <returns></returns>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			// True for this converter's own type; other targets, string included, are handled by
			// ExpandableObjectConverter.
			if(destinationType == typeof(StaticDictValueConverter))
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
			// Only a MetaStaticDictValuePGModel converted to string is summarised; anything else
			// falls through to the base conversion.
			if(destinationType == typeof(string) && value is MetaStaticDictValuePGModel)
			{
                MetaStaticDictValuePGModel mdvmodel = (MetaStaticDictValuePGModel)value;
				System.Text.StringBuilder buf = new System.Text.StringBuilder();
				buf.Append("编码:"+ mdvmodel.Code);
				buf.Append(",");
				buf.Append("名称:"+ mdvmodel.Name);
				buf.Append(",");
				// No and KindValue are formatted with ToString. For example, Code "Y", Name "是"
				// and No 1 begin the text with "编码:Y,名称:是,序号:1,".
				buf.Append("序号:"+ mdvmodel.No.ToString());
				buf.Append(",");
				buf.Append("风格动作:"+ mdvmodel.KindValue.ToString());
				buf.Append(",");
				buf.Append("值1:"+ mdvmodel.Value1);
				buf.Append(",");
				buf.Append("值2:"+ mdvmodel.Value2);
				buf.Append(",");
				buf.Append("值3:"+ mdvmodel.Value3);
				buf.Append(",");
				// The note closes the summary with no trailing comma; a null note shows as an
				// empty value.
				buf.Append("备注:"+ mdvmodel.Note);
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
			// Refusing string as a source keeps the summary from being parsed back into a
			// dictionary value.
			if(sourceType == typeof(string))
			{
				return false;
			}
			return base.CanConvertFrom(context, sourceType);
		}

	}

}
