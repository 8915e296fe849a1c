/*
 * One drop-down choice: Name is the text the grid shows, and Tag is the numeric id the property
 * stores.
 */
namespace BRIRARIA.InitComponents.MetaComponents.PGModel
{
    /// <summary>
    /// 下拉列表项
    /// </summary>
    public class DropdownObject
    {
        private string name;

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        private long tag;

        public long Tag
        {
            get { return tag; }
            set { tag = value; }
        }
    }
}
