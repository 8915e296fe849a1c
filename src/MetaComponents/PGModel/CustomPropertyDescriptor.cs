/*
 * Wraps an existing PropertyDescriptor so a property grid can show its own category and label for
 * the property, while reads, resets and serialization checks go to the wrapped descriptor. Values
 * set through SetCategory and SetDisplayName take precedence. Without them, the label comes from a
 * ChineseTitleAttribute on the property, or else from the property name. SetValue converts the
 * incoming value according to the wrapped property's converter before storing it.
 */
using System;
using System.ComponentModel;

namespace BRIRARIA.InitComponents.MetaComponents.PGModel
{
    /// <summary>
    /// 自定义属性类，通过该类修改Category和DisplayName属性
    /// </summary>
    public class CustomPropertyDescriptor : PropertyDescriptor
    {
        /// <summary>
        /// All value operations are forwarded to this descriptor; the two string fields below only
        /// override how the property is presented.
        /// </summary>
        PropertyDescriptor m_pd; //属性

        private string categoryName;
        private string displayName;

        public CustomPropertyDescriptor(PropertyDescriptor pd)
            : base(pd)
        {
            m_pd = pd;
        }


        /// <summary>
        ///  重载属性Category的取值
        /// </summary>
        public override string Category
        {
            get
            {

                // Null means no category was set, so the wrapped descriptor's category is used.
                return categoryName ?? m_pd.Category;

            }
        }

        /// <summary>
        /// 重载属性Category的赋值
        /// </summary>
        /// <param name="newCategoryName"></param>
        public void SetCategory(string newCategoryName)
        {
            categoryName = newCategoryName;
        }

        /// <summary>
        /// 重载属性DisplayName的赋值
        /// </summary>
        /// <param name="newDisplayName"></param>
        public void SetDisplayName(string newDisplayName)
        {
            displayName = newDisplayName;
        }

        /// <summary>
        /// 重载属性DisplayName的取值
        /// </summary>
        public override string DisplayName
        {
            get
            {
                // A name set through SetDisplayName wins; while it is null, the attribute lookup
                // decides.
                if (displayName != null)
                    return displayName;
                string title = "";
                // Takes the first ChineseTitleAttribute on the property; for example,
                // [ChineseTitle("名称")] on Name yields "名称".
                foreach (Attribute attribute in m_pd.Attributes)
                {
                    if (attribute is ChineseTitleAttribute)
                    {
                        title = attribute.ToString();
                        break;
                    }
                }

                // An empty title counts as missing, so the raw property name is shown instead.
                if (title == "")
                {
                    return m_pd.Name;
                }
                else
                    return title;
            }
        }

        #region PropertyDescriptor 的方法定义

        public override bool CanResetValue(object component)
        {
            return m_pd.CanResetValue(component);
        }

        public override Type ComponentType
        {
            get
            {
                return m_pd.ComponentType;
            }
        }

        public override object GetValue(object component)
        {
            return m_pd.GetValue(component);
        }

        public override bool IsReadOnly
        {
            get
            {
                return m_pd.IsReadOnly;
            }
        }

        public override Type PropertyType
        {
            get
            {
                return m_pd.PropertyType;
            }
        }

        public override void ResetValue(object component)
        {
            m_pd.ResetValue(component);
        }

        public override void SetValue(object component, object value)
        {
            //重载属性SetValue
            if (m_pd.Converter is StringConverter)  //如果该属性属于文本属性（无需自定义转换处理）
            {
                // Text properties take the value as given, with no conversion.
                m_pd.SetValue(component, value);
            }
            else if (m_pd.Converter is ClassTypeDropdownConverter ||m_pd.Converter is YesNoDropdownConverter)//元类类型为int,是否为Int
            {
                try
                {
                    // Dropdown-backed properties are stored as long, parsed from the value's
                    // string form. A value that fails to parse, or a null value, is swallowed by
                    // the catch, and the property keeps its previous value.
                    m_pd.SetValue(component, long.Parse(value.ToString()));
                }
                catch (Exception)
                {
                }
            }
            else
            {
                // Any other converter also gets a long parsed from the string form, but here a
                // parse failure or null value propagates to the caller.
                m_pd.SetValue(component, long.Parse(value.ToString()));
            }
        }

        public override bool ShouldSerializeValue(object component)
        {
            return m_pd.ShouldSerializeValue(component);
        }
        #endregion
    }
}
