/*
 * Fills the dropdown list and lookup hash it inherits with the values of the static dictionary
 * class named "是/否". If that lookup returns no rows, it falls back to a fixed two-item list.
 */
using System.Data;

namespace BRIRARIA.InitComponents.MetaComponents.PGModel
{
	/// <summary>
	/// 获取是或者否字典类型的转换类
	/// <summary>
	public class YesNoDropdownConverter:DropdownListConverter
	{
		/// <summary>
		/// 获取下拉列表项
		/// </summary>
		public override void GetConvertHash()
		{
			GetYesNoChooseItems();
		}
		/// <summary>
		/// 获取是或者否字典类型下拉选项
		/// </summary>
		private void GetYesNoChooseItems()
		{
            // The subquery picks the class by name; if no class or no value rows match, the else
            // branch below runs.
            DataTable dt = ToolUtilities.DBManager.Query("SELECT ID,NAME FROM S_STATIC_DICTVALUE WHERE STATICDICTCLASSID=(SELECT ID FROM S_STATIC_DICTCLASS WHERE NAME='是/否')", "S_Static_DictClass,S_Static_DictValue");
			if (dt != null && dt.Rows.Count > 0)
			{
				foreach(DataRow dr in dt.Rows)
				{
					DropdownObject ddObj = new DropdownObject();
					ddObj.Name = dr["NAME"].ToString();
					ddObj.Tag = long.Parse(dr["ID"].ToString());
					_hash.Add(ddObj.Tag, ddObj.Name);
					_list.Add(ddObj);
				}
			}
            else
            {
                // The fallback adds the two options through AddItem with fixed IDs, so the
                // dropdown is never left empty.
                AddItem(100010000000000003, "是");
                AddItem(100010000000000004, "否");
            }
		}

	}
}
