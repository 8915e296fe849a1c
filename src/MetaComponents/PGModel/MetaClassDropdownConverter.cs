/*
 * Fills the dropdown list and lookup hash it inherits with meta classes read from S_CF_CLASS. Only
 * rows with a non-null IDSPACEID are kept, and they are ordered by name.
 */
using System.Data;

namespace BRIRARIA.InitComponents.MetaComponents.PGModel
{
    /// <summary>
    /// 获取元类型下拉选项，返回下拉选项数组
    /// <summary>
    public class MetaClassDropdownConverter:DropdownListConverter
    {
        /// <summary>
        /// 获取下拉列表项
        /// </summary>
        public override void GetConvertHash()
        {
            GetMetaClassChooseItems();
        }
        /// <summary>
        /// 获取元类型下拉选项
        /// </summary>
        private void GetMetaClassChooseItems()
        {
            DataTable dt = ToolUtilities.DBManager.Query("SELECT ID,NAME FROM S_CF_CLASS WHERE IDSPACEID IS NOT NULL ORDER BY NAME", "S_CF_Class");
            if (dt != null && dt.Rows.Count > 0)
            {
                foreach(DataRow dr in dt.Rows)
                {
                    DropdownObject ddObj = new DropdownObject();
                    ddObj.Name = dr["NAME"].ToString();
                    ddObj.Tag = long.Parse(dr["ID"].ToString());
                    // The ID, parsed to long, keys the name in _hash, and the same object is
                    // appended to _list. A null or empty result leaves both unchanged.
                    _hash.Add(ddObj.Tag, ddObj.Name);
                    _list.Add(ddObj);
                }
            }
        }
    }
}
