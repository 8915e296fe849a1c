/*
 * Holds the editable settings of a meta class so a property grid can display them. Because it
 * derives from CustomTypeDescriptor, the grid lists the properties sorted by their OrderAttribute
 * numbers. Category, caption, description, editor and converter attributes shape how each property
 * is shown and edited. Validation attributes on the class and its properties are checked through
 * the Enterprise Library validation block. Validate and Validate_Update run them and turn any
 * failures into one numbered message for the user.
 */
using System;
using System.Text;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Validation;

using BRIRARIA.MetaComponent;
using BRIRARIA.InitComponents.PropertyGridModel.Converter;
using BRIRARIA.MetaRules.Validators;
using BRIRARIA.ToolUtilities;

namespace BRIRARIA.InitComponents.MetaComponents.PGModel
{
    /// <summary>
    /// NotNullValidator on the class makes a null MetaBasePGModel fail validation; DefaultProperty
    /// makes the grid select Name when it opens.
    /// </summary>
    [Microsoft.Practices.EnterpriseLibrary.Validation.Validators.NotNullValidator()]
    [DefaultPropertyAttribute("Name")]
    [TypeConverter(typeof(MetaBaseConverter))]
    public class MetaBasePGModel : CustomTypeDescriptor
    {
        #region 已有属性
        /// <summary>
        /// ID has no OrderAttribute, so CustomTypeDescriptor gives it key 99 and lists it after
        /// every ordered property here, whose numbers run from 1 to 22.
        /// </summary>
        private long iD = 0;
        [Browsable(true)]
        public long ID { get { return iD; } set { iD = value; } }
        #endregion
        /// <summary>
        /// 元类名称
        /// </summary>
        private string metaClassName;

        /// <summary>
        /// 元类编码
        /// </summary>
        private string metaClassCode;


        /// <summary>
        /// Name and Code both carry order number 1, so the sorter decides which of the two comes
        /// first.
        /// </summary>
        [OrderAttribute(1)]
        [CategoryAttribute("标识")]
        [ChineseTitle("名称")]
        [UniqueValidatorAttribute("基本信息", "名称", "Name", "S_CF_Class")]
        [Description("名称：")]
        [DefaultValue("")]
        [ReadOnly(false)]
        [Browsable(true)]
        public string Name
        {
            get
            {
                return metaClassName;
            }
            set
            {
                metaClassName = value;
            }
        }

        /// <summary>
        /// ValidatorComposition with And means every validator attached to Code must pass for Code
        /// to be valid.
        /// </summary>
        [OrderAttribute(1)]
        [CategoryAttribute("标识")]
        [ChineseTitle("编码")]
        [UniqueValidatorAttribute("基本信息", "编码", "Code", "S_CF_Class")]
        [Description("编码：开发人员使用")]
        [DefaultValue("")]
        [ReadOnly(false)]
        [Browsable(true)]
        [Microsoft.Practices.EnterpriseLibrary.Validation.Validators.ValidatorComposition(Microsoft.Practices.EnterpriseLibrary.Validation.CompositionType.And)]
        public string Code
        {
            get
            {
                return metaClassCode;
            }
            set
            {
                metaClassCode = value;
            }
        }

        /// <summary>
        /// 元类类型
        /// </summary>
        private long metaClassType;

        /// <summary>
        /// Orders 11 to 15 cover the 基本属性 rows and 21 to 22 the 扩展属性 rows, so sorting by number
        /// keeps the same grouping as the categories.
        /// </summary>
        [OrderAttribute(11)]
        [CategoryAttribute("基本属性")]
        [ChineseTitle("元类类型")]
        [DropDownValidator("元类类型", true)]
        [Description("元类类型")]
        [DefaultValue(0L)]
        [TypeConverter(typeof(ClassTypeDropdownConverter))]
        [ReadOnly(false)]
        [Browsable(true)]
        public long ClassType
        {
            get
            {
                return metaClassType;
            }
            set
            {
                metaClassType = value;
            }
        }

        /// <summary>
        /// 短类名
        /// </summary>
        private string metaClassShortName;

        [OrderAttribute(2)]
        [CategoryAttribute("标识")]
        [ChineseTitle("短类名")]
        [Browsable(true)]
        [DefaultValue("")]
        [ReadOnly(false)]
        [Description("短类名")]
        [UniqueValidatorAttribute("基本信息", "短类名", "ShortCode", "S_CF_Class")]
        public string ShortClassName
        {
            get
            {
                return metaClassShortName;
            }
            set
            {
                metaClassShortName = value;
            }
        }

        /// <summary>
        /// 全类名
        /// </summary>
        private string metaClassFullName;

        [OrderAttribute(3)]
        [CategoryAttribute("标识")]
        [ChineseTitle("全类名")]
        [UniqueValidatorAttribute("基本信息", "全类名", "ImplementCode", "S_CF_Class")]
        [NameRegularValidator("全类名", "")]
        [Browsable(true)]
        [DefaultValue("")]
        [ReadOnly(false)]
        [Description("全类名")]
        public string FullClassName
        {
            get
            {
                return metaClassFullName;
            }
            set
            {
                metaClassFullName = value;
            }
        }

        /// <summary>
        /// 编码规则
        /// </summary>
        private string metaClassCodeRuler;

        [OrderAttribute(12)]
        [CategoryAttribute("基本属性")]
        [ChineseTitle("编码规则")]
        [TextValidator("编码规则", true)]
        [Description("编码规则")]
        [DefaultValue("")]
        [ReadOnly(false)]
        [Browsable(true)]
        public string CodeRuler
        {
            get
            {
                return metaClassCodeRuler;
            }
            set
            {
                metaClassCodeRuler = value;
            }

        }

        /// <summary>
        /// 校验规则
        /// </summary>
        private string metaClassValidRuler;
        [OrderAttribute(13)]
        [CategoryAttribute("基本属性")]
        [ChineseTitle("校验规则")]
        [TextValidator("校验规则", true)]
        [Description("校验规则")]
        [DefaultValue("")]
        [ReadOnly(false)]
        [Browsable(true)]
        public string ValidRuler
        {
            get
            {
                return metaClassValidRuler;
            }
            set
            {
                metaClassValidRuler = value;
            }

        }

        /// <summary>
        /// 风格动作
        /// </summary>
        private long metaClassAction = -1;

        [OrderAttribute(14)]
        [CategoryAttribute("基本属性")]
        [ChineseTitle("风格动作")]
        [Microsoft.Practices.EnterpriseLibrary.Validation.Validators.IgnoreNulls()]
        [Description("风格动作")]
        [DefaultValue(0L)]
        [Editor(typeof(ClassKindActionEditor), typeof(UITypeEditor))]
        [ReadOnly(false)]
        [Browsable(true)]
        public long Action
        {
            get
            {
                // -1 marks an unset action. The first read replaces it with Reference, Query and
                // New combined by bitwise OR, and setting -1 again restores that default on the
                // next read.
                if (metaClassAction == -1)
                {
                    int intAction = 0;
                    intAction |= (int)METActionEnum.Reference;
                    intAction |= (int)METActionEnum.Query;
                    intAction |= (int)METActionEnum.New;
                    metaClassAction = intAction;
                }
                return metaClassAction;
            }
            set
            {
                metaClassAction = value;
            }
        }

        /// <summary>
        /// 风格类型
        /// </summary>
        private long metaClassKind;

        [OrderAttribute(15)]
        [CategoryAttribute("基本属性")]
        [ChineseTitle("风格类型")]
        [Microsoft.Practices.EnterpriseLibrary.Validation.Validators.IgnoreNulls()]
        [Description("风格类型")]
        [DefaultValue(0L)]
        [Editor(typeof(ClassKindOperateEditor), typeof(UITypeEditor))]
        [Browsable(true)]
        [ReadOnly(false)]
        public long Kind
        {
            get
            {
                return metaClassKind;
            }
            set
            {
                metaClassKind = value;
            }
        }

        /// <summary>
        /// 图标
        /// </summary>
        private Bitmap metaClassIcon;

        [OrderAttribute(21)]
        [CategoryAttribute("扩展属性")]
        [ChineseTitle("图标")]
        [Microsoft.Practices.EnterpriseLibrary.Validation.Validators.IgnoreNulls()]
        [Description("图标")]
        [DefaultValue("")]
        [ReadOnly(false)]
        [Browsable(true)]
        public Bitmap Icon
        {
            get
            {
                return metaClassIcon;
            }
            set
            {
                metaClassIcon = value;
            }
        }

        /// <summary>
        /// 备注
        /// </summary>
        private string metaClassNote;
        [OrderAttribute(22)]
        [CategoryAttribute("扩展属性")]
        [ChineseTitle("备注")]
        [TextValidator("备注", true)]
        [Description("备注")]
        [DefaultValue("")]
        [Editor(typeof(MultiLineTextEditor), typeof(UITypeEditor))]
        [ReadOnly(false)]
        [Browsable(true)]
        public string Note
        {
            get
            {
                return metaClassNote;
            }
            set
            {
                metaClassNote = value;
            }
        }

        /// <summary>
        /// Obtained from the Enterprise Library container when each instance is constructed, so the
        /// container must be set up before any MetaBasePGModel is created.
        /// </summary>
        private ValidatorFactory validateFactory =EnterpriseLibraryContainer.Current.GetInstance<ValidatorFactory>();

        public bool Validate(out string errMessage)
        {
            bool success = false;
            errMessage = "";

            // A new validator is built on every call, for the MetaBasePGModel type, so only rules
            // declared for that type are applied even when the instance is a subclass.
            Validator<MetaBasePGModel> validator = validateFactory.CreateValidator<MetaBasePGModel>();
            ValidationResults valResults = validator.Validate(this);

            // On failure each result becomes a numbered line, e.g. two results give "    (1)first"
            // and "    (2)second", placed between a heading and a closing hint.
            if (!valResults.IsValid)
            {
                StringBuilder strBuilder = new StringBuilder();
                strBuilder.AppendLine("基本信息校验存在问题：");
                strBuilder.AppendLine();
                int errCount = 1;
                foreach (ValidationResult valRst in valResults)
                {
                    // "(".PadLeft(5) yields four spaces and a parenthesis. The counter is joined
                    // into the format string while the message goes in as {0}, so braces inside a
                    // message are not parsed as format items.
                    strBuilder.AppendLine(
                        string.Format(
                        System.Globalization.CultureInfo.CurrentCulture,
                        "(".PadLeft(5) + errCount + "){0}",
                        valRst.Message
                    ));
                    // The counter starts at 1, so the first message is numbered (1).
                    errCount++;
                }
                strBuilder.AppendLine();
                strBuilder.AppendLine("您只有修复上述问题后才能进行下一步的设置。");
                errMessage = strBuilder.ToString();
            }
            else
            {
                // errMessage stays empty when validation passes.
                success = true;
            }
            return success;
        }

        /// <summary>
        /// Runs the same checks as Validate and differs only when the results report invalid but
        /// contain no entries: errCount then stays 1 and the call counts as a success.
        /// </summary>
        public bool Validate_Update(out string errMessage)
        {
            bool success = false;
            errMessage = "";
            Validator<MetaBasePGModel> validator = validateFactory.CreateValidator<MetaBasePGModel>();
            ValidationResults valResults = validator.Validate(this);
           
            if (!valResults.IsValid)
            {
                StringBuilder strBuilder = new StringBuilder();
                strBuilder.AppendLine("基本信息校验存在问题：");
                strBuilder.AppendLine();
                int errCount = 1;
                foreach (ValidationResult valRst in valResults)
                {
                    strBuilder.AppendLine(
                        string.Format(
                        System.Globalization.CultureInfo.CurrentCulture,
                        "(".PadLeft(5) + errCount + "){0}",
                        valRst.Message
                    ));
                    errCount++;
                }
                // errCount > 1 means at least one result line was written above.
                if (errCount > 1) { 
                strBuilder.AppendLine();
                strBuilder.AppendLine("您只有修复上述问题后才能进行下一步的设置。");
                errMessage = strBuilder.ToString();
                }
                else
                {
                    success = true;
                }
            }
            else
            {
                success = true;
            }
            // Returns true with an empty errMessage on success, or false with the built message
            // otherwise.
            return success;
        }
    }

    /// <summary>
    /// Pairs a property descriptor with its sort key for CustomTypeDescriptor.GetProperties; that
    /// code names this property by the string "OrderNo", so the two must stay in step.
    /// </summary>
    public class PropertySortModel
    {
        private int orderNo;

        public int OrderNo
        {
            get { return orderNo; }
            set { orderNo = value; }
        }
        /// <summary>
        /// The wrapper descriptor that ends up in the sorted collection.
        /// </summary>
        private CustomPropertyDescriptor pd;

        public CustomPropertyDescriptor Pd
        {
            get { return pd; }
            set { pd = value; }
        }
    }
}
