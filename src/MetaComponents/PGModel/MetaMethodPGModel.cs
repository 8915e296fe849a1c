/*
 * Holds the editable fields of one calculation method for a property grid: name, code, owning
 * class, method type, a single parameter name and type, and a note. Every property is a plain
 * get/set over a private string field with no checks, so any value, including null, is accepted.
 * ID is hidden from the grid. The attributes supply category, description, title and Order values
 * for display.
 */
using BRIRARIA.InitComponents.MetaComponents.PGModel.CustomAttribute;
using System.ComponentModel;
using System.Drawing.Design;

namespace BRIRARIA.InitComponents.MetaComponents.PGModel
{
    /// <summary>
    ///  计算方法PropertyGrid模型类
    /// </summary>
    [DefaultProperty("Name")]
    public class MetaMethodPGModel : CustomTypeDescriptor
    {
        /// <summary>
        /// 创建字段
        /// </summary>
        private long iD = 0;

        /// <summary>
        /// Not browsable, so the grid neither shows nor edits it. It starts at 0 until code assigns
        /// it.
        /// </summary>
        [Browsable(false)]
        public long ID
        {
            get { return iD; }
            set { iD = value; }
        }

        /// <summary>
        /// 编码
        /// </summary>
        private string code;       
        [ReadOnly(false)]
        [Browsable(true)]
        [DefaultValue("")]
        [ChineseTitle("编码")]
        [Order(2)]
        [Category("标识")]
        [Description("编码")]
        public string Code
        {
            get { return code; }
            set { code = value; }
        }

        /// <summary>
        /// 名称
        /// </summary>
        private string name;
        /// <summary>
        /// DefaultValue("") does not initialise the field, which starts as null. A new instance
        /// therefore differs from the declared default until a string is assigned.
        /// </summary>
        [Browsable(true)]
        [DefaultValue("")]
        [Order(1)]
        [Category("标识")]
        [Description("名称")]
        [ReadOnly(false)]
        [ChineseTitle("名称")]
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        private string metaClass;
        /// <summary>
        /// Stored as free text in metaClass, and nothing here checks it against existing classes.
        /// It shares Order 11 with MethodType.
        /// </summary>
        [Category("标识")]
        [DefaultValue("")]
        [Order(11)]
        [ChineseTitle("元类")]
        [Description("元类")]
        [ReadOnly(false)]
        [Browsable(true)]
        public string ClassID
        {
            get { return metaClass; }
            set { metaClass = value; }
        }

        private string methodType;
        [Category("基本属性")]
        [ReadOnly(false)]
        [DefaultValue("")]
        [Order(11)]
        [ChineseTitle("方法类型")]
        [Description("方法类型")]
        [Browsable(true)]
        public string MethodType
        {
            get { return methodType; }
            set { methodType = value; }
        }

        

        private string parameterName;
     
        [Browsable(true)]
        [DefaultValue("")]
        [ReadOnly(false)]
        [ChineseTitle("参数名称")]
        [Order(12)]
        [Category("基本属性")]
        [Description("参数名称")]
        public string ParameterName
        {
            get { return parameterName; }
            set { parameterName = value; }
        }

        private string parameterType;
        [Description("参数类型")]
        [ChineseTitle("参数类型")]
        [Category("基本属性")]
        [ReadOnly(false)]
        [Browsable(true)]
        [DefaultValue("")]
        [Order(13)]
        public string ParameterType
        {
            get { return parameterType; }
            set { parameterType = value; }
        }

        private string note;        
        [Order(21)]
        [ReadOnly(false)]
        [Category("扩展属性")]
        [Description("备注")]
        [DefaultValue("")]
        [Browsable(true)]
        [ChineseTitle("备注")]
        public string Note
        {
            get { return note; }
            set { note = value; }
        }

    }
}
