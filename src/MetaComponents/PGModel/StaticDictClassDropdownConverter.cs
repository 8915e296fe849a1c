/*
 * Fills the dropdown list and lookup hash it inherits with all static dictionary classes from
 * S_STATIC_DICTCLASS, ordered by name, pairing each class ID with its name.
 */
using System.Data;

namespace BRIRARIA.InitComponents.MetaComponents.PGModel
{
    /// <summary>
    /// 获取静态字典类下拉列表
    /// <summary>
    public class StaticDictClassDropdownConverter:DropdownListConverter
    {
        /// <summary>
        /// 获取下拉列表项
        /// </summary>
        public override void GetConvertHash()
        {
            GetStaticDictClassChooseItems();
        }
        /// <summary>
        /// 获取静态字典类下拉选项
        /// </summary>
        private void GetStaticDictClassChooseItems()
        {
            DataTable dt = ToolUtilities.DBManager.Query("SELECT ID,NAME FROM S_STATIC_DICTCLASS ORDER BY NAME", "S_Static_DictClass,S_Static_DictValue");
            if (dt != null && dt.Rows.Count > 0)
            {
                foreach(DataRow dr in dt.Rows)
                {
                    DropdownObject ddObj = new DropdownObject();
                    ddObj.Name = dr["NAME"].ToString();
                    ddObj.Tag = long.Parse(dr["ID"].ToString());
                    // The ID is parsed to long and keys the name in _hash, with the same object
                    // appended to _list. A null or empty result leaves both unchanged.
                    _hash.Add(ddObj.Tag, ddObj.Name);
                    _list.Add(ddObj);
                }
            }
        }
    }
}
