/*
 * Turns one inheritance link, a class and its parent, into a row for S_CF_Inheritor. The
 * constructor looks up an existing row by class ID alone and reuses its ID when exactly one
 * positive ID comes back. Otherwise it takes a new ID from GetAssignedID. InsertParameters writes
 * that ID, the class ID, the parent taken from the model, and a note. Both insert hooks only
 * report success.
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
    /// 元规则中的规则的组件，List对象
    /// </summary>
    [System.ComponentModel.DefaultProperty("名称")]
    public class MetaInheritorModelComponent : BaseMetaComponent
    {
        /// <summary>
        /// Link description passed in from the UI, read each time InsertParameters is built.
        /// </summary>
        private MetaInheritorPGModel model;
        private MetaIDSpacePGModel m_IDSpace;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="pgModel">界面传过来的规则对象</param>
        /// <param name="classID">所属类的ID</param>
        /// <param name="pgIDSpace">界面传过来的IDSpace的PGModel对象</param>
        public MetaInheritorModelComponent(MetaInheritorPGModel pgModel, long classID, MetaIDSpacePGModel pgIDSpace)
        {
            model = pgModel;
            m_ClassID = classID;
            m_IDSpace = pgIDSpace;
            // The lookup uses only the class ID, so each class is matched to at most one inheritor
            // row.
            List<long> ids = DBManager.GetIDSBySql("SELECT ID FROM S_CF_INHERITOR WHERE CLASSID=" + classID);
            // The stored ID is reused only for exactly one row with an ID above zero. A null
            // result, no rows, or two rows for the class all lead to a new ID.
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
        /// 规则的唯一标识
        /// </summary>
        private long id;
        public long ID
        {
            get { return id; }
            set { id = value; }
        }

        /// <summary>
        /// 规则所属类的ID
        /// </summary>
        long m_ClassID;
        /// <summary>
        /// ClassID can be changed after construction. InsertParameters then writes the new value,
        /// while ID stays the one found or assigned for the original class.
        /// </summary>
        public long ClassID
        {
            get { return m_ClassID; }
            set { m_ClassID = value; }
        }

        /// <summary>
        /// 表名
        /// </summary>
        public override string TableName
        {
            get { return "S_CF_Inheritor"; }
        }

        /// <summary>
        /// 参数列表，包含参数名称，值，值的数据类型
        /// </summary>
        public override List<NameValue> InsertParameters
        {
            get
            {
                // There are four entries, in column order, rebuilt on each read.
                List<NameValue> nameValues = new List<NameValue>();
                NameValue nameValue = new NameValue();
                nameValue.Name = "ID";
                nameValue.DataType = DbType.Int64;
                nameValue.Value = id;
                nameValues.Add(nameValue);

                NameValue nameValue2 = new NameValue();
                nameValue2.Name = "ClassID";
                nameValue2.DataType = DbType.Int64;
                nameValue2.Value = m_ClassID;
                nameValues.Add(nameValue2);

                NameValue nameValue6 = new NameValue();
                nameValue6.Name = "ParentID";
                nameValue6.DataType = DbType.Int64;
                // ParentID takes the model's FatherClass value as it stands.
                nameValue6.Value = model.FatherClass;
                nameValues.Add(nameValue6);

                NameValue nameValue7 = new NameValue();
                nameValue7.Name = "Note";
                nameValue7.DataType = DbType.String;
                nameValue7.Value = model.Note;
                nameValues.Add(nameValue7);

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
            // There is no work to do after insert, so this reports success.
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
                // This component has no name of its own, so ClassName is the empty string.
                return "";
            }
        }

        /// <summary>
        /// ID空间起始ID
        /// </summary>
        public override long FirstID
        {
            get
            {
                return 100003000000000001;
            }
        }

        /// <summary>
        /// IDSpace属性名称
        /// </summary>
        public override string IDSpaceName
        {
            get
            {
                return "类继承ID空间";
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
