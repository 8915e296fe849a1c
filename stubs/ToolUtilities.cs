// 替身（stand-in）：BRIRARIA 框架的 BRIRARIA.ToolUtilities（DBManager、对象模型与小工具）。
// 只含本项目调用的成员，由调用处推出写成。DBManager 通过 MySqlConnector 在 MariaDB 上执行每条语句；
// 连接串取自环境变量 BRIRARIA_DB（缺省为本机 127.0.0.1 上的 briraria 库）。
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using BRIRARIA.Framework.DBConnectionManager.SQLObject;
using MySqlConnector;

namespace BRIRARIA.ToolUtilities
{
    /// <summary>
    /// 对象类别
    /// </summary>
    public enum DictClassType
    {
        BusinessClass,
        SiStructureEntity,
        StructureEntity,
        Class,
        Field
    }

    /// <summary>
    /// 一个新的 ID 空间
    /// </summary>
    public class NewIDSpace
    {
        public long MinValue { get; set; }

        public long MaxValue { get; set; }

        public long CurValue { get; set; }
    }

    /// <summary>
    /// 数据库访问
    /// </summary>
    public static class DBManager
    {
        /// <summary>
        /// 连接串：环境变量 BRIRARIA_DB，缺省连本机
        /// </summary>
        private static string ConnectionString
        {
            get
            {
                string setting = Environment.GetEnvironmentVariable("BRIRARIA_DB");
                return string.IsNullOrEmpty(setting)
                    ? "Server=127.0.0.1;Port=3306;Database=briraria;User ID=briraria;Password=briraria;CharSet=utf8mb4"
                    : setting;
            }
        }

        private static DataTable Fill(MySqlCommand command)
        {
            try
            {
                using (MySqlConnection connection = new MySqlConnection(ConnectionString))
                {
                    connection.Open();
                    command.Connection = connection;
                    DataTable table = new DataTable();
                    using (MySqlDataAdapter adapter = new MySqlDataAdapter(command))
                    {
                        adapter.Fill(table);
                    }
                    return table;
                }
            }
            catch (MySqlException)
            {
                return null;
            }
        }

        private static int NonQuery(MySqlCommand command)
        {
            using (MySqlConnection connection = new MySqlConnection(ConnectionString))
            {
                connection.Open();
                command.Connection = connection;
                return command.ExecuteNonQuery();
            }
        }

        public static DataTable Query(string sql, string tableNames)
        {
            return Fill(new MySqlCommand(sql));
        }

        public static DataTable Query(SQLCommandSelect command)
        {
            return Fill(command.BuildCommand());
        }

        /// <summary>
        /// 执行插入、更新或删除：插入时给出插入行的 ID，更新和删除时给出影响的行数
        /// </summary>
        public static bool Execute(SQLCommandBase command, out long id)
        {
            id = 0;
            try
            {
                MySqlCommand sqlCommand = command.BuildCommand();
                int affected = NonQuery(sqlCommand);
                SQLCommandInsert insert = command as SQLCommandInsert;
                if (insert == null)
                {
                    id = affected;
                }
                else
                {
                    id = insert.IDValue != null ? ValueObject.ToLong(insert.IDValue) : sqlCommand.LastInsertedId;
                }
                return true;
            }
            catch (MySqlException)
            {
                return false;
            }
        }

        public static List<long> GetIDSBySql(string sql)
        {
            DataTable table = Query(sql, null);
            if (table == null)
            {
                return null;
            }
            List<long> ids = new List<long>();
            foreach (DataRow row in table.Rows)
            {
                ids.Add(ValueObject.ToLong(row[0]));
            }
            return ids;
        }

        public static List<long> GetIDSFromTable(string table, string where)
        {
            return GetIDSBySql("SELECT ID FROM " + table + " WHERE " + where);
        }

        public static long GetClassIDByName(string name, string table)
        {
            List<long> ids = GetIDSBySql("SELECT ID FROM " + table + " WHERE NAME='" + (name ?? "").Replace("'", "''") + "'");
            return ids != null && ids.Count > 0 ? ids[0] : 0;
        }

        public static long GetIdSpaceID(string name)
        {
            return GetClassIDByName(name, "S_CF_IDSpace");
        }

        public static string GetClassNameByID(long id, string table)
        {
            DataTable result = Query("SELECT NAME FROM " + table + " WHERE ID=" + id, table);
            return result != null && result.Rows.Count > 0 ? result.Rows[0][0] as string : null;
        }

        /// <summary>
        /// 元类类型字典中编码为该类别名称的值的 ID
        /// </summary>
        public static long GetClassTypeFromDictionary(DictClassType type)
        {
            List<long> ids = GetIDSBySql("SELECT ID FROM S_Static_DictValue WHERE CODE='" + type
                + "' AND STATICDICTCLASSID=(SELECT ID FROM S_Static_DictClass WHERE NAME='元类类型')");
            return ids != null && ids.Count > 0 ? ids[0] : 0;
        }

        /// <summary>
        /// 下一个未用的六位前缀所成的 ID 空间
        /// </summary>
        public static NewIDSpace ReturnNewIDSpace()
        {
            List<long> max = GetIDSBySql("SELECT MAX(`MINVALUE`) FROM S_CF_IDSpace");
            if (max == null)
            {
                return null;
            }
            long prefix = max[0] / 1000000000000L + 1;
            NewIDSpace space = new NewIDSpace();
            space.MinValue = prefix * 1000000000000L + 1;
            space.MaxValue = prefix * 1000000000000L + 999999999999L;
            space.CurValue = space.MinValue;
            return space;
        }
    }

    /// <summary>
    /// 值转换
    /// </summary>
    public static class ValueObject
    {
        public static long ToLong(object value)
        {
            if (value == null || value == DBNull.Value || value.ToString().Length == 0)
            {
                return 0;
            }
            return Convert.ToInt64(value);
        }

        public static long ToLong(this string value)
        {
            return ToLong((object)value);
        }
    }

    /// <summary>
    /// 图片与字节之间的转换
    /// </summary>
    public static class ImageUtil
    {
        public static Bitmap BytesToBitmap(byte[] bytes)
        {
            return new Bitmap(new MemoryStream(bytes));
        }

        public static byte[] BitmapToBytes(Bitmap bitmap)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                bitmap.Save(stream, ImageFormat.Png);
                return stream.ToArray();
            }
        }
    }

    /// <summary>
    /// 按属性值对集合稳定排序
    /// </summary>
    public class ObjectCollectionSort<T>
    {
        private readonly IList<T> list;
        private readonly PropertyInfo property;
        private readonly bool ascending;

        public ObjectCollectionSort(IList<T> list, string propertyName, bool ascending)
        {
            this.list = list;
            this.property = typeof(T).GetProperty(propertyName);
            this.ascending = ascending;
        }

        public IList<T> Sort()
        {
            Func<T, object> key = item => property.GetValue(item, null);
            return (ascending ? list.OrderBy(key) : list.OrderByDescending(key)).ToList();
        }
    }

    /// <summary>
    /// 对象模型：类名与数据表的对应，按 ID 取对象、新建对象
    /// </summary>
    public class Modal
    {
        private static readonly Modal defaultModal = new Modal();

        internal static readonly Dictionary<string, string> Tables = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "MetaClassObject", "S_CF_Class" },
            { "IdSpace", "S_CF_IDSpace" },
            { "ClassInheritor", "S_CF_Inheritor" },
            { "EntityRelation", "S_CF_Relation" },
            { "EntityProperty", "S_CF_Property" },
            { "EntityMethod", "S_CF_Method" },
            { "TableItemObject", "S_CF_Table" },
            { "EntityTable", "S_Class_Table" },
            { "FieldItemObject", "S_CF_Field" },
            { "DictClassObject", "S_Static_DictClass" },
            { "DictValueObject", "S_Static_DictValue" }
        };

        public static Modal DefaultModal
        {
            get { return defaultModal; }
        }

        /// <summary>
        /// 在对应的数据表中找到该 ID 的行
        /// </summary>
        public MainObject GetObject(long id)
        {
            foreach (KeyValuePair<string, string> map in Tables)
            {
                DataTable table = DBManager.Query("SELECT * FROM " + map.Value + " WHERE ID=" + id, map.Value);
                if (table != null && table.Rows.Count == 1)
                {
                    return new MainObject(map.Key, table.Rows[0]);
                }
            }
            return null;
        }

        public MainObject CreateObject(string className)
        {
            return new MainObject(className, null);
        }
    }

    /// <summary>
    /// 框架对象：按列名（不分大小写）读写
    /// </summary>
    public class MainObject
    {
        private readonly string className;
        private readonly Dictionary<string, object> values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        internal MainObject(string className, DataRow row)
        {
            this.className = className;
            if (row != null)
            {
                foreach (DataColumn column in row.Table.Columns)
                {
                    values[column.ColumnName] = row[column] == DBNull.Value ? null : row[column];
                }
            }
        }

        public object this[string name]
        {
            get
            {
                object value;
                return values.TryGetValue(name, out value) ? value : null;
            }
            set { values[name] = value; }
        }

        /// <summary>
        /// 删除该对象所在的行
        /// </summary>
        public bool Delete()
        {
            SQLCommandDelete delete = new SQLCommandDelete(new System.Data.SqlClient.SqlCommand());
            delete.AddTable(Modal.Tables[className]);
            delete.AddWhere(new NameValue { Name = "ID", DataType = DbType.Int64, Value = this["ID"] });
            long affected;
            return DBManager.Execute(delete, out affected) && affected > 0;
        }
    }

    /// <summary>
    /// 对象查询："FROM 类名 [WHERE ...]"
    /// </summary>
    public class ObjectSet
    {
        private readonly string hql;

        public ObjectSet(string hql)
        {
            this.hql = hql;
        }

        public List<MainObject> List()
        {
            List<MainObject> objects = new List<MainObject>();
            Match match = Regex.Match(hql, @"^\s*FROM\s+(\w+)(.*)$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            DataTable table = DBManager.Query("SELECT * FROM " + Modal.Tables[match.Groups[1].Value] + match.Groups[2].Value, null);
            if (table != null)
            {
                foreach (DataRow row in table.Rows)
                {
                    objects.Add(new MainObject(match.Groups[1].Value, row));
                }
            }
            return objects;
        }
    }
}
