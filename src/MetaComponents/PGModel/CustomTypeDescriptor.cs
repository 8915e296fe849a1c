/*
 * Lets a class describe itself to a property grid with its properties in a chosen order. Most
 * ICustomTypeDescriptor queries are passed back to TypeDescriptor for this object. The two
 * GetProperties overloads instead list the object's properties and wrap each in a
 * CustomPropertyDescriptor. Each property gets an order number, taken from its OrderAttribute or
 * numbered 99, 100, ... for those without one, and the list is returned sorted on that number. The
 * parameterless overload keeps its result in a field and returns it on every later call, while the
 * overload taking attributes rebuilds the list each time.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;

using BRIRARIA.ToolUtilities;

namespace BRIRARIA.InitComponents.MetaComponents.PGModel
{
    public class CustomTypeDescriptor : ICustomTypeDescriptor
    {
        /// <summary>
        /// Cache for the parameterless GetProperties; it is filled on the first call and never
        /// reset, so the properties are listed once per instance.
        /// </summary>
        private PropertyDescriptorCollection properties;

        public AttributeCollection GetAttributes()
        {
            // The true argument (noCustomTypeDesc) makes TypeDescriptor bypass this
            // ICustomTypeDescriptor implementation and use reflection, which avoids calling back
            // into this same method.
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
            // With a null attribute array the result is null rather than the unfiltered event
            // list.
            if (attributes != null)
                return TypeDescriptor.GetEvents(this, attributes, true);
            else return null;
        }

        public EventDescriptorCollection GetEvents()
        {
            return TypeDescriptor.GetEvents(this, true);
        }

        public object GetPropertyOwner(PropertyDescriptor pd)
        {
            // The grid resolves every listed property against this instance.
            return this;
        }


        public PropertyDescriptorCollection GetProperties(System.Attribute[] attributes)
        {
            // Properties without an OrderAttribute get 99, 100, 101, ... in the order
            // TypeDescriptor lists them, which places them after explicitly ordered ones as long
            // as those use numbers below 99.
            int tmpOrderNo = 99;
            //按特性筛选的集合随特性而变，不用 GetProperties() 缓存的集合
            PropertyDescriptorCollection properties = null;
            IList<PropertySortModel> pList = new List<PropertySortModel>();
            //重新构建属性集合
            PropertyDescriptorCollection pdcSorted = new PropertyDescriptorCollection(null);

            //如果属性的集合为空的话就对属性的集合赋值
            if (properties == null)
            {
                // Only properties carrying the given attributes are returned; passing true keeps
                // the lookup from re-entering this class.
                PropertyDescriptorCollection pdc = TypeDescriptor.GetProperties(this, attributes, true);
                properties = new PropertyDescriptorCollection(null);
                foreach (PropertyDescriptor pd in pdc)
                {
                    properties.Add(new CustomPropertyDescriptor(pd));
                    bool flag = false;
                    foreach (System.Attribute ab in pd.Attributes)
                    {
                        // The number from the OrderAttribute becomes the sort key, e.g.
                        // [OrderAttribute(3)] gives 3.
                        if (ab is OrderAttribute)
                        {
                            PropertySortModel psm = new PropertySortModel();
                            psm.OrderNo = (((OrderAttribute)ab).OrderNO);
                            psm.Pd = new CustomPropertyDescriptor(pd);
                            pList.Add(psm);
                            flag = true;
                        }
                    }
                    if (!flag)
                    {
                        PropertySortModel psm = new PropertySortModel();
                        psm.OrderNo = (tmpOrderNo);
                        psm.Pd = new CustomPropertyDescriptor(pd);
                        pList.Add(psm);
                        tmpOrderNo++;
                    }
                }
                //排序
                ObjectCollectionSort<PropertySortModel> sorter = new ObjectCollectionSort<PropertySortModel>(pList, "OrderNo", true);
                // Example: properties A (order 2), B (none) and C (order 1) reach the sorter with
                // keys 2, 99 and 1 and are returned in key order.
                IList<PropertySortModel> pSortedList = sorter.Sort();
                foreach (PropertySortModel tmpPSM in pSortedList)
                {
                    pdcSorted.Add(tmpPSM.Pd);
                }
                // The sorted collection replaces the one filled above, so only the sorted wrappers
                // are returned.
                properties = pdcSorted;
            }
            //返回属性的集合
            return properties;
        }

        public PropertyDescriptorCollection GetProperties()
        {
            int tmpOrderNo = 99;
            IList<PropertySortModel> pList = new List<PropertySortModel>();
            PropertyDescriptorCollection pdcSorted = new PropertyDescriptorCollection(null);

            // The list is built only while the cache is empty; later calls go straight to
            // returning the cached collection.
            if (properties == null)
            {
                PropertyDescriptorCollection pdc = TypeDescriptor.GetProperties(this, true);
                properties = new PropertyDescriptorCollection(null);
                foreach (PropertyDescriptor pd in pdc)
                {
                    properties.Add(new CustomPropertyDescriptor(pd));
                    bool flag = false;
                    foreach (System.Attribute ab in pd.Attributes)
                    {
                        if (ab is OrderAttribute)
                        {
                            PropertySortModel psm = new PropertySortModel();
                            psm.OrderNo = (((OrderAttribute)ab).OrderNO);
                            psm.Pd = new CustomPropertyDescriptor(pd);
                            pList.Add(psm);
                            flag = true;
                        }
                    }
                    if (!flag)
                    {
                        PropertySortModel psm = new PropertySortModel();
                        psm.OrderNo = (tmpOrderNo);
                        psm.Pd = new CustomPropertyDescriptor(pd);
                        pList.Add(psm);

                        // The counter advances only for unordered properties, so no two of them
                        // share a generated key.
                        tmpOrderNo++;
                    }

                }
                //排序
                ObjectCollectionSort<PropertySortModel> sorter = new ObjectCollectionSort<PropertySortModel>(pList, "OrderNo", true);
                IList<PropertySortModel> pSortedList = sorter.Sort();
                foreach (PropertySortModel tmpPSM in pSortedList)
                {
                    pdcSorted.Add(tmpPSM.Pd);
                }
                properties = pdcSorted;
            }
            return properties;
        }
    }
}
