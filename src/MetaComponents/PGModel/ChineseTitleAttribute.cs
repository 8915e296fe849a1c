/*
 * Stores a display title for a property. CustomPropertyDescriptor.DisplayName looks for this
 * attribute and shows the title through ToString, using the property name when no title is given.
 */
using System;

namespace BRIRARIA.InitComponents.MetaComponents.PGModel
{
    /// <summary>
    /// 定义属性中显示的中文名称
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ChineseTitleAttribute : Attribute 
    {
        private string m_chineseChar;

        public ChineseTitleAttribute(string chineseChar)
        {
            m_chineseChar = chineseChar;
        }

        public string ChineseChar
        {
            get 
            {
                return m_chineseChar;
            }
        }

        /// <summary>
        /// Returns the stored title unchanged; the descriptor relies on this to read the label.
        /// </summary>
        public override string ToString()
        {
            return m_chineseChar;
        }
    }
}
