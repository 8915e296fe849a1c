/*
 * Fills the dropdown list and lookup hash it inherits with every row of S_CF_TABLE, ordered by ID,
 * pairing each table ID with its name.
 */
using System.Data;

namespace BRIRARIA.InitComponents.MetaComponents.PGModel
{
    /// <summary>
    /// 获取元表下拉类型的转换类
    /// <summary>
    public class MetaTableDropdownConverter:DropdownListConverter
    {
        /// <summary>
        /// 获取下拉列表项
        /// </summary>
        public override void GetConvertHash()
        {
            GetTableChooseItems();
        }
        /// <summary>
        /// 获取元表下拉选项
        /// </summary>
        private void GetTableChooseItems()
        {
            DataTable dt = ToolUtilities.DBManager.Query("SELECT ID,NAME FROM S_CF_TABLE  ORDER BY ID", "S_CF_TABLE");
            if (dt != null && dt.Rows.Count > 0)
            {
                foreach(DataRow dr in dt.Rows)
                {
                    DropdownObject ddObj = new DropdownObject();
                    ddObj.Name = dr["NAME"].ToString();
                    // The ID is parsed to long; a null or non-numeric ID throws here before either
                    // collection changes.
                    ddObj.Tag = long.Parse(dr["ID"].ToString());
                    // The list entry is added before the hash entry. A null or empty query result
                    // leaves both collections unchanged.
                    _list.Add(ddObj);
                    _hash.Add(ddObj.Tag, ddObj.Name);
                }
            }
        }
    }
}
