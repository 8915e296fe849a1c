/*
 * Wraps the field descriptions of one table and turns each into a MetaFieldModelComponent. All the
 * work happens in the constructor: it walks m_Fields.Fields in order and creates one child per
 * field, each with the same table ID and a null ID-space model. Each child settles its ID by a
 * database lookup at that moment. Callers reach the per-field rows through Fields.
 */
using System;
using System.Collections.Generic;
using BRIRARIA.Framework.DBConnectionManager.SQLObject;
using BRIRARIA.ToolUtilities;
using BRIRARIA.InitComponents.MetaComponents.PGModel;

namespace BRIRARIA.InitComponents.MetaComponents
{
    /// <summary>
    /// 元规则中字段列表的组件，List对象
    /// 用于表添加以及修改时，添加多个字段构造函数
    /// </summary>
    public class MetaFieldsModelComponent : BaseMetaComponent
    {
        /// <summary>
        /// Source collection, read only by the constructor.
        /// </summary>
        MetaFieldsCollectionPGModel m_Fields;
        long m_tableID;
        /// <summary>
        /// Child components, in the same order as the source fields. The whole list is replaced if
        /// the Fields setter is used.
        /// </summary>
        IList<MetaFieldModelComponent> m_Fields_Component;
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="pgFields">MetaFieldsCollectionPGModel对象</param>
        /// <param name="tableID">表编号</param>
        public MetaFieldsModelComponent(MetaFieldsCollectionPGModel pgFields, long tableID)
        {
            m_Fields = pgFields;
            m_tableID = tableID;

            // The list starts empty, so an empty field collection gives an empty list rather than
            // null.
            m_Fields_Component = new List<MetaFieldModelComponent>();
            // If pgFields or its Fields list is null, this loop throws before any child is built.
            foreach (MetaFieldPGModel item in m_Fields.Fields)
            {
                // Each child runs its own lookup by table ID and name, so N fields mean N lookup
                // queries. Two fields with the same name that are not yet stored both find
                // nothing, so each takes a new ID.
                m_Fields_Component.Add(new MetaFieldModelComponent(item, m_tableID, null));
            }
        }
        /// <summary>
        /// 字段组件列表
        /// </summary>
        public IList<MetaFieldModelComponent> Fields
        {
            // Returns the live list, so changes a caller makes are seen by anyone else holding
            // this component.
            get { return m_Fields_Component; }
            set { m_Fields_Component = value; }
        }

        public override string TableName
        {
            get { throw new NotImplementedException(); }
        }

        /// <summary>
        /// 参数列表,包含参数名称，值，和值类型
        /// </summary>
        public override List<NameValue> InsertParameters
        {
            get { throw new NotImplementedException(); }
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
        /// 类名称
        /// </summary>
        public override string ClassName
        {
            get { throw new NotImplementedException(); }
        }

        /// <summary>
        /// 起始ID
        /// </summary>
        public override long FirstID
        {
            get { throw new NotImplementedException(); }
        }

        /// <summary>
        /// 判断是否自带ID空间
        /// </summary>
        public override bool HaveIDSpace
        {
            get { throw new NotImplementedException(); }
        }

        /// <summary>
        /// IDSpace属性名称
        /// </summary>
        public override string IDSpaceName
        {
            get { throw new NotImplementedException(); }
        }

        /// <summary>
        /// 预插入前执行方法
        /// </summary>
        /// <returns>返回方法是否执行成功</returns>
        public override bool BeforeInsert()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// 预插入后执行方法
        /// </summary>
        /// <returns>返回方法是否执行成功</returns>
        public override bool AfterInsert()
        {
            throw new NotImplementedException();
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
        /// 类型枚举
        /// </summary>
        public override DictClassType ClassType
        {
            // Reports the same kind as a single field component.
            get { return DictClassType.Field; }
        }
    }
}
