/*
 * Property-grid models for editing metadata: a property definition, a relation between classes, a
 * static dictionary class and a static dictionary value. Each model is a set of backing fields
 * with get/set pairs. Their attributes give the grid its category, caption, default, order,
 * converter or editor, and name the validators to run. The property, dictionary-class and
 * dictionary-value models each resolve an Enterprise Library ValidatorFactory when they are
 * constructed. Their Validate method builds a validator for the model's own type, runs it against
 * the current field values, and folds every failure into one numbered message. The relation model
 * declares no validator attributes and no Validate, so nothing in this class checks its values.
 */
using System;
using System.Text;
using System.ComponentModel;
using System.Drawing.Design;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Validation;
using Microsoft.Practices.EnterpriseLibrary.Validation.Validators;
using BRIRARIA.MetaRules.Validators;

namespace BRIRARIA.InitComponents.MetaComponents.PGModel
{
    #region 元属性PGModel

    /// <summary>
    /// Grid model for one property definition: identity, numbering, data type, visibility flags,
    /// references, style settings and storage field, plus a shallow Clone and an attribute-driven
    /// Validate; MetaPropertyConverter governs how the whole object converts in the grid.
    /// </summary>
    [TypeConverter(typeof(MetaPropertyConverter))]
    [DefaultProperty("Name")]
    public class MetaPropertyPGModel : CustomTypeDescriptor, ICloneable
    {
        private long iD = 0;

        /// <summary>
        /// Browsable(false) keeps ID out of the grid, so only code can set it; it stays 0 until a
        /// caller assigns one.
        /// </summary>
        [Browsable(false)]
        public long ID
        {
            get { return iD; }
            set { iD = value; }
        }

        private string code;

        /// <summary>
        /// Code and Name are both checked by TextValidator during Validate, with the same false
        /// flag; AliasName below passes true, so the flag is the only difference the attributes
        /// show between the identity fields.
        /// </summary>
        [Category("标识"), Description("编码"), DefaultValue(""),
        ChineseTitleAttribute("编码"), TextValidator("编码", false), Order(2),ReadOnly(false),Browsable(true)]
        public string Code
        {
            get { return code; }
            set { code = value; }
        }
            

        private string name;

        [Category("标识"), Description("名称"), DefaultValue(""),
        ChineseTitleAttribute("名称"), TextValidator("名称", false), Order(1),ReadOnly(false), Browsable(true)]
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        private string aliasName;

        [Category("标识"), Description("别名"), DefaultValue(""),
        ChineseTitleAttribute("别名"), TextValidator("别名", true), Order(3), ReadOnly(false), Browsable(true)]
        public string AliasName
        {
            get { return aliasName; }
            set { aliasName = value; }
        }
        

        private long no;

        /// <summary>
        /// DefaultValue is written as 0L so that its boxed long equals the boxed long the grid
        /// reads from No; a plain 0 would box as an int, Equals would return false, and the grid
        /// would treat every value as changed from the default.
        /// </summary>
        [Category("基本属性"), Description("序号"), DefaultValue(0L),
        ChineseTitleAttribute("序号"), ScopeValueValidator("序号", 1, 9999), Order(4), ReadOnly(false), Browsable(true)]
        public long No
        {
            get { return no; }
            set { no = value; }
        }

        private string groupName;

        [Category("基本属性"), Description("属性组"), DefaultValue(""),
        ChineseTitleAttribute("属性组"), TextValidator("属性组", false), Order(5), ReadOnly(false), Browsable(true)]
        public string GroupName
        {
            get { return groupName; }
            set { groupName = value; }
        }

        private long dataType;

        /// <summary>
        /// DataType is stored as a long code; DataTypeDropdownConverter maps between that code and
        /// what the grid shows, and DropDownValidator checks it when Validate runs.
        /// </summary>
        [Category("基本属性"), Description("数据类型"), DefaultValue(0L),
        ChineseTitleAttribute("数据类型"),  DropDownValidator("数据类型", true),
        Order(6), ReadOnly(false), Browsable(true), TypeConverter(typeof(DataTypeDropdownConverter))]
        public long DataType
        {
            get { return dataType; }
            set { dataType = value; }
        }

        private string defaultValue;

        [Category("基本属性"), Description("默认值"), DefaultValue(""),
        ChineseTitleAttribute("默认值"), TextValidator("默认值", true), Order(7), ReadOnly(false), Browsable(true)]
        public string DefaultValue
        {
            get { return defaultValue; }
            set { defaultValue = value; }
        }

        private long display;

        /// <summary>
        /// Display and ReadOnly both hold long values edited through YesNoDropdownConverter rather
        /// than being bool properties.
        /// </summary>
        [Category("基本属性"), Description("是否显示"), DefaultValue(0L),
        ChineseTitleAttribute("是否显示"),  DropDownValidator("是否显示", true),
        Order(8), ReadOnly(false), Browsable(true), TypeConverter(typeof(YesNoDropdownConverter))]
        public long Display
        {
            get { return display; }
            set { display = value; }
        }

        private long readOnly;

        /// <summary>
        /// Inside the attribute list, ReadOnly(false) is resolved as ReadOnlyAttribute, because
        /// attribute names are looked up as types, so the property named ReadOnly below does not
        /// clash with it.
        /// </summary>
        [Category("基本属性"), Description("是否只读"), DefaultValue(0L),
        ChineseTitleAttribute("是否只读"),  DropDownValidator("是否只读", true),
        Order(9), ReadOnly(false), Browsable(true), TypeConverter(typeof(YesNoDropdownConverter))]
        public long ReadOnly
        {
            get { return readOnly; }
            set { readOnly = value; }
        }


        private long staticDictClass;

        /// <summary>
        /// StaticDictClass and RefClass hold long values picked from dropdowns supplied by their
        /// own converters; both use DropDownValidator with the flag false, while the earlier
        /// dropdowns pass true.
        /// </summary>
        [Category("引用"), Description("引用的静态字典"), DefaultValue(0L),
        ChineseTitleAttribute("引用的静态字典"),  DropDownValidator("引用的静态字典", false),
        Order(11), ReadOnly(false), Browsable(true), TypeConverter(typeof(StaticDictClassDropdownConverter))]
        public long StaticDictClass
        {
            get { return staticDictClass; }
            set { staticDictClass = value; }
        }

        private long refClass;

        [Category("引用"), Description("引用类"),DefaultValue(0L),
        ChineseTitleAttribute("引用类"),  DropDownValidator("引用类", false),
        Order(12), ReadOnly(false), Browsable(true), TypeConverter(typeof(MetaClassDropdownConverter))]
        public long RefClass
        {
            get { return refClass; }
            set { refClass = value; }
        }



        private long displayLevel;

        /// <summary>
        /// ScopeValueValidator limits DisplayLevel to the range 1 to 999, a narrower range than the
        /// 1 to 9999 used for No.
        /// </summary>
        [Category("基本属性"), Description("显示级别"),DefaultValue(0L),ScopeValueValidator("显示级别", 1, 999),
        ChineseTitleAttribute("显示级别"), Order(13), ReadOnly(false), Browsable(true)]
        public long DisplayLevel
        {
            get { return displayLevel; }
            set { displayLevel = value; }
        }

        private long kindValue;

        /// <summary>
        /// Kind and OperateType are edited through custom UITypeEditors rather than typed in, and
        /// neither has a validator besides IgnoreNulls.
        /// </summary>
        [Category("扩展属性"), Description("风格类型"), DefaultValue(0L),
        ChineseTitleAttribute("风格类型"),  
        IgnoreNulls(),
        Editor(typeof(PropertyKindOperateEditor), typeof(System.Drawing.Design.UITypeEditor)), Order(22), ReadOnly(false), Browsable(true)]
        public long Kind
        {
            get { return kindValue; }
            set { kindValue = value; }
        }

       private long operateType;
        [Category("扩展属性"), Description("风格操作"), DefaultValue(0L),
        ChineseTitleAttribute("风格操作"),  
        IgnoreNulls(),
        Editor(typeof(PropertyKindActionEditor), typeof(System.Drawing.Design.UITypeEditor)), Order(21), ReadOnly(false), Browsable(true)]
        public long OperateType
        {
            get { return operateType; }
            set { operateType = value; }
        }

        private string dataSource;
        [Category("扩展属性"), Description("数据来源"),  DefaultValue(""),
        ChineseTitleAttribute("数据来源"), TextValidator("数据来源", true), Order(23), ReadOnly(false), Browsable(true)]
        public string DataSource
        {
            get { return dataSource; }
            set { dataSource = value; }
        }

        private string table;

        /// <summary>
        /// Table is hidden from the grid by Browsable(false) and has no validator, so only code
        /// sets it and Validate applies no rule to it.
        /// </summary>
        [Category("实体"), Description("实体表"), DefaultValue(""),
        ChineseTitleAttribute("实体表"), Order(24), ReadOnly(false), Browsable(false)]
        public string Table
        {
            get { return table; }
            set { table = value; }
        }

        private string field;

        [Category("实体"), Description("数据字段"), DefaultValue(""),
        ChineseTitleAttribute("数据字段"), TextValidator("数据字段", true), Order(25), ReadOnly(false), Browsable(true)]
        public string Field
        {
            get { return field; }
            set { field = value; }
        }        


        private string note;

        /// <summary>
        /// MultiLineTextEditor lets the grid edit Note as several lines of text.
        /// </summary>
        [Category("扩展属性"), Description("备注"), DefaultValue(""),
        ChineseTitleAttribute("备注"), Editor(typeof(MultiLineTextEditor), typeof(System.Drawing.Design.UITypeEditor)),
        TextValidator("备注", true), Order(26), ReadOnly(false), Browsable(true)]
        public string Note
        {
            get { return note; }
            set { note = value; }
        }

        /// <summary>
        /// 拷贝
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            // MemberwiseClone makes a shallow copy: the longs and strings are duplicated as
            // values, and the copy shares the same ValidatorFactory instance. Reassigning a field
            // on the copy leaves the original unchanged.
            return this.MemberwiseClone();
        }

        /// <summary>
        /// Each instance resolves the factory from EnterpriseLibraryContainer.Current while it is
        /// being constructed, so the container has to be set up before any of these models is
        /// created.
        /// </summary>
        private Microsoft.Practices.EnterpriseLibrary.Validation.ValidatorFactory validateFactory
            = EnterpriseLibraryContainer.Current.GetInstance<ValidatorFactory>();

        /// <summary>
        /// 对元属性信息进行校验
        /// </summary>
        /// <param name="errMessage"></param>
        /// <returns></returns>
        public bool Validate(out string errMessage)
        {
            bool ret = false;
            // A validator is requested from the factory on each call, built for
            // MetaPropertyPGModel from the validation attributes on its properties.
            Validator<MetaPropertyPGModel> validate = validateFactory.CreateValidator<MetaPropertyPGModel>();
            ValidationResults results = validate.Validate(this);
            errMessage = "";
            // ret stays false on this path, so any failed validation returns false and leaves the
            // text in errMessage.
            if (!results.IsValid)
            {
                StringBuilder buffer = new StringBuilder();
                buffer.AppendLine("属性校验存在问题：");
                buffer.AppendLine();
                int i = 1;
                foreach (ValidationResult result in results)
                {
                    // "(".PadLeft(5) yields four spaces and an opening bracket, so the first
                    // result with message "X" becomes the line "    (1)X". The counter is spliced
                    // into the format string, and the message is passed as the {0} argument.
                    buffer.AppendLine(string.Format(System.Globalization.CultureInfo.CurrentCulture, "(".PadLeft(5) + i + "){0}", result.Message));
                    i++;
                }
                buffer.AppendLine();
                buffer.AppendLine("您只有修复上述问题后才能进行下一步的设置。");
                errMessage = buffer.ToString();
                
            }
            else ret = true;

            // true comes with an empty errMessage; false comes with a header, one numbered line
            // per result and a closing instruction.
            return ret;
        }
    }

    #endregion

    #region 元概念间关系PGModel

    /// <summary>
    /// Grid model for a relation between a source class and property and a destination class and
    /// property, with the linking type, fields and table. Apart from ID and No every value is a
    /// string, and no validator attributes, Validate or Clone are declared.
    /// </summary>
    [DefaultProperty("Name")]
    public class MetaRelationPGModel : CustomTypeDescriptor
    {
        private long iD = 0;

        [Browsable(false)]
        public long ID
        {
            get { return iD; }
            set { iD = value; }
        }

        private string code;

        [Category("标识"), Description("编码"), 
        ChineseTitleAttribute("编码"), Order(2), ReadOnly(false), Browsable(true), DefaultValue("")]
        public string Code
        {
            get { return code; }
            set { code = value; }
        }
            

        private string name;

        [Category("标识"), Description("名称"), DefaultValue(""),
        ChineseTitleAttribute("名称"), Order(1), ReadOnly(false), Browsable(true)]
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        private long no;

        [Category("基本属性"), Description("序号"), DefaultValue(0L),
        ChineseTitleAttribute("序号"), Order(11), ReadOnly(false), Browsable(true)]
        public long No
        {
            get { return no; }
            set { no = value; }
        }

        private string sourceClass;

        /// <summary>
        /// Classes and properties are held here as free text, not as long values chosen through a
        /// dropdown converter like RefClass above, so the grid accepts any string.
        /// </summary>
        [Category("基本属性"), Description("源类"), DefaultValue(""),
        ChineseTitleAttribute("源类"), Order(12), ReadOnly(false), Browsable(true)]
        public string SourceClass
        {
            get { return sourceClass; }
            set { sourceClass = value; }
        }

        private string sourceProperty;

        [Category("基本属性"), Description("源属性"), DefaultValue(""),
        ChineseTitleAttribute("源属性"), Order(13), ReadOnly(false), Browsable(true)]
        public string SourceProperty
        {
            get { return sourceProperty; }
            set { sourceProperty = value; }
        }

        private string destClass;

        [Category("基本属性"), Description("目标类"), DefaultValue(""),
        ChineseTitleAttribute("目标类"), Order(14), ReadOnly(false), Browsable(true)]
        public string DestClass
        {
            get { return destClass; }
            set { destClass = value; }
        }

        private string destProperty;

        [Category("基本属性"), Description("目标属性"), DefaultValue(""),
        ChineseTitleAttribute("目标属性"), Order(15), ReadOnly(false), Browsable(true)]
        public string DestProperty
        {
            get { return destProperty; }
            set { destProperty = value; }
        }

        private string relationType;

        /// <summary>
        /// RelationType and the linking fields below are plain strings with no converter or
        /// validator, so the grid accepts any text for them.
        /// </summary>
        [Category("关联"), Description("关联类型"), DefaultValue(""),
        ChineseTitleAttribute("关联类型"), Order(16), ReadOnly(false), Browsable(true)]
        public string RelationType
        {
            get { return relationType; }
            set { relationType = value; }
        }

        private string sourceField;

        [Category("关联"), Description("源字段"), DefaultValue(""),
        ChineseTitleAttribute("源字段"), Order(17), ReadOnly(false), Browsable(true)]
        public string SourceField
        {
            get { return sourceField; }
            set { sourceField = value; }
        }

        private string destRelationTable;

        [Category("关联"), Description("目标关联表"), DefaultValue(""),
        ChineseTitleAttribute("目标关联表"), Order(18), ReadOnly(false), Browsable(true)]
        public string DestRelationTable
        {
            get { return destRelationTable; }
            set { destRelationTable = value; }
        }

        private string destRelationField;

        [Category("关联"), Description("目标关联字段"), DefaultValue(""),
        ChineseTitleAttribute("目标关联字段"), Order(19), ReadOnly(false), Browsable(true)]
        public string DestRelationField
        {
            get { return destRelationField; }
            set { destRelationField = value; }
        }

        private string note;

        [Category("扩展属性"), Description("备注"), DefaultValue(""),
        ChineseTitleAttribute("备注"), Order(21), ReadOnly(false), Browsable(true)]
        public string Note
        {
            get { return note; }
            set { note = value; }
        }



    }

    #endregion

    #region 元概念静态字典类、静态字典值属性PGModel

    /// <summary>
    /// Grid model for a static dictionary class: code, name, kind and note, plus the Values
    /// collection of its entries, and a Validate that reports failures in the same numbered format
    /// as the property model.
    /// </summary>
    [DefaultProperty("Name")]
    public class MetaStaticDictClassPGModel : CustomTypeDescriptor
    {
        private long iD = 0;

        [Browsable(false)]
        public long ID
        {
            get { return iD; }
            set { iD = value; }
        }

        private string code;

        /// <summary>
        /// UniqueValidator receives the labels 静态字典类 and 编码, the property name Code and
        /// S_Static_DictClass; how uniqueness is checked is decided inside that validator. Name
        /// below passes the same arguments with Name instead.
        /// </summary>
        [Category("标识"), Description("编码"),
        ChineseTitleAttribute("编码"),  UniqueValidator("静态字典类", "编码", "Code", "S_Static_DictClass"),
        Order(2), ReadOnly(false), Browsable(true), DefaultValue("")]
        public string Code
        {
            get { return code; }
            set { code = value; }
        }
            

        private string name;

        [Category("标识"), Description("名称"), 
        ChineseTitleAttribute("名称"),  UniqueValidator("静态字典类", "名称", "Name", "S_Static_DictClass"),
        Order(1), ReadOnly(false), Browsable(true), DefaultValue("")]
        public string Name
        {
            get { return name; }
            set { name = value; }
        }        


        private long kindValue;

        [Category("基本属性"), Description("动作"),
        ChineseTitleAttribute("动作"), Order(21), ReadOnly(false), Browsable(true), DefaultValue(0L)]
        public long Kind
        {
            get { return kindValue; }
            set { kindValue = value; }
        }
        

        private string note;

        [Category("扩展属性"), Description("备注"), Editor(typeof(MultiLineTextEditor), typeof(System.Drawing.Design.UITypeEditor)),
        ChineseTitleAttribute("备注"), Order(31), ReadOnly(false), Browsable(true),DefaultValue("")]
        public string Note
        {
            get { return note; }
            set { note = value; }
        }

        /// <summary>
        /// Values starts as a new collection instance, so a fresh object never returns null here;
        /// the setter accepts whatever a caller assigns, null included.
        /// </summary>
        private MetaStaticDictValuesCollectionPGModel values = new MetaStaticDictValuesCollectionPGModel();
        /// <summary>
        /// StaticDictValuesCollectionConverter controls how the collection appears in the grid.
        /// </summary>
        [Category("引用"), Description("静态字典值"),
        ChineseTitleAttribute("静态字典值"), TypeConverter(typeof(StaticDictValuesCollectionConverter)),
        Order(32), ReadOnly(false), Browsable(true),DefaultValue("")]
        public MetaStaticDictValuesCollectionPGModel Values
        {
            get { return values; }
            set { values = value; }
        }

        /// <summary>
        /// The factory is resolved at construction, as in MetaPropertyPGModel, and needs the same
        /// container setup.
        /// </summary>
        private Microsoft.Practices.EnterpriseLibrary.Validation.ValidatorFactory validateFactory
            = EnterpriseLibraryContainer.Current.GetInstance<ValidatorFactory>();
        /// <summary>
        /// 对静态字典信息进行校验
        /// </summary>
        /// <param name="errMessage"></param>
        /// <returns></returns>
        public bool Validate(out string errMessage)
        {
            bool ret = false;
            errMessage = "";
            Validator<MetaStaticDictClassPGModel> validate = validateFactory.CreateValidator<MetaStaticDictClassPGModel>();
            ValidationResults results = validate.Validate(this);
            // Unlike the property model, this method relies on the counter as well as on IsValid
            // to decide the result.
            if (!results.IsValid)
            {
                StringBuilder buffer = new StringBuilder();
                buffer.AppendLine("静态字典类校验存在问题：");
                buffer.AppendLine();
                int i = 1;
                foreach (ValidationResult result in results)
                {
                    buffer.AppendLine(string.Format(System.Globalization.CultureInfo.CurrentCulture, "(".PadLeft(5) + i + "){0}", result.Message));
                    i++;
                }
                // i starts at 1 and increases once per result, so i > 1 means at least one message
                // was written. If IsValid is false but no result was enumerated, the method
                // returns true with an empty errMessage.
                if (i > 1)
                {
                    buffer.AppendLine();
                    buffer.AppendLine("您只有修复上述问题后才能保存静态字典类信息！");
                    errMessage = buffer.ToString();
                } 
                else ret = true;
                
            }
            else ret = true;

            // true comes with an empty errMessage; false comes with the numbered list and the
            // closing instruction about saving.
            return ret;
        }
    }


    /// <summary>
    /// Grid model for one static dictionary value: code, name, sequence number, up to three value
    /// strings, a kind and a note, linked to its dictionary class through a hidden long.
    /// StaticDictValueConverter governs its display in the grid, and its Validate follows the same
    /// pattern as the dictionary class.
    /// </summary>
    [DefaultProperty("Name")]
    [TypeConverter(typeof(StaticDictValueConverter))]
    public class MetaStaticDictValuePGModel : CustomTypeDescriptor
    {
        private long iD = 0;

        [Browsable(false)]
        public long ID
        {
            get { return iD; }
            set { iD = value; }
        }

        private string code;

        /// <summary>
        /// Code and Name are checked by UniqueValidator with S_Static_DictValue, where the class
        /// model uses S_Static_DictClass.
        /// </summary>
        [Category("标识"), Description("编码"), DefaultValue(""),
        ChineseTitleAttribute("编码"), UniqueValidator("静态字典值", "编码", "Code", "S_Static_DictValue"),
        Order(2), ReadOnly(false), Browsable(true)]
        public string Code
        {
            get { return code; }
            set { code = value; }
        }
            

        private string name;

        [Category("标识"), Description("名称"), DefaultValue(""),
        ChineseTitleAttribute("名称"), UniqueValidator("静态字典值", "名称", "Name", "S_Static_DictValue"),
        Order(1), ReadOnly(false), Browsable(true)]
        public string Name
        {
            get { return name; }
            set { name = value; }
        }        

        private long no;

        /// <summary>
        /// ScopeValueValidator limits No to 1 to 9999, the same range as MetaPropertyPGModel.No.
        /// </summary>
        [Category("基本属性"), Description("序号"), DefaultValue(0L),
        ChineseTitleAttribute("序号"), ScopeValueValidator("序号", 1, 9999), Order(11), ReadOnly(false), Browsable(true)]
        public long No
        {
            get { return no; }
            set { no = value; }
        }

        private long staticDictClassID;

        /// <summary>
        /// StaticDictClassID links this value to its owning dictionary class. It is hidden from the
        /// grid, so code must set it.
        /// </summary>
        [Browsable(false)]
        public long StaticDictClassID
        {
            get { return staticDictClassID; }
            set { staticDictClassID = value; }
        }

        private long kindValue;

        /// <summary>
        /// KindValue has no custom editor, unlike MetaPropertyPGModel.Kind, so the grid edits it as
        /// a plain long.
        /// </summary>
        [Category("扩展属性"), Description("风格动作"), DefaultValue(0L),
        ChineseTitleAttribute("风格动作"),         
        Order(22), ReadOnly(false), Browsable(true), IgnoreNulls()]
        public long KindValue
        {
            get { return kindValue; }
            set { kindValue = value; }
        }

        
        private string value1;

        /// <summary>
        /// Value1 to Value3 are free strings with no validator, so Validate accepts any text in
        /// them.
        /// </summary>
        [Category("基本属性"), Description("值1"), DefaultValue(""),
        ChineseTitleAttribute("值1"), Order(12), ReadOnly(false), Browsable(true)]
        public string Value1
        {
            get { return value1; }
            set { value1 = value; }
        }
        

        private string value2;

        [Category("基本属性"), Description("值2"), DefaultValue(""),
        ChineseTitleAttribute("值2"), Order(13), ReadOnly(false), Browsable(true)]
        public string Value2
        {
            get { return value2; }
            set { value2 = value; }
        }
            
        
        private string value3;

        [Category("基本属性"), Description("值3"), DefaultValue(""),
        ChineseTitleAttribute("值3"), Order(14), ReadOnly(false), Browsable(true)]
        public string Value3
        {
            get { return value3; }
            set { value3 = value; }
        }

        
        private string note;

        [Category("扩展属性"), Description("备注"), DefaultValue(""),
        ChineseTitleAttribute("备注"), Editor(typeof(MultiLineTextEditor), typeof(System.Drawing.Design.UITypeEditor)),
        TextValidator("备注", true), Order(31), ReadOnly(false), Browsable(true)]
        public string Note
        {
            get { return note; }
            set { note = value; }
        }

        private Microsoft.Practices.EnterpriseLibrary.Validation.ValidatorFactory validateFactory
            = EnterpriseLibraryContainer.Current.GetInstance<ValidatorFactory>();

        /// <summary>
        /// 对静态字典值信息进行校验
        /// </summary>
        /// <param name="errMessage"></param>
        /// <returns></returns>
        public bool Validate(out string errMessage)
        {
            bool ret = false;
            errMessage = "";
            // A validator for MetaStaticDictValuePGModel is built on each call from the attributes
            // above, including both UniqueValidator checks.
            Validator<MetaStaticDictValuePGModel> validate = validateFactory.CreateValidator<MetaStaticDictValuePGModel>();
            ValidationResults results = validate.Validate(this);
            if (!results.IsValid)
            {
                StringBuilder buffer = new StringBuilder();
                buffer.AppendLine("静态字典值校验存在问题：");
                buffer.AppendLine();
                int i = 1;
                foreach (ValidationResult result in results)
                {
                    buffer.AppendLine(string.Format(System.Globalization.CultureInfo.CurrentCulture, "(".PadLeft(5) + i + "){0}", result.Message));
                    i++;
                }
                // As in the class model, i > 1 means at least one failure was listed; otherwise
                // the method returns true with an empty errMessage.
                if(i > 1)
                {
                    buffer.AppendLine();
                    buffer.AppendLine("您只有修复上述问题后才能保存静态字典值信息！");
                    errMessage = buffer.ToString();
                }
                else ret = true;
                
            }
            else ret = true;

            // true comes with an empty errMessage; false comes with the numbered list and the
            // closing instruction about saving the value.
            return ret;
        }
    }

    #endregion
}
