/*
 * Turns an ID-space description into a row for S_CF_IDSpace that is tied to one class. The
 * constructor looks up an existing ID-space row by class ID and reuses its ID when exactly one
 * positive ID is found. Otherwise it takes a new ID from GetAssignedID. InsertParameters reads the
 * model and the class ID into the column list each time it is read, so the list reflects whatever
 * the model holds at that moment. The insert hooks succeed without doing anything, and the
 * ID-space members return fixed values.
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
    /// 元规则中IDSpace元素的组件,List对象
    /// 用于类相关的各组件的IDSpace属性
    /// </summary>
    public class MetaIDSpaceModelComponent : BaseMetaComponent
    {
        /// <summary>
        /// Starts as an empty model and is then replaced by the constructor's argument. If the
        /// caller passes null, InsertParameters and ClassName fail on first use.
        /// </summary>
        MetaIDSpacePGModel model = new MetaIDSpacePGModel();
        /// <summary>
        /// ID of the owning class. It is used in the lookup query and written as the ClassID
        /// column.
        /// </summary>
        long m_ClassID;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="pgModel">IDSpace结构化对象</param>
        /// <param name="classID">所属类的ID</param>
        public MetaIDSpaceModelComponent(MetaIDSpacePGModel pgModel, long classID)
        {
            model = pgModel;
            m_ClassID = classID;
            // The match uses the class ID only, not the name, so the code treats a class as having
            // one ID-space row.
            List<long> ids = DBManager.GetIDSBySql("SELECT ID FROM S_CF_IDSPACE WHERE CLASSID=" + classID);
            // Anything other than exactly one positive ID leads to a new ID. That includes null,
            // an empty list, or two rows for the same class.
            if (null != ids && 1 == ids.Count && ids[0] > 0)
            {
                ID = ids[0];
            }
            else
            {
                ID = GetAssignedID();
            }
        }

        /// <summary>
        /// 唯一标识
        /// </summary>
        long iD;
        public long ID
        {
            get { return iD; }
            set { iD = value; }
        }

        /// <summary>
        /// 检查模型是否合法
        /// </summary>
        private bool CheckModelValid()
        {
            return true;
        }

        public override string TableName
        {
            get { return "S_CF_IDSpace"; }
        }

        /// <summary>
        /// 参数列表,包含参数名称，值，和值类型
        /// </summary>
        public override List<NameValue> InsertParameters
        {
            get
            {
                // There are ten entries, in column order. The ID entry reads the property, which
                // returns the value settled in the constructor.
                List<NameValue> nameValues = new List<NameValue>();
                NameValue nameValue = new NameValue();
                nameValue.DataType = DbType.Int64;
                nameValue.Name = "ID";
                nameValue.Value = ID;
                nameValues.Add(nameValue);

                NameValue nameValue1 = new NameValue();
                nameValue1.DataType = DbType.String;
                nameValue1.Name = "Name";
                nameValue1.Value = model.Name;
                nameValues.Add(nameValue1);

                NameValue nameValue2 = new NameValue();
                nameValue2.DataType = DbType.String;
                nameValue2.Name = "Code";
                nameValue2.Value = model.Code;
                nameValues.Add(nameValue2);

                NameValue nameValue3 = new NameValue();
                nameValue3.DataType = DbType.Int64;
                nameValue3.Name = "MaxValue";
                // The range values come straight from the model. Nothing here checks that MinValue
                // is not above MaxValue or that CurrentValue lies between them.
                nameValue3.Value = model.MaxValue;
                nameValues.Add(nameValue3);

                NameValue nameValue4 = new NameValue();
                nameValue4.DataType = DbType.Int64;
                nameValue4.Name = "MinValue";
                nameValue4.Value = model.MinValue;
                nameValues.Add(nameValue4);

                NameValue nameValue5 = new NameValue();
                nameValue5.DataType = DbType.Int64;
                nameValue5.Name = "CurrentValue";
                nameValue5.Value = model.CurrentValue;
                nameValues.Add(nameValue5);

                NameValue nameValue6 = new NameValue();
                nameValue6.DataType = DbType.String;
                nameValue6.Name = "Step";
                nameValue6.Value = model.Step;
                nameValues.Add(nameValue6);

                NameValue nameValue7 = new NameValue();
                nameValue7.DataType = DbType.String;
                nameValue7.Name = "ClassID";
                // The class ID comes from the constructor's argument, not from the model.
                nameValue7.Value = m_ClassID;
                nameValues.Add(nameValue7);

                NameValue nameValue8 = new NameValue();
                nameValue8.DataType = DbType.String;
                nameValue8.Name = "ValidCount";
                nameValue8.Value = model.ValidCount;
                nameValues.Add(nameValue8);

                NameValue nameValue9 = new NameValue();
                nameValue9.DataType = DbType.String;
                nameValue9.Name = "Note";
                nameValue9.Value = model.Note;
                nameValues.Add(nameValue9);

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
            // There is no work to do after insert either, so this also reports success.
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
                // The ID space's own name serves as the class name.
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
                return 100001000000000001;
            }
        }

        /// <summary>
        /// IDSpace属性名称
        /// </summary>
        public override string IDSpaceName
        {
            get 
            {
                return "ID空间";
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
