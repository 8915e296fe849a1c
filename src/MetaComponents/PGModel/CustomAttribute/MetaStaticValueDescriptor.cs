/*
 * Presents the entry at one index of a MetaStaticDictValuesCollectionPGModel as a property, so a
 * property grid lists static dictionary values one row each. Only the collection and the index are
 * stored, and every getter goes back through the collection's indexer. The entry's Name supplies
 * the caption and description and its Code supplies the property name. The component argument that
 * the grid passes is never consulted.
 */
using System;
using System.Text;
using System.ComponentModel;

namespace BRIRARIA.InitComponents.MetaComponents.PGModel.CustomAttribute
{
    /// <summary>
    /// 属性的描述信息
    /// </summary>
    public class MetaStaticValueDescriptor : System.ComponentModel.PropertyDescriptor
    {
        /// <summary>
        /// Collection of static values read by every getter; it also supplies ComponentType.
        /// </summary>
        private MetaStaticDictValuesCollectionPGModel m_Values;//属性
        /// <summary>
        /// Index into m_Values, set in the constructor; the -1 default never survives construction.
        /// </summary>
        private int m_Index = -1;

        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="properties">属性的集合</param>
        /// <param name="index">序号</param>
        public MetaStaticValueDescriptor(MetaStaticDictValuesCollectionPGModel properties, int index)
            : base(index.ToString(), null)
        {
            // The base is given the index text, e.g. "5" for index 5, and no attributes; Name
            // overrides it with the entry's Code.
            m_Values = properties;
            m_Index = index;
        }


        /// <summary>
        /// 是否能重新赋值
        /// </summary>
        /// <param name="component">组件</param>
        /// <returns></returns>
        public override bool CanResetValue(object component)
        {
            return true;
        }
        /// <summary>
        /// 组件
        /// </summary>
        public override Type ComponentType
        {
            get { return m_Values.GetType(); }
        }
        /// <summary>
        /// 返回数据集中的对应位置的值
        /// </summary>
        /// <param name="component">组件(这里的组件类型在该函数中没有用到)</param>
        /// <returns></returns>
        public override object GetValue(object component)
        {
            // The value is the whole entry object at m_Index, not one of its fields.
            return m_Values[m_Index];
        }
        /// <summary>
        /// 是否制度
        /// </summary>
        public override bool IsReadOnly
        {
            get { return false; }
        }
        /// <summary>
        /// 显示属性类型
        /// </summary>
        public override Type PropertyType
        {
            // Runtime type of the entry, looked up again on each read.
            get { return m_Values[m_Index].GetType(); }
        }
        /// <summary>
        /// 重新设置值
        /// </summary>
        /// <param name="component">组件(类型)</param>
        public override void ResetValue(object component)
        {
        }
        public override void SetValue(object component, object value)
        {
        }
        /// <summary>
        /// 是否需要序列化
        /// </summary>
        /// <param name="component"></param>
        /// <returns></returns>
        public override bool ShouldSerializeValue(object component)
        {
            return true;
        }

        #region 重载里的属性
        /// <summary>
        /// 显示属性的化名
        /// </summary>
        public override string DisplayName
        {
            get
            {
                //为属性面板提供化名;
                MetaStaticDictValuePGModel MetaStaticDictValuePGModelTmp = this.m_Values[m_Index];
                // The grid shows the entry's Name as the row caption.
                return MetaStaticDictValuePGModelTmp.Name;
            }
        }
        /// <summary>
        /// 网格控件上显示的名字;
        /// </summary>
        public override string Name
        {
            get
            {
                MetaStaticDictValuePGModel MetaStaticDictValuePGModelTmp = this.m_Values[m_Index];
                // The entry's Code becomes the descriptor's Name.
                return MetaStaticDictValuePGModelTmp.Code;
            }
        }

        /// <summary>
        /// 对选中的lable改变事件进行描述
        /// </summary>
        public override string Description
        {
            get
            {
                MetaStaticDictValuePGModel MetaStaticDictValuePGModelTmp = this.m_Values[m_Index];
                StringBuilder showText = new StringBuilder();
                // An entry named "Male" gives "属性:Male"; the text is built fresh on each read.
                showText.Append("属性:" + MetaStaticDictValuePGModelTmp.Name);
                return showText.ToString();
            }
        }
        #endregion
    }
}
