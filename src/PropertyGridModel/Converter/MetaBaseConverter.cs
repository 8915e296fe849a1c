/*
 * Shows a MetaBasePGModel in a property grid as a comma-separated summary of its main settings.
 * Segments for optional reference members are skipped when null, while the class type, action and
 * kind are always shown. The object stays expandable, and text typed into its cell is refused.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using BRIRARIA.InitComponents.MetaComponents.PGModel;
namespace BRIRARIA.InitComponents.PropertyGridModel.Converter
{
	/// <summary>
	/// MetaClass的转换类
	/// </summary>
	public class MetaBaseConverter : ExpandableObjectConverter
	{
		/// <summary>
		/// 重写进行类型转换,返回转换后的数值
		/// </summary>
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			// True for this converter's own type; every other target, string included, is decided
			// by ExpandableObjectConverter.
			if (destinationType == typeof(MetaBaseConverter))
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
			// Only a MetaBasePGModel going to string gets the summary; other values or targets use
			// the base conversion.
			if (destinationType == typeof(string) && value is MetaComponents.PGModel.MetaBasePGModel )
			{
				MetaComponents.PGModel.MetaBasePGModel mbmodel = (MetaComponents.PGModel.MetaBasePGModel)value;
				System.Text.StringBuilder buf = new System.Text.StringBuilder();
				// Null checks drop a segment together with its comma. For example, Name "用户" with
				// Code null yields "名称:用户,元类类型:…" and has no code segment.
				if(mbmodel.Name != null)
				{
					buf.Append("名称:" + mbmodel.Name);
					buf.Append(",");
				}
				if(mbmodel.Code != null)
				{
					buf.Append("编码:" + mbmodel.Code.ToString());
					buf.Append(",");
				}
				// ClassType is appended without a null check, as are Action and Kind below.
				buf.Append("元类类型:" + mbmodel.ClassType.ToString());
				buf.Append(",");
				if( mbmodel.ShortClassName != null)
				{
					buf.Append("短类名:" + mbmodel.ShortClassName.ToString());
					buf.Append(",");
				}
				if( mbmodel.FullClassName != null)
				{
					buf.Append("长类名:" + mbmodel.FullClassName.ToString());
					buf.Append(",");
				}
				if( mbmodel.CodeRuler != null)
				{
					buf.Append("编码规则:" + mbmodel.CodeRuler.ToString());
					buf.Append(",");
				}
                if (mbmodel.ValidRuler != null)
                {
                    buf.Append("校验规则:" + mbmodel.ValidRuler.ToString());
                    buf.Append(",");
                }
                buf.Append("风格动作:" + mbmodel.Action.ToString());
                buf.Append(",");
                buf.Append("风格类型:" + mbmodel.Kind.ToString());
                buf.Append(",");
                if (mbmodel.Icon != null)
                {
                    buf.Append("图标:" + mbmodel.Icon.ToString());
                    buf.Append(",");
                }
                // The note is the only segment without a trailing comma. When it is null, the
                // summary ends with the comma left by the previous segment.
                if (mbmodel.Note != null)
                {
                    buf.Append("备注:" + mbmodel.Note.ToString());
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
			// String is not accepted as a source, so the summary cannot be typed back into the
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
