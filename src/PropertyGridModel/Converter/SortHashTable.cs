/*
 * Hashtable that also keeps its keys in insertion order. Add, Remove and Clear update both stores,
 * and Keys returns the ordered list, while lookups and GetEnumerator still follow the base table's
 * own order.
 */
using System.Collections;

namespace BRIRARIA.InitComponents.PropertyGridModel.Converter
{
    public class SortHashTable : Hashtable
    {
        private ArrayList keys = new ArrayList();
        public SortHashTable()
        { 
         
        }
        public override void Add(object key, object value)
        { 
            // base.Add runs first, so a duplicate key throws before it can be recorded twice in
            // the order list.
            base.Add(key, value);
            keys.Add(key);
        }
        public override ICollection Keys
        {
            get
            {
                return keys;
            }
        }
        public override void Clear()
        { 
            base.Clear();
            keys.Clear();
        }
        public override void Remove(object key)
        { 
            base.Remove(key);
            keys.Remove(key);
        }
        public override IDictionaryEnumerator GetEnumerator()
        {
            return base.GetEnumerator();
        }
    }
}
