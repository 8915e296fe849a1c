/*
 * Wraps the properties of one class and turns each into a MetaPropertyModelComponent when
 * constructed. The constructor walks m_Properties.Properties in order and builds one child per
 * property, each with the same class ID and a null ID-space model. Callers reach these children
 * through Properties. ClassType reports the same kind as the field components.
 */
using System;
using System.Collections.Generic;
using BRIRARIA.Framework.DBConnectionManager.SQLObject;
using BRIRARIA.ToolUtilities;
using BRIRARIA.InitComponents.MetaComponents.PGModel;

namespace BRIRARIA.InitComponents.MetaComponents
{
    /// <summary>
    /// 元规则中属性列表的组件，List对象
    /// </summary>
    public class MetaPropertiesModelComponent : BaseMetaComponent
    {
        /// <summary>
        /// Source collection, read only by the constructor.
        /// </summary>
        MetaPropertiesCollectionPGModel m_Properties;
        /// <summary>
        /// ID of the owning class, passed unchanged to every child component.
        /// </summary>
        long m_ClassID;
        IList<MetaPropertyModelComponent> m_Properties_Component;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="pgProperties">属性结构化对象</param>
        /// <param name="classID">类ID</param>
        public MetaPropertiesModelComponent(MetaPropertiesCollectionPGModel pgProperties, long classID)
        {
            m_Properties = pgProperties;
            m_ClassID = classID;

            // The list starts empty, so a class with no properties gives an empty list rather than
            // null.
            m_Properties_Component = new List<MetaPropertyModelComponent>();
            // If pgProperties or its Properties list is null, this loop throws before any child is
            // built.
            foreach (MetaPropertyPGModel item in m_Properties.Properties)
            {
                // Children are added one by one in source order, so an index into this list
                // matches the same position in the source collection.
                m_Properties_Component.Add(new MetaPropertyModelComponent(item, m_ClassID, null));
            }
        }

        /// <summary>
        /// 属性组件列表
        /// </summary>
        public IList<MetaPropertyModelComponent> Properties
        {
            // Returns the live list, so a caller's changes to it are seen by anyone else holding
            // this component.
            get { return m_Properties_Component; }
            set { m_Properties_Component = value; }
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
        /// 属性名称
        /// </summary>
        public override string ClassName
        {
            get { throw new NotImplementedException(); }
        }

        /// <summary>
        /// ID空间起始ID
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
            // Reports the same kind as the field components.
            get { return DictClassType.Field; }
        }
    }
}
