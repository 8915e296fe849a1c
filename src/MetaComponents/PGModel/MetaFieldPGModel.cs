/*
 * Models one data field of a table as a property-grid object. It holds the identity strings, a
 * data type and nullability chosen from dropdowns, a default value, length, precision, the owning
 * table and a note. Each editable property carries a validator attribute from the project's rule
 * set, and Validate runs them all through Enterprise Library and folds any failures into one
 * numbered message. Clone produces a detached copy, and the class-level MetaFieldConverter
 * controls how an instance appears when it sits inside a field collection.
 */
using System;
using System.Text;
using System.ComponentModel;
using Microsoft.Practices.EnterpriseLibrary.Validation;
using Microsoft.Practices.EnterpriseLibrary.Validation.Validators;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using System.Drawing.Design;
using BRIRARIA.MetaRules.Validators;
using BRIRARIA.MetaRules;

namespace BRIRARIA.InitComponents.MetaComponents.PGModel
{
    /// <summary>
    /// 数据字段属性网格
    /// </summary>
    [TypeConverter(typeof(MetaFieldConverter))]
    [DefaultProperty("Name")]
    public class MetaFieldPGModel : CustomTypeDescriptor, ICloneable
    {
        #region 基本属性定义
        private long iD;

        /// <summary>
        /// Hidden from the grid, so the identifier is kept but cannot be edited there.
        /// </summary>
        [Browsable(false)]
        /// <summary>
        /// 标识
        /// </summary>
        public long ID
        {
            get { return iD; }
            set { iD = value; }
        }

        private string code;

        /// <summary>
        /// Code and Name pass false as the second TextValidator argument, while AliasName,
        /// DefaultValue and Note pass true; the validator class decides what that flag enforces.
        /// </summary>
        [Browsable(true), ReadOnly(false)]
        [DefaultValue("")]
        [TextValidator("编码", false)]
        [Category("标识"), Description("编码")]
        [ChineseTitle("编码"), Order(2)]
        /// <summary>
        /// 编码
        /// </summary>
        public string Code
        {
            get { return code; }
            set { code = value; }
        }

        private string name;
        
        /// <summary>
        /// Order 1 places Name before Code (2) and AliasName (3), and Name is also the class's
        /// DefaultProperty.
        /// </summary>
        [Browsable(true), ReadOnly(false)]
        [DefaultValue("")]
        [TextValidator("名称", false)]
        [Category("标识"), Description("名称")]
        [ChineseTitle("名称"), Order(1)]
        /// <summary>
        /// 名称
        /// </summary>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        private string aliasName;

        [Browsable(true), ReadOnly(false)]
        [DefaultValue("")]
        [TextValidator("别名", true)]
        [Category("标识"), Description("别名")]
        [ChineseTitle("别名"), Order(3)]
        /// <summary>
        /// 别名
        /// </summary>
        public string AliasName
        {
            get { return aliasName; }
            set { aliasName = value; }
        }

        private long dataType;

        /// <summary>
        /// The stored value is a long code, and DataTypeDropdownConverter maps it to the choices
        /// offered in the grid.
        /// </summary>
        [Browsable(true), ReadOnly(false)]
        [DefaultValue(0L)]
        [DropDownValidator("数据类型", true)]
        [Category("基本属性"), Description("数据类型")]
        [ChineseTitle("数据类型"), Order(11)]
        [TypeConverter(typeof(DataTypeDropdownConverter))]
        /// <summary>
        /// 数据类型
        /// </summary>
        public long DataType
        {
            get { return dataType; }
            set { dataType = value; }
        }

        /// <summary>
        /// Nullability is held as a long chosen through YesNoDropdownConverter rather than as a
        /// bool, so the stored value is whatever code that converter uses for each choice.
        /// </summary>
        private long isNull;

        [Browsable(true), ReadOnly(false)]
        [DefaultValue(0L)]
        [DropDownValidator("是否为空", true)]
        [Category("基本属性"), Description("是否为空")]
        [ChineseTitle("是否为空"), Order(12)]
        [TypeConverter(typeof(YesNoDropdownConverter))]
        /// <summary>
        /// 是否为空
        /// </summary>
        public long IsNull
        {
            get { return isNull; }
            set { isNull = value; }
        }

        private string defaultValue;

        [Browsable(true), ReadOnly(false)]
        [DefaultValue("")]
        [TextValidator("默认值", true)]
        [Category("基本属性"), Description("默认值")]
        [ChineseTitle("默认值"), Order(15)]
        /// <summary>
        /// 默认值
        /// </summary>
        public string DefaultValue
        {
            get { return defaultValue; }
            set { defaultValue = value; }
        }

        private long length;

        /// <summary>
        /// ScopeValueValidator is given the bounds 1 and 4000 for the length. The declared default
        /// of 0 lies below that lower bound.
        /// </summary>
        [Browsable(true), ReadOnly(false)]
        [DefaultValue(0L)]
        [ScopeValueValidator("长度", 1L, 4000L)]
        [Category("基本属性"), Description("长度")]
        [ChineseTitle("长度"), Order(13)]
        /// <summary>
        /// 长度
        /// </summary>
        public long Length
        {
            get { return length; }
            set { length = value; }
        }

        private long decision;

        /// <summary>
        /// Precision is given the bounds 0 to 8, and the default of 0 sits at the low end.
        /// </summary>
        [Browsable(true), ReadOnly(false)]
        [DefaultValue(0L)]
        [ScopeValueValidator("精度", 0L, 8L)]
        [Category("基本属性"), Description("精度")]
        [ChineseTitle("精度"), Order(14)]
        /// <summary>
        /// 精度
        /// </summary>
        public long Decision
        {
            get { return decision; }
            set { decision = value; }
        }

        private long tableID;

        /// <summary>
        /// Browsable(false) hides the owning table from the grid, so TableID can only change
        /// through code that sets it directly.
        /// </summary>
        [Browsable(false), ReadOnly(false)]
        [DefaultValue(0L)]
        [Category("引用"), Description("数据表")]
        [ChineseTitle("数据表"), Order(21)]
        [TypeConverter(typeof(MetaTableDropdownConverter))]
        /// <summary>
        /// 数据表
        /// </summary>
        public long TableID
        {
            get { return tableID; }
            set { tableID = value; }
        }

        private string note;

        [Browsable(true), ReadOnly(false)]
        [DefaultValue("")]
        [TextValidator("备注", true)]
        [Category("扩展属性"), Description("备注")]
        [ChineseTitle("备注"), Order(31)]
        [Editor(typeof(MultiLineTextEditor), typeof(UITypeEditor))]
        /// <summary>
        /// 备注
        /// </summary>
        public string Note
        {
            get { return note; }
            set { note = value; }
        }
        #endregion

        #region 实现接口，以及相关的方法定义
        /// <summary>
        /// 创建该对象的浅表副本。
        /// </summary>
        /// <returns>返回当前数据字段的新实例</returns>
        public object Clone()
        {
            // MemberwiseClone copies every field. All the data fields are longs or immutable
            // strings, so editing the copy's properties never changes the original, but the copy
            // shares the same validator factory reference.
            return this.MemberwiseClone();
        }

        /// <summary>
        /// 当前验证工厂
        /// </summary>
        private ValidatorFactory validateFactory = EnterpriseLibraryContainer.Current.GetInstance<ValidatorFactory>();

        /// <summary>
        /// 校验信息
        /// </summary>
        /// <param name="errMessage">验证失败的信息</param>
        /// <returns>成功或失败</returns>
        public bool Validate(out string errMessage)
        {
            // Returns true only when the results are valid; otherwise errMessage holds the report
            // and the result stays false.
            bool result = false;
            errMessage = "";
            // Uses the factory resolved from EnterpriseLibraryContainer.Current at construction,
            // which a clone shares. It builds a fresh validator on each call from the validator
            // attributes on the properties above.
            Validator<MetaFieldPGModel> validator = this.validateFactory.CreateValidator<MetaFieldPGModel>();
            ValidationResults results = validator.Validate(this);
            if (!results.IsValid)
            {
                System.Text.StringBuilder builder = new System.Text.StringBuilder();
                builder.AppendLine("数据字段校验存在问题：");
                builder.AppendLine();
                int count = 1;
                foreach (ValidationResult error in results)
                {
                    // Numbers each failure from 1 after four spaces, so a third message "M"
                    // becomes "    (3)M". The message is passed as a format argument, so its own
                    // braces stay as literal text.
                    builder.AppendLine(String.Format(System.Globalization.CultureInfo.CurrentCulture, "(".PadLeft(5) + count.ToString() + "){0}", error.Message));
                    count++;
                }
                builder.AppendLine();
                // The footer tells the user to fix the listed problems before going on to the next
                // step of the setup.
                builder.AppendLine("您只有修复上述问题后才能进行下一步的设置。");
                errMessage = builder.ToString();
            }
            else
            {
                result = true;
            }
            return result;
        } 
        #endregion
    }
}
