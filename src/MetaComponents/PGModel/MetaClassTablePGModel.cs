/*
 * Describes one link between a meta class and a data table for the property grid. The class and
 * the table are chosen by ID through dropdown converters, and a sequence number and a multi-line
 * note are shown alongside them.
 */
using System.ComponentModel;
using System.Drawing.Design;

namespace BRIRARIA.InitComponents.MetaComponents.PGModel
{
    /// <summary>
    /// 类与表的属性网格类
    /// </summary>
    [DefaultProperty("TableID")]
    public class MetaClassTablePGModel : CustomTypeDescriptor
    {
        /// <summary>
        /// Identifier of the link record itself, separate from ClassID and TableID, which point at
        /// the linked class and table.
        /// </summary>
        private long iD;

        /// <summary>
        /// 标识ID
        /// </summary>
        public long ID
        {
            get { return iD; }
            set { iD = value; }
        }

        private long classID;

        /// <summary>
        /// The declared default is 0, so a link that has never been edited holds 0 for both the
        /// class and the table.
        /// </summary>
        [Browsable(true), ReadOnly(false)]
        [DefaultValue(0L)]
        [Category("标识"), Description("元类")]
        [ChineseTitle("元类"), Order(1)]
        [TypeConverter(typeof(MetaClassDropdownConverter))]
        /// <summary>
        /// 类ID
        /// </summary>
        public long ClassID
        {
            get { return classID; }
            set { classID = value; }
        }

        private long tableID;

        [Browsable(true), ReadOnly(false)]
        [DefaultValue(0L)]
        [Category("标识"), Description("数据表")]
        [ChineseTitle("数据表"), Order(2)]
        [TypeConverter(typeof(MetaTableDropdownConverter))]
        /// <summary>
        /// 表ID
        /// </summary>
        public long TableID
        {
            get { return tableID; }
            set { tableID = value; }
        }

        private long no;

        /// <summary>
        /// Int64Converter turns the grid's text into a long, so input that is not a number is
        /// rejected by the converter and never stored.
        /// </summary>
        [Browsable(true), ReadOnly(false)]
        [DefaultValue(0L)]
        [Category("基本属性"), Description("序号")]
        [ChineseTitle("序号"), Order(11)]
        [TypeConverter(typeof(Int64Converter))]
        /// <summary>
        /// 序号
        /// </summary>
        public long No
        {
            get { return no; }
            set { no = value; }
        }

        /// <summary>
        /// Backing store for Note; its editor attribute lets the grid open a multi-line text box
        /// for it.
        /// </summary>
        private string metaClassNote;

        [Browsable(true), ReadOnly(false)]
        [DefaultValue("")]
        [Category("扩展属性"), Description("备注")]
        [ChineseTitle("备注"), Order(22)]
        [Editor(typeof(MultiLineTextEditor), typeof(UITypeEditor))]
        /// <summary>
        /// 备注
        /// </summary>
        public string Note
        {
            get { return metaClassNote; }
            set { metaClassNote = value; }
        }
    }
}
