/*
 * Edits string properties in a property grid through a drop-down rich-text box, so the value can
 * span several lines.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace BRIRARIA.InitComponents.MetaComponents.PGModel
{
	/// <summary>
	/// 多行文本编辑器
	/// </summary>
	public class MultiLineTextEditor : UITypeEditor
	{
		/// <summary>
		/// 重写父类中方法，获取编辑器风格
		/// </summary>
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			// DropDown asks the grid for an arrow button that opens the editor below the cell.
			return UITypeEditorEditStyle.DropDown;
		}
		/// <summary>
		/// 重写父类方法，建立多行编辑器
		/// </summary>
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			try
			{
				IWindowsFormsEditorService iwfes = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
				if (iwfes != null)
				{
					// Only string values are edited; anything else, or a missing editor service,
					// returns the original value unchanged.
					if (value is string)
					{
						RichTextBox rtbox = new RichTextBox();
						rtbox.Text = value as string;
						iwfes.DropDownControl(rtbox);
						// DropDownControl blocks until the drop-down closes, so the text read here
						// is what the user left in the box.
						return rtbox.Text;
					}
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
