/*
 * Turns one field description into a row for the S_CF_Field table under a given table ID. The
 * constructor escapes the field name, looks for an existing row with the same table ID and name,
 * and reuses that row's ID when exactly one positive ID comes back. Otherwise it takes a new ID
 * from GetAssignedID. InsertParameters is built on each read from the model, the settled ID and
 * the table ID, so the ID must be fixed before the list is read. The insert hooks report success,
 * and HaveIDSpace, FirstID and IDSpaceName return fixed values.
 */
using System;
using System.Collections.Generic;
using System.Data;
using BRIRARIA.Framework.DBConnectionManager.SQLObject;
using BRIRARIA.ToolUtilities;
using BRIRARIA.InitComponents.MetaComponents.PGModel;

namespace BRIRARIA.InitComponents.MetaComponents
{
    /// <summary>
    /// 元规则中的字段的组件，List对象
    /// </summary>
    public class MetaFieldModelComponent : BaseMetaComponent
    {
        /// <summary>
        /// Field description passed in from the UI. Its values are read each time InsertParameters
        /// is built, so later changes to the model show up in the next list.
        /// </summary>
        private MetaFieldPGModel model;

        /// <summary>
        /// ID of the owning table, used in the lookup query and written as the TableID column.
        /// Changing it through TableID after construction changes later parameter lists, but not
        /// the ID already chosen.
        /// </summary>
        long m_TableID;
        MetaIDSpacePGModel m_IDSpace;
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="pgModel">界面传过来的字段的对象</param>
        /// <param name="tableID">所属表的ID</param>
        /// <param name="pgIDSpace">界面传过来的IDSpace的PGModel对象</param>
        public MetaFieldModelComponent(MetaFieldPGModel pgModel,long tableID,MetaIDSpacePGModel pgIDSpace)
        {
            model = pgModel;
            m_TableID = tableID;
            m_IDSpace = pgIDSpace;
            // A null name is treated as empty. Each single quote is doubled so the name stays
            // inside the SQL string literal: a'b is sent as 'a''b'.
            string name = (pgModel.Name ?? string.Empty).Replace("'", "''");
            // Looks for a stored field with the same table and name, so running this again for a
            // field already in the table reuses its ID instead of taking a new one.
            List<long> ids = DBManager.GetIDSBySql("SELECT ID FROM S_CF_FIELD WHERE TABLEID=" + tableID + " AND NAME='" + name + "'");
            // The stored ID is reused only when exactly one row with an ID above zero comes back.
            // A null result, no rows, several rows, or an ID of zero or below all fall through to
            // a new ID.
            if (null != ids && 1 == ids.Count && ids[0] > 0)
            {
                ID = ids[0];
            }
            else
            {
                // Falls back to the base class's GetAssignedID for a fresh ID.
                ID = GetAssignedID();
            }
            
        }

        /// <summary>
        /// 虚体化字段的唯一标识
        /// </summary>
        long iD;
        public long ID
        {
            get { return iD; }
            set { iD = value; }
        }

        string table;
        public string Table
        {
            // Looks up the name in the database by m_TableID on every read. Each read therefore
            // costs a query and tracks the current TableID.
            get { return DBManager.GetClassNameByID(m_TableID,"S_CF_Table"); }
            set { table = value; }
        }

        public long TableID
        {
            get { return m_TableID; }
            set { m_TableID = value; }
        }

        public override string TableName
        {
            get { return "S_CF_Field"; }
        }

        public override List<NameValue> InsertParameters
        {
            get {

                // One NameValue per column, in a fixed order. Names such as ID and TableID match
                // the columns used in the constructor's lookup, and DataType sets how each value
                // is bound.
                List<NameValue> nameValues = new List<NameValue>();
                NameValue nameValue = new NameValue();
                nameValue.Name = "ID";
                nameValue.DataType = DbType.Int64;
                nameValue.Value = iD;
                nameValues.Add(nameValue);

                NameValue nameValue1 = new NameValue();
                // Code and Name both take model.Name, so for a field the two columns hold the same
                // text.
                nameValue1.Name = "Code";
                nameValue1.DataType = DbType.String;
                nameValue1.Value = model.Name;
                nameValues.Add(nameValue1);

                NameValue nameValue2 = new NameValue();
                nameValue2.Name = "Name";
                nameValue2.DataType = DbType.String;
                nameValue2.Value = model.Name;
                nameValues.Add(nameValue2);

                NameValue nameValue3 = new NameValue();
                nameValue3.Name = "AliasName";
                nameValue3.DataType = DbType.String;
                nameValue3.Value = model.AliasName;
                nameValues.Add(nameValue3);

                NameValue nameValue4 = new NameValue();
                nameValue4.Name = "DataType";
                nameValue4.DataType = DbType.Int64;
                nameValue4.Value = model.DataType;
                nameValues.Add(nameValue4);

                NameValue nameValue5 = new NameValue();
                nameValue5.Name = "IsNull";
                nameValue5.DataType = DbType.Int64;
                nameValue5.Value = model.IsNull;
                nameValues.Add(nameValue5);

                NameValue nameValue6 = new NameValue();
                nameValue6.Name = "DefaultValue";
                nameValue6.DataType = DbType.String;
                nameValue6.Value = model.DefaultValue;
                nameValues.Add(nameValue6);

                NameValue nameValue7 = new NameValue();
                nameValue7.Name = "Length";
                nameValue7.DataType = DbType.Int64;
                nameValue7.Value = model.Length;
                nameValues.Add(nameValue7);

                NameValue nameValue8 = new NameValue();
                nameValue8.Name = "Scale";
                nameValue8.DataType = DbType.Int64;
                // The Scale column is filled from the model's Decision value.
                nameValue8.Value = model.Decision;
                nameValues.Add(nameValue8);

                NameValue nameValue9 = new NameValue();
                nameValue9.Name = "TableID";
                nameValue9.DataType = DbType.Int64;
                // TableID is taken from this component's m_TableID, not from the model.
                nameValue9.Value = m_TableID;
                nameValues.Add(nameValue9);

                NameValue nameValue10 = new NameValue();
                nameValue10.Name = "Note";
                nameValue10.DataType = DbType.String;
                nameValue10.Value = model.Note;
                nameValues.Add(nameValue10);

                return nameValues;
            }
        }

        public override List<NameValue> UpdateParameters
        {
            get { throw new NotImplementedException(); }
        }

        public override List<NameValue> WhereParameters
        {
            get { throw new NotImplementedException(); }
        }

        /// <summary>
        /// 判断是否自带ID空间
        /// </summary>
        public override bool HaveIDSpace
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// 预插入前执行方法
        /// </summary>
        /// <returns>返回方法是否执行成功</returns>
        public override bool BeforeInsert()
        {
            // There is no work to do before insert, so this reports success.
            return true;
        }

        /// <summary>
        /// 预插入后执行方法
        /// </summary>
        /// <returns>返回方法是否执行成功</returns>
        public override bool AfterInsert()
        {
            return true;
        }

        /// <summary>
        /// 预删除前执行方法
        /// </summary>
        /// <returns>返回方法是否执行成功</returns>
        public override bool BeforeDelete()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// 预删除后执行方法
        /// </summary>
        /// <returns>返回方法是否执行成功</returns>
        public override bool AfterDelete()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// 预更新前执行方法
        /// </summary>
        /// <returns>返回方法是否执行成功</returns>
        public override bool BeforeUpdate()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// 预更新后执行方法
        /// </summary>
        /// <returns>返回方法是否执行成功</returns>
        public override bool AfterUpdate()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// 属性名称
        /// </summary>
        public override string ClassName
        {
            get
            {
                // The field's own name serves as its class name.
                return model.Name;
            }
        }

        /// <summary>
        /// ID空间起始ID
        /// </summary>
        public override long FirstID
        {
            get
            {
                return 100008000000000001;
            }
        }

        /// <summary>
        /// IDSpace属性名称
        /// </summary>
        public override string IDSpaceName
        {
            get
            {
                return "字段ID空间";
            }
        }

        /// <summary>
        /// 类型枚举
        /// </summary>
        public override DictClassType ClassType
        {
            get { return DictClassType.Field; }
        }
    }
}
