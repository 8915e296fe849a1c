// 替身（stand-in）：BRIRARIA 框架的 BRIRARIA.Framework.DBConnectionManager.SQLObject。
// 只含本项目调用的成员：把表、显示字段、条件和赋值收集起来，由 DBManager 在 MariaDB 上
// 以参数方式执行（列名加反引号，MAXVALUE 在那里是保留字）。
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using MySqlConnector;

namespace BRIRARIA.Framework.DBConnectionManager.SQLObject
{
    /// <summary>
    /// 字段名、数据类型和值
    /// </summary>
    public class NameValue
    {
        public string Name { get; set; }

        public DbType DataType { get; set; }

        public object Value { get; set; }
    }

    /// <summary>
    /// SQL 命令的公共部分
    /// </summary>
    public abstract class SQLCommandBase
    {
        protected string table;
        protected readonly List<NameValue> setValues = new List<NameValue>();
        protected readonly List<NameValue> wheres = new List<NameValue>();

        protected SQLCommandBase(SqlCommand command)
        {
        }

        public void AddTable(string tableName)
        {
            this.table = tableName;
        }

        public void AddWhere(NameValue nameValue)
        {
            wheres.Add(nameValue);
        }

        public void AddSetValue(NameValue nameValue)
        {
            setValues.Add(nameValue);
        }

        /// <summary>
        /// 生成 MariaDB 命令（参数化）
        /// </summary>
        public abstract MySqlCommand BuildCommand();

        protected string Parameter(MySqlCommand command, NameValue nameValue)
        {
            string name = "@p" + command.Parameters.Count;
            command.Parameters.AddWithValue(name, nameValue.Value ?? System.DBNull.Value);
            return name;
        }

        protected string WhereClause(MySqlCommand command)
        {
            StringBuilder sql = new StringBuilder();
            for (int i = 0; i < wheres.Count; i++)
            {
                sql.Append(i == 0 ? " WHERE " : " AND ");
                sql.Append("`" + wheres[i].Name + "`=" + Parameter(command, wheres[i]));
            }
            return sql.ToString();
        }
    }

    public class SQLCommandSelect : SQLCommandBase
    {
        private readonly List<string> showFields = new List<string>();

        public SQLCommandSelect(SqlCommand command) : base(command)
        {
        }

        public void AddShowField(string fieldName)
        {
            showFields.Add(fieldName);
        }

        public override MySqlCommand BuildCommand()
        {
            MySqlCommand command = new MySqlCommand();
            string fields = showFields.Count == 0 ? "*" : "`" + string.Join("`,`", showFields) + "`";
            command.CommandText = "SELECT " + fields + " FROM " + table + WhereClause(command);
            return command;
        }
    }

    public class SQLCommandInsert : SQLCommandBase
    {
        public SQLCommandInsert(SqlCommand command) : base(command)
        {
        }

        /// <summary>
        /// 插入的 ID 值（没有 ID 字段时为 null）
        /// </summary>
        internal object IDValue
        {
            get
            {
                NameValue id = setValues.Find(v => v.Name.ToUpper() == "ID");
                return id == null ? null : id.Value;
            }
        }

        public override MySqlCommand BuildCommand()
        {
            MySqlCommand command = new MySqlCommand();
            List<string> names = new List<string>();
            List<string> values = new List<string>();
            foreach (NameValue nameValue in setValues)
            {
                names.Add("`" + nameValue.Name + "`");
                values.Add(Parameter(command, nameValue));
            }
            command.CommandText = "INSERT INTO " + table + " (" + string.Join(",", names) + ") VALUES (" + string.Join(",", values) + ")";
            return command;
        }
    }

    public class SQLCommandUpdate : SQLCommandBase
    {
        public SQLCommandUpdate(SqlCommand command) : base(command)
        {
        }

        public override MySqlCommand BuildCommand()
        {
            MySqlCommand command = new MySqlCommand();
            List<string> sets = new List<string>();
            foreach (NameValue nameValue in setValues)
            {
                sets.Add("`" + nameValue.Name + "`=" + Parameter(command, nameValue));
            }
            command.CommandText = "UPDATE " + table + " SET " + string.Join(",", sets) + WhereClause(command);
            return command;
        }
    }

    public class SQLCommandDelete : SQLCommandBase
    {
        public SQLCommandDelete(SqlCommand command) : base(command)
        {
        }

        public override MySqlCommand BuildCommand()
        {
            MySqlCommand command = new MySqlCommand();
            command.CommandText = "DELETE FROM " + table + WhereClause(command);
            return command;
        }
    }
}
