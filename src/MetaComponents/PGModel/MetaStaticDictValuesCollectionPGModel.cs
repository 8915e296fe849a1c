/*
 * Exposes a list of MetaStaticDictValuePGModel items to a property grid as if each item were its
 * own property. Items are held in the CollectionBase inner list, and the Properties list and the
 * indexer read them back by position. Through ICustomTypeDescriptor, GetProperties builds one
 * MetaStaticValueDescriptor per item, passing this collection and the item's index.
 * GetPropertyOwner hands this same collection back as the owner, so grid edits go through those
 * index-based descriptors.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
namespace BRIRARIA.InitComponents.MetaComponents.PGModel
{
    public class MetaStaticDictValuesCollectionPGModel : System.Collections.CollectionBase, ICustomTypeDescriptor
    {
        public void Add(MetaStaticDictValuePGModel property)
        {
            this.List.Add(property);
        }

        public void Remove(MetaStaticDictValuePGModel property)
        {
            this.List.Remove(property);
        }

        public void Remove(int index)
        {
            this.List.RemoveAt(index);
        }

        public void RemoveAll()
        {
            this.List.Clear();
        }

        /// <summary>
        /// The getter copies the items into a new List on every call, so adding to or removing from
        /// the returned list leaves this collection unchanged. The setter clears first and then
        /// re-adds each element in order. Assigning this collection's own Properties value
        /// therefore keeps the items, because it is a copy.
        /// </summary>
        [TypeConverter(typeof(StaticDictValueConverter))]
        public IList<MetaStaticDictValuePGModel> Properties
        {
            get
            {
                IList<MetaStaticDictValuePGModel> list = new List<MetaStaticDictValuePGModel>();
                for (int i = 0; i < this.List.Count; i++)
                {
                    list.Add(this.List[i] as MetaStaticDictValuePGModel);
                }
                return list;
            }
            set
            {
                RemoveAll();
                foreach (MetaStaticDictValuePGModel property in value)
                {
                    Add(property);
                }
            }
        }

        /// <summary>
        /// The indexer is read-only. An index outside 0..Count-1 throws from the inner list, and an
        /// item of another type comes back as null because of the as cast.
        /// </summary>
        public MetaStaticDictValuePGModel this[int index]
        {
            get
            {
                return List[index] as MetaStaticDictValuePGModel;
            }
        }

        #region ICustomTypeDescriptor 成员

        /// <summary>
        /// Each method in this region passes true to TypeDescriptor, which skips this instance's
        /// custom descriptor. Without it, these calls would come back into this class and recurse.
        /// </summary>
        public AttributeCollection GetAttributes()
        {
            return TypeDescriptor.GetAttributes(this, true);
        }

        public string GetClassName()
        {
            return TypeDescriptor.GetClassName(this, true);
        }

        public string GetComponentName()
        {
            return TypeDescriptor.GetComponentName(this, true);
        }

        public TypeConverter GetConverter()
        {
            return TypeDescriptor.GetConverter(this, true);
        }

        public EventDescriptor GetDefaultEvent()
        {
            return TypeDescriptor.GetDefaultEvent(this, true);
        }

        public PropertyDescriptor GetDefaultProperty()
        {
            return TypeDescriptor.GetDefaultProperty(this, true);
        }

        public object GetEditor(Type editorBaseType)
        {
            return TypeDescriptor.GetEditor(this, editorBaseType, true);
        }
         
        public EventDescriptorCollection GetEvents(Attribute[] attributes)
        {
            return TypeDescriptor.GetEvents(this, attributes, true);
        }

        public EventDescriptorCollection GetEvents()
        {
            return TypeDescriptor.GetEvents(this, true);
        }

        /// <summary>
        /// The attribute filter is ignored, so a filtered request gets the same one-per-item set as
        /// the unfiltered overload.
        /// </summary>
        public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            return GetProperties();
        }
        public PropertyDescriptorCollection GetProperties()
        {
            // Descriptors are tied to positions rather than to items. After an add or remove, the
            // grid has to call this again, or old descriptors will point at shifted indexes.
            PropertyDescriptorCollection pds = new PropertyDescriptorCollection(null);
            for (int i = 0; i < this.List.Count; i++)
            {
                BRIRARIA.InitComponents.MetaComponents.PGModel.CustomAttribute.MetaStaticValueDescriptor pd = new BRIRARIA.InitComponents.MetaComponents.PGModel.CustomAttribute.MetaStaticValueDescriptor(this, i);
                pds.Add(pd);
            }
            return pds;
        }

        public object GetPropertyOwner(PropertyDescriptor pd)
        {
            return this;
        }

        #endregion
    }
}
