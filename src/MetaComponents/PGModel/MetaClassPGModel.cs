/*
 * Holds the full editable definition of a meta class as one property-grid object. It groups the
 * basic information, ID space, inheritance, relation, property, method, entity table and field
 * sub-models, and each one is created empty when the object is constructed. The grid places them
 * by their Category, ChineseTitle and Order attributes, and the two collection-typed sub-models
 * are rendered through their own type converters. Validate runs Enterprise Library validation over
 * the whole object, where an ObjectValidator on a sub-model makes that run descend into the
 * sub-model's own rules. Any failures come back as one numbered message.
 */
using System;
using System.Text;
using System.ComponentModel;
using Microsoft.Practices.EnterpriseLibrary.Validation.Validators;
using Microsoft.Practices.EnterpriseLibrary.Validation;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;

namespace BRIRARIA.InitComponents.MetaComponents.PGModel
{
    /// <summary>
    /// 元类属性网格类
    /// </summary>
    [DefaultProperty("BaseModel")]
    [HasSelfValidation()]
    public class MetaClassPGModel : CustomTypeDescriptor
    {
        /// <summary>
        /// 基本信息
        /// </summary> 
        [Browsable(true), ReadOnly(false)]
        [DefaultValue("")]
        [Category("基本信息"), Description("基本信息")]
        [ChineseTitle("基本信息"), Order(31)]
        [ObjectValidator(MessageTemplate = "基本信息校验发生错误")]
        public MetaBasePGModel BaseModel
        {
            // The getter and setter pass the reference through unchanged, so the caller and this
            // object share one sub-model instance.
            get { return metaBase; }
            set { metaBase = value; }
        }

        [Browsable(true), ReadOnly(false)]
        [DefaultValue("")]
        [Category("引用"), Description("ID空间")]
        [ChineseTitle("ID空间"), Order(31)]
        [ObjectValidator(MessageTemplate = "ID空间校验发生错误")]
        public MetaIDSpacePGModel IDSpaceModel
        {
            get { return metaIDSpace; }
            set { metaIDSpace = value; }
        }

        [Browsable(true), ReadOnly(false)]
        [DefaultValue("")]
        [Category("引用"), Description("继承")]
        [ChineseTitle("继承"), Order(32)]
        [ObjectValidator(MessageTemplate = "继承关系校验发生错误")]
        public MetaInheritorPGModel InheritorModel
        {
            get { return inheritor; }
            set { inheritor = value; }
        }

        [Browsable(true), ReadOnly(false)]
        [DefaultValue("")]
        [Category("引用"), Description("关联")]
        [ChineseTitle("关联"), Order(33)]
        [ObjectValidator(MessageTemplate = "关联关系校验发生错误")]
        public MetaRelationPGModel RelationModel
        {
            get { return relation; }
            set { relation = value; }
        }

        /// <summary>
        /// MetaPropertiesConverter governs how this collection is displayed and converted in the
        /// grid.
        /// </summary>
        [Browsable(true), ReadOnly(false)]
        [DefaultValue("")]
        [Category("引用"), Description("属性")]
        [ChineseTitle("属性"), Order(34)]
        [TypeConverter(typeof(MetaPropertiesConverter))]
        [ObjectValidator(MessageTemplate = "属性校验发生错误")]
        public MetaPropertiesCollectionPGModel PropertyModel
        {
            get { return property; }
            set { property = value; }
        }

        /// <summary>
        /// Unlike its siblings, this property has no ObjectValidator, so Validate on this class
        /// does not run the method sub-model's own validation rules.
        /// </summary>
        [Browsable(true), ReadOnly(false)]
        [DefaultValue("")]
        [Category("引用"), Description("方法")]
        [ChineseTitle("方法"), Order(35)]
        public MetaMethodPGModel MethodModel
        {
            get { return method; }
            set { method = value; }
        }

        [Browsable(true), ReadOnly(false)]
        [DefaultValue("")]
        [Category("引用"), Description("实体表")]
        [ChineseTitle("实体表"), Order(36)]
        [ObjectValidator(MessageTemplate = "实体表校验发生错误")]
        public MetaTablePGModel TableModel
        {
            get { return table; }
            set { table = value; }
        }

        /// <summary>
        /// The field collection's GetProperties creates one descriptor per field, so the grid can
        /// expand each field under this entry.
        /// </summary>
        [Browsable(true), ReadOnly(false)]
        [DefaultValue("")]
        [Category("引用"), Description("字段")]
        [ChineseTitle("字段"), Order(37)]
        [TypeConverter(typeof(MetaFieldsConverter))]
        [ObjectValidator(MessageTemplate = "数据字段校验发生错误")]
        public MetaFieldsCollectionPGModel FieldModel
        {
            get { return field; }
            set { field = value; }
        }

        /// <summary>
        /// 校验信息
        /// </summary>
        /// <param name="errMessage">验证失败的信息</param>
        /// <returns>成功或失败</returns>
        public bool Validate(out string errMessage)
        {
            // Starts false and becomes true only when no failure is reported; on success
            // errMessage stays an empty string.
            bool result = false;
            errMessage = "";
            // The factory is resolved through EnterpriseLibraryContainer.Current while this object
            // is being constructed, so the container must be configured before any instance is
            // created. A new validator is built on every call.
            Validator<MetaClassPGModel> validator = validateFactory.CreateValidator<MetaClassPGModel>();
            // Validating this object includes the sub-models marked with ObjectValidator, so their
            // failures arrive in the same result set.
            ValidationResults results = validator.Validate(this);
            if (!results.IsValid)
            {
                System.Text.StringBuilder builder = new System.Text.StringBuilder();
                builder.AppendLine("新类校验发生问题：");
                builder.AppendLine();
                int count = 1;
                foreach (ValidationResult error in results)
                {
                    // Each failure line is four spaces, the running number in parentheses and then
                    // the message, so a second error "X" becomes "    (2)X". The message is passed
                    // as a format argument, so any braces inside it are not interpreted.
                    builder.AppendLine(String.Format(System.Globalization.CultureInfo.CurrentCulture, "(".PadLeft(5) + count.ToString() + "){0}", error.Message));
                    count++;
                }
                builder.AppendLine();
                // The full report is the header, a blank line, the numbered errors, a blank line
                // and then this line, which says the new class cannot be saved until the problems
                // are fixed.
                builder.AppendLine("您只有修复上述问题后才能进行对新类进行保存！");
                errMessage = builder.ToString();
            }
            else
            {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// 基本信息定义
        /// </summary>
        private MetaBasePGModel metaBase = new MetaBasePGModel();

        /// <summary>
        /// ID空间定义
        /// </summary>
        private MetaIDSpacePGModel metaIDSpace = new MetaIDSpacePGModel();

        /// <summary>
        /// 继承关系定义
        /// </summary>
        private MetaInheritorPGModel inheritor = new MetaInheritorPGModel();

        /// <summary>
        /// 关联关系定义
        /// </summary>
        private MetaRelationPGModel relation = new MetaRelationPGModel();

        /// <summary>
        /// 属性关系定义
        /// </summary>
        private MetaPropertiesCollectionPGModel property = new MetaPropertiesCollectionPGModel();

        /// <summary>
        /// 方法关系定义
        /// </summary>
        private MetaMethodPGModel method = new MetaMethodPGModel();

        /// <summary>
        /// 实体表关系定义
        /// </summary>
        private MetaTablePGModel table = new MetaTablePGModel();

        /// <summary>
        /// 字段定义
        /// </summary>
        private MetaFieldsCollectionPGModel field = new MetaFieldsCollectionPGModel();

        /// <summary>
        /// 当前验证工厂
        /// </summary>
        private ValidatorFactory validateFactory = EnterpriseLibraryContainer.Current.GetInstance<ValidatorFactory>();

    }
}
