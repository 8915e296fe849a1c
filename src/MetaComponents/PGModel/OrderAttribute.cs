/*
 * Attaches a sort number to a property, read through OrderNO, which never returns less than zero.
 */
using System;

namespace BRIRARIA.InitComponents.MetaComponents.PGModel
{
    /// <summary>
    /// 为属性指定排序顺序号
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class OrderAttribute : Attribute
    {
        private int m_order;

        public OrderAttribute(int order)
        {
            m_order = order;
        }

        public int OrderNO
        {
            get
            {
                // Negative numbers are clamped, so OrderAttribute(-3) reports 0 and sorts with
                // order 0.
                if (m_order < 0)
                    return 0; //最小从0开始
                else
                    return m_order;
            }
        }
        
    }
}
