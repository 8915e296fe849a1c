/*
 * Holds a data table's editable metadata (ID, code, name, alias, prefix and note) for display and
 * editing in a property grid. Attributes on each property give its grid title, category and order,
 * and also the validation rules attached to it. The MetaTableConverter type converter and the
 * CustomTypeDescriptor base control how the object is shown. Validate runs an Enterprise Library
 * validator built from those rule attributes and turns any failures into one numbered,
 * user-readable message.
 */
using System.Text;
using System.ComponentModel.Design;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using BRIRARIA.InitComponents.MetaComponents.PGModel.CustomAttribute;
using System.Globalization;
using System.Resources;
using BRIRARIA.MetaRules.Validators;
using BRIRARIA.MetaRules;
using Microsoft.Practices.EnterpriseLibrary.Validation;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;

namespace BRIRARIA.InitComponents.MetaComponents.PGModel
{
    [TypeConverter(typeof(MetaTableConverter))]
    [DefaultProperty("Name")]
    
    public class MetaTablePGModel : BRIRARIA.InitComponents.MetaComponents.PGModel.CustomTypeDescriptor 
    {
        long iD = 0;
        /// <summary>
        /// ID starts at 0 and is hidden from the grid, so it can only be set from code.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public long ID
        {
            get { return iD; }
            set { iD = value; }
        }
        string code;
        /// <summary>
        /// Order values run Name 1, Code 2, AliasName 3, Prefix 4 and Note 5. Each value is unique
        /// across the displayed properties.
        /// </summary>
        [Description("编码")]
        [ChineseTitle("编码")]
        [Order(2)]
        [Category("标识")]
        [DefaultValue("")]
        [Browsable(true)]
        [ReadOnly(false)]
        [UniqueValidator("数据表","编码","Code","S_CF_TABLE")]
        public string Code
        {
            get { return code; }
            set { code = value; }
        }
        string name;
        [Description("名称")]
        [ChineseTitle("名称")]
        [Order(1)]
        [Category("标识")]
        [DefaultValue("")]
        [Browsable(true)]
        [ReadOnly(false)]
        [UniqueValidator("数据表","名称","Name","S_CF_TABLE")]
        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        string aliasName;
        [Description("别名")]
        [ChineseTitle("别名")]
        [Order(3)]
        [Category("标识")]
        [DefaultValue("")]
        [Browsable(true)]
        [ReadOnly(false)]
        [TextValidator("别名", true)]
        public string AliasName
        {
            get { return aliasName; }
            set { aliasName = value; }
        }
        string namePrefix;
        [Description("前缀")]
        [ChineseTitle("前缀")]
        [Order(4)]
        [Category("基本属性")]
        [DefaultValue("")]
        [Browsable(true)]
        [ReadOnly(false)]
        [TextValidator("前缀", true)]
        public string Prefix
        {
            get { return namePrefix; }
            set { namePrefix = value; }
        }
        string note;
        [Description("备注")]
        [ChineseTitle("备注")]
        [Order(5)]
        [Category("扩展属性")]
        [DefaultValue("")]
        [Browsable(true)]
        [ReadOnly(false)]
        [TextValidator("备注", true)]
        public string Note
        {
            get { return note; }
            set { note = value; }
        }


        /// <summary>
        /// The factory is resolved from the current Enterprise Library container in a field
        /// initializer, so each new instance resolves it once, at construction.
        /// </summary>
        ValidatorFactory validateFactory = Microsoft.Practices.EnterpriseLibrary.Common.Configuration.EnterpriseLibraryContainer.Current.GetInstance<ValidatorFactory>();
        /// <summary>
        /// Returns true with an empty errMessage when every attribute rule passes. Otherwise it
        /// returns false, and errMessage holds a heading line, a blank line, the numbered failures,
        /// another blank line and a closing line.
        /// </summary>
        public bool Validate(out string errMessage)
        {
            bool result = false;
            errMessage = "";
            // The validator is built for MetaTablePGModel, so it uses that type's attributed rules
            // even when called on a derived instance.
            Validator validator = validateFactory.CreateValidator<MetaTablePGModel>();
            ValidationResults vResult = validator.Validate(this);
            if (!vResult.IsValid)
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendLine("数据表校验存在问题：");
                sb.AppendLine();
                int i = 1;
                foreach (Microsoft.Practices.EnterpriseLibrary.Validation.ValidationResult vrt in vResult)
                {
                    // "(".PadLeft(5) gives four spaces followed by "(". For example, the first
                    // failure with message "X" becomes "    (1)X" and the second becomes "
                    // (2)...".
                    sb.AppendLine(string.Format(CultureInfo.CurrentCulture, "(".PadLeft(5) + i + "){0}", vrt.Message));
                    i++;
                }
                sb.AppendLine();
                sb.AppendLine("您只有修复上述问题后才能进行下一步的设置。");
                errMessage = sb.ToString();
            }
            else
            {
                result = true;
            }
            return result;
        }




    }
}
