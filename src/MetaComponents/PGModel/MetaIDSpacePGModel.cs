/*
 * Holds the editable settings of one ID space for a property grid and checks them through
 * Enterprise Library validation. Each property is a plain get/set over a private field, and the
 * attributes on them drive how the grid shows them and which rule checks apply. Validate asks the
 * factory resolved at construction for a validator of this type. Because the class carries
 * HasSelfValidation, that validator also runs IDValueValidate, which requires MinValue, MaxValue
 * and CurrentValue to share an 18-character form and a 6-character prefix, and looks in the
 * database for other ID spaces using that prefix. Validate then folds all results into one
 * numbered message.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using System.Globalization;
using Microsoft.Practices.EnterpriseLibrary.Validation;
using Microsoft.Practices.EnterpriseLibrary.Validation.Validators;
using BRIRARIA.MetaRules.Validators;
using System.Drawing.Design;
using BRIRARIA.ToolUtilities;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;

namespace BRIRARIA.InitComponents.MetaComponents.PGModel
{
    /// <summary>
    ///  ID空间PropertyGrid模型类
    /// </summary>
    [TypeConverter(typeof(MetaIDConverter))]
    [DefaultProperty("Name")]
    [HasSelfValidation]
    public class MetaIDSpacePGModel : CustomTypeDescriptor
    {
        /// <summary>
        /// 创建字段
        /// </summary>
        private long iD = 0;      

        /// <summary>
        /// 校验对象工厂
        /// </summary>
        private ValidatorFactory validateFactory = EnterpriseLibraryContainer.Current.GetInstance<ValidatorFactory>();

        /// <summary>
        /// ID空间的最小值
        /// </summary>
        public const long MinLimit = 100000000000000000;

        /// <summary>
        /// ID空间的最大值
        /// </summary>
        public const long MaxLimit = 999999999999999999;

        /// <summary>
        /// Row key of this ID space. IDValueValidate leaves the row with this ID out of its prefix
        /// query, so an object being edited is not matched against its own stored record. A new
        /// object keeps 0.
        /// </summary>
        [Browsable(true)]
        public long ID
        {
            get { return iD; }
            set { iD = value; }
        }

        /// <summary>
        /// ID空间的名称
        /// </summary>
        private string metaIDName;
        /// <summary>
        /// DefaultValue only tells designers which value counts as the default. It does not
        /// initialise metaIDName, which starts as null.
        /// </summary>
        [DefaultValue("")]
        [Category("标识")]
        [Description("名称")]
        [ReadOnly(false)]
        [Browsable(true)]
        [ChineseTitle("名称")]
        [UniqueValidator("ID空间", "名称", "Name", "S_CF_IDSpace")]
        [Order(1)]
        public string Name
        {
            get { return metaIDName; }
            set { metaIDName = value; }
        }

        /// <summary>
        /// ID空间的编码
        /// </summary>
        private string metaIDCode;
        [Category("标识")]
        [UniqueValidator("ID空间", "编码", "Code", "S_CF_IDSpace")]
        [Order(1)]
        [ChineseTitle("编码")]
        [Description("编码")]
        [ReadOnly(false)]
        [Browsable(true)]
        [DefaultValue("")]
        public string Code
        {
            get { return metaIDCode; }
            set { metaIDCode = value; }
        }

        /// <summary>
        /// 最小值
        /// </summary>
        private long metaIDMinValue; 
        [ChineseTitle("最小值")]
        [ReadOnly(false)]
        [Browsable(true)]
        [DefaultValue(0L)]
        [Order(2)]
        [Category("基本属性")]
        [Description("最小值")]
        public long MinValue
        {
            get { return metaIDMinValue; }
            set { metaIDMinValue = value; }
        }

        /// <summary>
        /// 最大值
        /// </summary>
        private long metaIDMaxValue;       
        [Order(3)]
        [ReadOnly(false)]
        [DefaultValue(0L)]
        [ChineseTitle("最大值")]
        [Category("基本属性")]
        [Description("最大值")]
        [Browsable(true)]
        public long MaxValue
        {
            get { return metaIDMaxValue; }
            set { metaIDMaxValue = value; }
        }

        /// <summary>
        /// 当前值
        /// </summary>
        private long metaIDCurrentValue;        
        [Browsable(true)]
        [ReadOnly(false)]
        [DefaultValue(0L)]
        [ChineseTitle("当前值")]
        [Order(4)]
        [Category("基本属性")]
        [Description("当前值")]
        public long CurrentValue
        {
            get { return metaIDCurrentValue; }
            set { metaIDCurrentValue = value; }
        }

        /// <summary>
        /// 步长
        /// </summary>
        private long metaIDStep;
        [ScopeValueValidator("步长", 1, 100)]
        [ReadOnly(false)]
        [Browsable(true)]
        [ChineseTitle("步长")]
        [Order(5)]
        [Category("基本属性")]
        [Description("步长")]
        [DefaultValue(0L)]
        public long Step
        {
            get { return metaIDStep; }
            set { metaIDStep = value; }
        }

        /// <summary>
        /// 备注
        /// </summary>
        private string metaIDNote;
        [ChineseTitle("备注")]
        [Category("其它")]
        [Description("备注")]
        [ReadOnly(false)]
        [Browsable(true)]
        [DefaultValue("")]
        [Editor(typeof(MultiLineTextEditor), typeof(UITypeEditor))]
        [TextValidator("备注", true)]
        [Order(7)]
        public string Note
        {
            get { return metaIDNote; }
            set { metaIDNote = value; }
        }

        /// <summary>
        /// ID空间有效个数
        /// </summary>
        private long metaValidCount;
        [Order(6)]
        [Category("基本属性")]
        [Description("有效个数")]
        [ReadOnly(false)]
        [Browsable(true)]
        [DefaultValue(0L)]
        [ScopeValueValidator("有效个数", 1, 999999999999)]
        [ChineseTitle("有效个数")]
        public long ValidCount
        {
            get { return metaValidCount; }
            set { metaValidCount = value; }
        }

         /// <summary>
        /// ID值的校验
        /// </summary>
        /// <param name="results">校验结果</param>
        [SelfValidation]
        public void IDValueValidate(ValidationResults results)
        {
            // Length is checked on the decimal text of each value, so for positive values 18
            // characters means 18 digits; for example, 123456000000000001 passes. Each failed
            // branch below adds exactly one result and stops, so one call adds at most one result.
            if (metaIDMinValue.ToString().Length.Equals(18) && metaIDMaxValue.ToString().Length.Equals(18) && metaIDCurrentValue.ToString().Length.Equals(18))
            {
                // The first six characters act as the shared prefix and must be identical across
                // the three values, for example all starting with 123456.
                if (metaIDMinValue.ToString().Substring(0, 6) == metaIDCurrentValue.ToString().Substring(0, 6) && metaIDMinValue.ToString().Substring(0, 6) == metaIDMaxValue.ToString().Substring(0, 6))
                {
                    // Substring(6, 12) takes the 12 characters after the prefix; for example,
                    // 123456000000999999 gives 000000999999. Only these tails are compared below.
                    string minValue = metaIDMinValue.ToString().Substring(6, 12);
                    string maxValue = metaIDMaxValue.ToString().Substring(6, 12);
                    string currentValue = metaIDCurrentValue.ToString().Substring(6, 12);

                    if (minValue.ToLong() <= maxValue.ToLong())
                    {
                        // Both bounds are inclusive, so a current value equal to the minimum or
                        // the maximum passes.
                        if (currentValue.ToLong() >= minValue.ToLong() && currentValue.ToLong() <= maxValue.ToLong())
                        {
                            string prefix = metaIDMinValue.ToString().Substring(0, 6);
                            // Looks for other stored ID spaces whose MINVALUE starts with the same
                            // prefix, leaving out this object's own row. A prefix already used by
                            // another ID space is rejected this way. The query runs only after the
                            // range checks pass.
                            List<long> metaIDs = DBManager.GetIDSBySql("SELECT ID FROM S_CF_IDSPACE WHERE MINVALUE LIKE '" + prefix + "%' AND ID<>" + iD);
                            // A null list is treated the same as no matches.
                            if (metaIDs != null && metaIDs.Count > 0)
                            {
                                string message = "【最大值、最小值、当前值】：与现有的ID空间重复，请重新设置！";
                                ValidationResult result = new ValidationResult(message, this, "值设置", null, null);
                                results.AddResult(result);
                            }
                        }
                        else
                        {
                            // The message shows the full 18-digit bounds, not the 12-character
                            // tails that were compared.
                            string message = "【最大值、最小值、当前值】：当前值必须在（" + metaIDMinValue + "-" + metaIDMaxValue + "）之间！";
                            ValidationResult result = new ValidationResult(message, this, "值设置", null, null);
                            results.AddResult(result);
                        }
                    }
                    else
                    {
                        string message = "【最大值、最小值、当前值】：最大值不能小于最小值！";
                        ValidationResult result = new ValidationResult(message, this, "值设置", null, null);
                        results.AddResult(result);
                    }
                }
                else
                {
                    string message = "【最大值、最小值、当前值】：值的长度必须是18位，前6为必须相同！";
                    ValidationResult result = new ValidationResult(message, this, "值设置", null, null);
                    results.AddResult(result);
                }
            }
            else
            {
                string message = "【最大值、最小值、当前值】：值的长度必须是18位，前6为必须相同！";
                ValidationResult result = new ValidationResult(message, this, "值设置", null, null);
                results.AddResult(result);
            }
        }

        /// <summary>
        /// 校验方法
        /// </summary>
        /// <param name="errMessage">校验错误信息</param>
        /// <returns>是否通过</returns>
        public bool Validate(out string errMessage)
        {
            bool result = false;
            errMessage = "";

            Validator<MetaIDSpacePGModel> validator = this.validateFactory.CreateValidator<MetaIDSpacePGModel>();
            ValidationResults results = validator.Validate(this);

            if (!results.IsValid)
            {
                StringBuilder message = new StringBuilder();
                message.AppendLine("ID空间校验存在问题：");
                message.AppendLine("");

                int i = 1;
                foreach (ValidationResult error in results)
                {
                    // "(".PadLeft(5) yields four spaces and a parenthesis, so the second error
                    // becomes "    (2)" followed by its message. Numbering starts at 1, in the
                    // order the results enumerate.
                    message.AppendLine(string.Format(CultureInfo.CurrentCulture, "(".PadLeft(5) + i + "){0}", error.Message));
                    ++i;
                }

                message.AppendLine("");
                message.AppendLine("您只有修复上述问题后才能进行下一步的设置。");

                // On success errMessage stays empty, and result stays false until the else branch
                // sets it.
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
