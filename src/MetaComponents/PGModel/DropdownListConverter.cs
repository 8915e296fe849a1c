/*
 * Base for property-grid converters that show a list of names while the property stores numeric
 * ids. The constructor creates an insertion-ordered hash and an item list, then calls the
 * subclass's GetConvertHash. That method fills both from a database query or, when the query
 * yields null or no rows, from built-in items. GetStandardValues offers the names in list order,
 * ConvertFrom maps a chosen name to its id text, and ConvertTo maps a stored id back to its name.
 * The three subclasses differ only in their query and fallback items.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Data;
using BRIRARIA.ToolUtilities;

namespace BRIRARIA.InitComponents.MetaComponents.PGModel
{
    /// <summary>
    /// 实体表转换类
    /// </summary>
    public abstract class DropdownListConverter : TypeConverter
    {
        //转换界面显示值到实际值
        public PropertyGridModel.Converter.SortHashTable _hash = null;
        //转换对象列表
        public System.Collections.ArrayList _list = null;

        /// <summary>
        /// 供继承类构建实体表转换对象的Hash表
        /// </summary>
        public abstract void GetConvertHash();
        /// <summary>
        /// 加入一个下拉选项（列表与Hash表）
        /// </summary>
        protected void AddItem(long tag, string name)
        {
            // Keeps _list and _hash in step. The hash add comes after the list add, so a tag
            // already in the hash throws while the item is already listed.
            DropdownObject item = new DropdownObject();
            item.Name = name;
            item.Tag = tag;
            _list.Add(item);
            _hash.Add(tag, name);
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        public DropdownListConverter()
        {
            // Both collections must exist before GetConvertHash runs, because every subclass
            // implementation adds to them; this call also means each converter instance queries
            // the database once, at construction.
            _hash = new PropertyGridModel.Converter.SortHashTable();
            _list = new System.Collections.ArrayList();
            GetConvertHash();
            
        }
        #region 必须继承的方法
        public override bool CanConvertFrom(ITypeDescriptorContext context,
           Type sourceType)
        {
            // Accepting strings lets the grid pass typed or picked text to ConvertFrom.
            if (sourceType == typeof(string))
            {
                return true;
            }
            return base.CanConvertFrom(context, sourceType);
        }
        /// <summary>
        /// 获取实体表中所有值的字符数据
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            // Names come out in the order they were added, which for query results follows the row
            // order.
            string[] displayValues = new string[_list.Count];
            int i = 0;
            foreach (DropdownObject item in _list)
            {
                displayValues[i++] = item.Name;
            }
            return new StandardValuesCollection(displayValues);
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }
        /// <summary>
        /// 根据属性名称将字符串类型转换为实定义的类表中的类型值object类型
        /// </summary>
        /// <param name="context"></param>
        /// <param name="culture"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // The name match is exact and case-sensitive. A match returns the id as text, e.g.
            // "抽象类" in the fallback list gives "100010000000000001". Empty, non-string or unknown
            // input gives the int 0.
            if (value is string && value != null && value.ToString() != "")
            {
                foreach (DropdownObject item in _list)
                {
                    if (item.Name.Equals(value.ToString()))
                    {
                        return item.Tag.ToString();
                    }
                }
            }
            return 0;
        }
        /// <summary>
        /// 将配置的值转换为用户显示的内容
        /// </summary>
        /// <param name="context"></param>
        /// <param name="culture"></param>
        /// <param name="value"></param>
        /// <param name="destinationType"></param>
        /// <returns></returns>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // The stored value is compared with each tag as text, so both the long
            // 100010000000000002 and its string map to "实体类" in the fallback list. Anything
            // unmatched goes to the base conversion.
            if (destinationType == typeof(string) && value != null && value.ToString() != "")
            {
                foreach (DropdownObject item in _list)
                {
                    if (item.Tag.ToString().Equals(value.ToString()))
                    {
                            return item.Name;
                    }
                }
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
        /// <summary>
        /// 允许编辑
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
                // False keeps the drop-down editable as free text, though ConvertFrom turns any
                // unlisted text into 0.
                return false;

        }
        #endregion
    }
    /// <summary>
    /// 基类类型下拉列表转换
    /// </summary>
    public class BaseClassTypeDropdownConverter : DropdownListConverter
    {
        public override void GetConvertHash()
        {
            GetBaseClassType();
        }

        /// <summary>
        /// 获取数据元类型
        /// </summary>
        private void GetBaseClassType()
        {
            // Classes without an id space, sorted by name; when the query gives null or no rows,
            // the three built-in base classes below are used instead.
            DataTable dt = DBManager.Query("SELECT ID,NAME FROM S_CF_CLASS WHERE IDSPACEID IS NULL ORDER BY NAME", "S_CF_CLASS");
            if (dt != null && dt.Rows.Count > 0)
            {
                foreach (DataRow row in dt.Rows)
                {
                    DropdownObject item = new DropdownObject();
                    item.Name = row["NAME"].ToString();
                    // An ID that is not a whole number makes long.Parse throw, which stops the
                    // converter's constructor.
                    item.Tag = long.Parse(row["ID"].ToString());
                    _list.Add(item);
                    _hash.Add(item.Tag, item.Name);
                }
            }
            else
            {
                AddItem(100002000000000001, "元数据基类对象");
                AddItem(100002000000000002, "系统对象基类");
                AddItem(100002000000000003, "业务对象基类");
            }
        }
    }

    /// <summary>
    /// 类类型强制下拉列表转换
    /// </summary>
    public class ClassTypeDropdownConverter : DropdownListConverter
    {
        public override void GetConvertHash()
        {
            GetClassType();
        }
        /// <summary>
        /// 获取类类型
        /// </summary>
        private void GetClassType()
        {
            // Same dictionary query as DropdownStringConverter, but here the ids stay hidden
            // behind the names.
            DataTable dt = DBManager.Query("SELECT ID,NAME FROM S_STATIC_DICTVALUE WHERE STATICDICTCLASSID=(SELECT ID FROM S_STATIC_DICTCLASS WHERE NAME='元类类型')", "S_Static_DictClass,S_Static_DictValue");
            if (dt != null && dt.Rows.Count > 0)
            {
                foreach (DataRow row in dt.Rows)
                {
                    DropdownObject item = new DropdownObject();
                    item.Name = row["NAME"].ToString();
                    item.Tag = long.Parse(row["ID"].ToString());
                    _list.Add(item);
                    _hash.Add(item.Tag, item.Name);
                }
            }
            else
            {
                // Used only when the query gives null or no rows.
                AddItem(100010000000000001, "抽象类");
                AddItem(100010000000000002, "实体类");
            }
        }
    }

    /// <summary>
    /// 数据类型下拉列表转换
    /// </summary>
    public class DataTypeDropdownConverter : DropdownListConverter
    {
        public override void GetConvertHash()
        {
            GetDataTypeChooseItems();
        }

        /// <summary>
        /// 获取数据类型
        /// </summary>
        private void GetDataTypeChooseItems()
        {
            DataTable dt = DBManager.Query("SELECT ID,NAME FROM S_STATIC_DICTVALUE WHERE STATICDICTCLASSID=(SELECT ID FROM S_STATIC_DICTCLASS WHERE NAME='数据类型')", "S_Static_DictClass,S_Static_DictValue");
            if (dt != null && dt.Rows.Count > 0)
            {
                foreach (DataRow row in dt.Rows)
                {
                    DropdownObject item = new DropdownObject();
                    item.Name = row["NAME"].ToString();
                    item.Tag = long.Parse(row["ID"].ToString());
                    // Rows from the database go into _list only; the base class lookups shown read
                    // _list alone, so they still resolve these items.
                    _list.Add(item);
                }
            }
            else
            {

                // Built-in data types used when the dictionary query gives null or no rows.
                AddItem(100010000000000005, "NUMBER(18)");
                AddItem(100010000000000006, "VARCHAR2");
                AddItem(100010000000000007, "NUMBER(10,6)");
                AddItem(100010000000000008, "DATE");
                AddItem(100010000000000009, "BLOB");
                AddItem(100010000000000010, "LONG");
            }
        }
    }
}
