/*
 * Exposes a list of MetaPropertyPGModel items to a property grid as if each item were a property
 * of one object. CollectionBase supplies the storage, and the typed Add, Remove and indexer all go
 * through its List wrapper. The ICustomTypeDescriptor members delegate to TypeDescriptor for
 * everything except properties. GetProperties returns one MetaPropertyDescriptor per list
 * position, with the collection itself as owner, and Properties gives a copied, typed view that
 * can also replace the whole contents.
 */
using BRIRARIA.InitComponents.MetaComponents.PGModel.CustomAttribute;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace BRIRARIA.InitComponents.MetaComponents.PGModel
{
    /// <summary>
    /// 元数据属性集合
    /// </summary>
    public class MetaPropertiesCollectionPGModel : CollectionBase, ICustomTypeDescriptor
    {
        /// <summary>
        /// 添加属性
        /// </summary>
        /// <param name="property">属性</param>
        public void Add(MetaPropertyPGModel property)
        {
            // Goes through CollectionBase's List, so a null item throws ArgumentNullException, and
            // the same item can be added more than once.
            List.Add(property);
        }

        /// <summary>
        /// 移除属性
        /// </summary>
        /// <param name="property">属性</param>
        public void Remove(MetaPropertyPGModel property)
        {
            // Removes only the first matching item. CollectionBase throws ArgumentException if the
            // item is not in the list.
            List.Remove(property);
        }

        /// <summary>
        /// 移除属性
        /// </summary>
        /// <param name="index">下标</param>
        public void Remove(int index)
        {
            List.RemoveAt(index);
        }

        /// <summary>
        /// 移除全部属性
        /// </summary>
        public void RemoveAll()
        {
            // Removes one index at a time from the end, so no remaining element shifts. Each
            // removal also runs CollectionBase's OnRemove hooks, which Clear would skip.
            for (int i = List.Count - 1; i >= 0; i--)
            {
                List.RemoveAt(i);
            }
        }

        /// <summary>
        /// 按下标获取属性
        /// </summary>
        /// <param name="index">下标</param>
        /// <returns>属性</returns>
        public MetaPropertyPGModel this[int index]
        {
            get
            {
                // Returns null rather than throwing if the element at that index is not a
                // MetaPropertyPGModel. An index outside 0..Count-1 throws.
                return List[index] as MetaPropertyPGModel;
            }
        }

        #region ICustomTypeDescriptor Members
        public AttributeCollection GetAttributes()
        {
            // Passing true makes TypeDescriptor skip this class's own ICustomTypeDescriptor
            // members, which would otherwise call straight back into these methods.
            return TypeDescriptor.GetAttributes(this, true);
        }

        /// <summary>
        /// 重写获取类名方法
        /// </summary>
        /// <returns>类名</returns>
        public string GetClassName()
        {
            return TypeDescriptor.GetClassName(this, true);
        }

        /// <summary>
        /// 重写获取组件名称方法
        /// </summary>
        /// <returns>组件名称</returns>
        public string GetComponentName()
        {
            return TypeDescriptor.GetComponentName(this, true);
        }

        /// <summary>
        /// 重写获取转换器方法
        /// </summary>
        /// <returns>转换器对象</returns>
        public TypeConverter GetConverter()
        {
            return TypeDescriptor.GetConverter(this, true);
        }

        /// <summary>
        /// 重写获取事件方法
        /// </summary>
        /// <returns>事件对象</returns>
        public EventDescriptor GetDefaultEvent()
        {
            return TypeDescriptor.GetDefaultEvent(this, true);
        }

        /// <summary>
        /// 重写获取默认属性
        /// </summary>
        /// <returns>属性类型</returns>
        public PropertyDescriptor GetDefaultProperty()
        {
            return TypeDescriptor.GetDefaultProperty(this, true);
        }

        /// <summary>
        /// 重写获取编辑类方法
        /// </summary>
        /// <param name="editorBaseType">编辑的类</param>
        /// <returns>编辑类</returns>
        public object GetEditor(Type editorBaseType)
        {
            return TypeDescriptor.GetEditor(this, editorBaseType, true);
        }

        /// <summary>
        /// 重写获取事件集合方法
        /// </summary>
        /// <param name="attributes">属性数组</param>
        /// <returns>事件描述集</returns>
        public EventDescriptorCollection GetEvents(Attribute[] attributes)
        {
            return TypeDescriptor.GetEvents(this, attributes, true);
        }

        /// <summary>
        /// 重写获取扩展事件方法
        /// </summary>
        /// <returns>事件描述集</returns>
        public EventDescriptorCollection GetEvents()
        {
            return TypeDescriptor.GetEvents(this, true);
        }

        /// <summary>
        /// 获取属性描述集
        /// </summary>
        /// <param name="attributes">属性特性数组</param>
        /// <returns>属性描述集</returns>
        public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            // The attribute filter is ignored, so callers get every item whatever they ask for.
            return GetProperties();
        }

        /// <summary>
        /// 获取属性描述集
        /// </summary>
        /// <returns>属性描述集</returns>
        public PropertyDescriptorCollection GetProperties()
        {
            PropertyDescriptorCollection collection = new PropertyDescriptorCollection(null);
            // Descriptors are built fresh on each call and identified by position; for example,
            // three items yield descriptors for indexes 0, 1 and 2.
            for (int index = 0; index < List.Count; index++)
            {
                MetaPropertyDescriptor mpd = new MetaPropertyDescriptor(this, index);
                collection.Add(mpd);
            }
            return collection;
        }

        /// <summary>
        /// 获取属性的所有者
        /// </summary>
        /// <param name="pd">属性描述</param>
        /// <returns>属性所有者</returns>
        public object GetPropertyOwner(PropertyDescriptor pd)
        {
            // Every descriptor gets the collection as its owner, whatever pd is.
            return this;
        }
        #endregion

        /// <summary>
        /// 属性列表
        /// </summary>
        [TypeConverter(typeof(MetaPropertyConverter))]
        public IList<MetaPropertyPGModel> Properties
        {
            get
            {
                // Builds a new list on each read, so changing the result leaves the collection
                // untouched. Elements that are not MetaPropertyPGModel appear as null.
                IList<MetaPropertyPGModel> properties = new List<MetaPropertyPGModel>();
                for (int i = 0; i < List.Count; i++)
                {
                    properties.Add(List[i] as MetaPropertyPGModel);
                }
                return properties;
            }

            set
            {
                // Empties the collection before reading value. Assigning the collection's own
                // Properties result still works, because that result is a separate copy. A null
                // value throws only after the existing items are gone.
                RemoveAll();
                foreach (MetaPropertyPGModel property in value)
                {
                    Add(property);
                }
            }
        }

    }
}
