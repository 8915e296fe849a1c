/*
 * Checks static dictionaries end to end. SaveDictionary writes a dictionary class and its values
 * through the dictionary components. One test loads the class back through
 * Modal.DefaultModal.GetObject and MetaClassManager.ConvertStaticClassObjectToPGModel; the other
 * tries to save a second class under a name already taken.
 */
using System.Collections.Generic;
using BRIRARIA.InitComponents;
using BRIRARIA.InitComponents.MetaComponents;
using BRIRARIA.InitComponents.MetaComponents.PGModel;
using BRIRARIA.ToolUtilities;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BRIRARIA.InitComponents.Tests
{
    public class DictionaryTests
    {
        /// <summary>
        /// Saves a dictionary class, then its values numbered from 1, and returns the class's ID. A
        /// failed save fails the calling test at that step. The code is derived from the name's
        /// hash, so different names get different codes.
        /// </summary>
        internal static long SaveDictionary(string name, params string[] values)
        {
            MetaStaticDictClassPGModel dictionary = new MetaStaticDictClassPGModel();
            dictionary.Name = name;
            dictionary.Code = "dict_" + name.GetHashCode().ToString("x");
            StaticDictionaryClassComponent classComponent = new StaticDictionaryClassComponent(dictionary, 0);
            long affected;
            Assert.True(classComponent.SaveObject(out affected));
            for (int i = 0; i < values.Length; i++)
            {
                MetaStaticDictValuePGModel value = new MetaStaticDictValuePGModel();
                value.Name = values[i];
                value.Code = "value" + (i + 1);
                value.No = i + 1;
                Assert.True(new StaticDictionaryValueComponent(value, 0, classComponent.ID).SaveObject(out affected));
            }
            return classComponent.ID;
        }

        [Fact]
        public void SavedDictionaryLoadsBackWithItsValues()
        {
            long classID = SaveDictionary("颜色", "红", "绿");

            MetaStaticDictClassPGModel loaded = MetaClassManager.ConvertStaticClassObjectToPGModel(Modal.DefaultModal.GetObject(classID));

            Assert.Equal("颜色", loaded.Name);
            Assert.Equal(2, loaded.Values.Count);
            // Value IDs are expected to follow the class ID directly, as class+1 and class+2, in
            // save order.
            Assert.Equal(new[] { classID + 1, classID + 2 }, new[] { loaded.Values[0].ID, loaded.Values[1].ID });
            Assert.Equal(new[] { "红", "绿" }, new[] { loaded.Values[0].Name, loaded.Values[1].Name });
            // Codes saved as 'value1' and 'value2' are expected back upper-cased.
            Assert.Equal(new[] { "VALUE1", "VALUE2" }, new[] { loaded.Values[0].Code, loaded.Values[1].Code });
            Assert.Equal(new[] { 1L, 2L }, new[] { loaded.Values[0].No, loaded.Values[1].No });
        }

        [Fact]
        public void SecondDictionaryUnderTheSameNameIsRefused()
        {
            SaveDictionary("尺寸");
            MetaStaticDictClassPGModel again = new MetaStaticDictClassPGModel();
            again.Name = "尺寸";
            again.Code = "other";

            long affected;
            // A class with the same name but a different code must be refused, leaving only the
            // first row named 尺寸.
            Assert.False(new StaticDictionaryClassComponent(again, 0).SaveObject(out affected));
            Assert.Single(DBManager.GetIDSBySql("SELECT ID FROM S_Static_DictClass WHERE NAME='尺寸'"));
        }
    }
}
