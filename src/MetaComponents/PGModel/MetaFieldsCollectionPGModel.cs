/*
 * Keeps an ordered list of field models and presents it to the property grid as an object whose
 * properties are its items. GetProperties creates one MetaFieldDescriptor per position, and the
 * other ICustomTypeDescriptor members defer to TypeDescriptor's default lookup for this instance.
 * The Fields property exposes the same items as a typed list, copying them out on read and
 * replacing the whole content on write.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace BRIRARIA.InitComponents.MetaComponents.PGModel
{
    /// <summary>
    /// 字段属性网格集合
    /// </summary>
    public class MetaFieldsCollectionPGModel : CollectionBase, ICustomTypeDescriptor
    {
        #region 操作属性
        public void Add(MetaFieldPGModel property)
        {
            this.List.Add(property);
        }
        public void Remove(MetaFieldPGModel property)
        {
            this.List.Remove(property);
        }
        public void Remove(int index)
        {
            this.List.RemoveAt(index);
        }
        public void RemoveAll()
        {
            // Removes from the last index downward so the lower indices stay valid while the list
            // shrinks. On an empty list the loop does nothing.
            for (int i = List.Count - 1; i >= 0; i--)
                List.RemoveAt(i);
        }

        //Indexer
        public MetaFieldPGModel this[int index]
        {
            // The as cast yields null instead of throwing when a slot holds something other than a
            // MetaFieldPGModel. An index out of range throws from the underlying list.
            get { return List[index] as MetaFieldPGModel; }
        }
        #endregion
        #region ICustomTypeDescriptor函数实现

        public AttributeCollection GetAttributes()
        {
            // Passing true skips any custom type descriptor, which keeps these calls from
            // re-entering this class's own ICustomTypeDescriptor implementation.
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

        public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            // The attribute filter is ignored, so filtered and unfiltered requests return the same
            // per-item descriptors.
            return GetProperties();
        }

        public PropertyDescriptorCollection GetProperties()
        {
            PropertyDescriptorCollection pds = new PropertyDescriptorCollection(null);
            for (int i = 0; i < this.List.Count; i++)
            {
                // Descriptors are rebuilt from the current count on every call, and each one holds
                // this collection and its index i.
                CustomAttribute.MetaFieldDescriptor pd = new CustomAttribute.MetaFieldDescriptor(this, i);
                pds.Add(pd);
            }
            return pds;
        }

        public object GetPropertyOwner(PropertyDescriptor pd)
        {
            return this;
        } 
        #endregion

        /// <summary>
        /// 数据字段集合
        /// </summary>
        [TypeConverter(typeof(MetaFieldConverter))]
        public IList<MetaFieldPGModel> Fields
        {
            get
            {
                // Returns a new list, so adding to it or removing from it does not change the
                // collection; the items themselves are the same objects.
                IList<MetaFieldPGModel> models = new List<MetaFieldPGModel>();
                for (int i=0; i<this.List.Count; i++)
                {
                    models.Add(this.List[i] as MetaFieldPGModel);
                }
                return models;
            }
            set
            {
                // Clears the collection first, then adds each item in order. A null value empties
                // the collection and then throws when foreach reads it. Because the getter returns
                // a copy, assigning Fields its own value keeps the items.
                RemoveAll();
                foreach (MetaFieldPGModel field in value)
                {
                    Add(field);
                }
            }
        }
    }
}
