/*
 * Holds a parent-class choice and a note for editing in a property grid, and validates itself
 * through Enterprise Library. Both editable properties are plain wrappers over private fields, and
 * ID is hidden from the grid. Validate creates a validator for this type from the factory resolved
 * at construction. When any result is reported, it returns false and numbers the messages into
 * errMessage.
 */
using BRIRARIA.InitComponents.MetaComponents.PGModel.Converter;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Validation;
using System.ComponentModel;
using System.Drawing.Design;
using System.Globalization;
using System.Text;

namespace BRIRARIA.InitComponents.MetaComponents.PGModel
{
    /// <summary>
    ///  继承模型类
    /// </summary>
    [TypeConverter(typeof(MetaInheritorConverter))]
    [DefaultProperty("FatherClass")]
    public class MetaInheritorPGModel : CustomTypeDescriptor
    {
        /// <summary>
        /// 创建字段
        /// </summary>
        private long iD = 0;

        /// <summary>
        /// 校验对象工厂
        /// </summary>
        private ValidatorFactory validateFactory = EnterpriseLibraryContainer.Current.GetInstance<ValidatorFactory>();

        [Browsable(false)]
        public long ID
        {
            get { return iD; }
            set { iD = value; }
        }

        /// <summary>
        /// The parent is stored as a long and picked through BaseClassTypeDropdownConverter. The
        /// declared default, 0, is also the field's initial value.
        /// </summary>
        private long fatherClass;
        [ReadOnly(false)]
        [Category("基本属性")]
        [DefaultValue(0L)]
        [TypeConverter(typeof(BaseClassTypeDropdownConverter))]
        [Description("父类")]
        [Browsable(true)]
        [ChineseTitle("父类")]
        [Order(1)]
        public long FatherClass
        {
            get { return fatherClass; }
            set { fatherClass = value; }
        }

        private string note;
        [Browsable(true)]
        [DefaultValue("")]
        [Editor(typeof(MultiLineTextEditor), typeof(UITypeEditor))]
        [ChineseTitle("备注")]
        [Category("扩展属性")]
        [Description("备注")]
        [ReadOnly(false)]
        [Order(2)]
        public string Note
        {
            get { return note; }
            set { note = value; }
        }

        /// <summary>
        /// 校验方法
        /// </summary>
        /// <param name="errMessage">校验错误信息</param>
        /// <returns>是否通过</returns>
        public bool Validate(out string errMessage)
        {
            // Starts as false, so any reported result makes the method return false. errMessage is
            // empty on success.
            bool result = false;

            errMessage = "";
            Validator<MetaInheritorPGModel> validator = this.validateFactory.CreateValidator<MetaInheritorPGModel>();
            ValidationResults results = validator.Validate(this);

            if (!results.IsValid)
            {
                StringBuilder message = new StringBuilder();
                message.AppendLine("继承模型校验发生问题：");
                message.AppendLine("");

                int i = 1;
                foreach (ValidationResult error in results)
                {
                    // Each line is four spaces, then (n) and the message, with n counting from 1.
                    message.AppendLine(string.Format(CultureInfo.CurrentCulture, "(".PadLeft(5) + i + "){0}", error.Message));
                    ++i;
                }

                message.AppendLine("");
                message.AppendLine("您只有修复上述问题后才能进行对新类进行保存！");

                errMessage = message.ToString();
            }
            else
            {
                result = true;
            }

            return result;
        }

    }
}
