/*
 * Checks how MetaClassManager moves class and dictionary designs between the framework object
 * store and property-grid models. It loads saved rows back into models, builds default models for
 * new entries, and turns models into MainObject rows that are not saved yet. SaveClass saves a
 * design through Design.Components and copies the stored ID into the model, so a test can fetch
 * the class row with Modal.DefaultModal.GetObject. The tests share one database, so each one uses
 * its own class code, and the last test relies on each saved class claiming the next ID-space
 * block.
 */
using System.Drawing;
using BRIRARIA.InitComponents.MetaComponents;
using BRIRARIA.InitComponents.MetaComponents.PGModel;
using BRIRARIA.ToolUtilities;
using Xunit;

namespace BRIRARIA.InitComponents.Tests
{
    public class ManagerTests
    {
        /// <summary>
        /// Saves a new class design and returns it with BaseModel.ID set to the stored class ID; if
        /// SaveModel reports failure the test stops here.
        /// </summary>
        private static MetaClassPGModel SaveClass(string code)
        {
            MetaClassPGModel pg = Design.NewClass(code);
            // A 5 by 3 icon gives the load test a size to compare after the round trip.
            pg.BaseModel.Icon = new Bitmap(5, 3);
            MetaObjectModel model = Design.Components(pg);
            Assert.True(model.SaveModel());
            // This copy lets callers pass saved.BaseModel.ID to GetObject, as the load test does.
            pg.BaseModel.ID = model.ClassModel.ID;
            return pg;
        }

        [Fact]
        public void LoadDataAndLoadCompleteDataReturnTheSavedDesign()
        {
            MetaClassPGModel saved = SaveClass("Load");
            MainObject classObject = Modal.DefaultModal.GetObject(saved.BaseModel.ID);

            // Both loaders go through the same checks, so the parts they share (base info, ID
            // space, parent, table, properties, fields) must agree; only the complete loader is
            // then checked for the relation and method parts.
            foreach (MetaClassPGModel loaded in new[] { MetaClassManager.LoadData(classObject), MetaClassManager.LoadCompleteDataOfMetaClass(classObject) })
            {
                Assert.Equal("类Load", loaded.BaseModel.Name);
                Assert.Equal(new Size(5, 3), loaded.BaseModel.Icon.Size);
                Assert.Equal(saved.IDSpaceModel.MinValue, loaded.IDSpaceModel.MinValue);
                Assert.Equal(100002000000000003, loaded.InheritorModel.FatherClass);
                Assert.Equal("T_Load", loaded.TableModel.Name);
                Assert.Equal(new[] { "P1", "P2" }, new[] { loaded.PropertyModel[0].Name, loaded.PropertyModel[1].Name });
                Assert.Equal(new[] { "P1", "P2" }, new[] { loaded.FieldModel[0].Name, loaded.FieldModel[1].Name });
            }
            MetaClassPGModel complete = MetaClassManager.LoadCompleteDataOfMetaClass(classObject);
            Assert.Equal("5", complete.RelationModel.DestRelationTable);
            Assert.Equal("Load关联", complete.RelationModel.Name);
            Assert.Equal("arg", complete.MethodModel.ParameterName);

            // Finds the stored property row for P2 by class ID and name, takes the first ID, and
            // rebuilds a field model from that row.
            long propertyID = DBManager.GetIDSFromTable("S_CF_Property", "CLASSID=" + saved.BaseModel.ID + " AND NAME='P2'")[0];
            MetaFieldPGModel field = MetaClassManager.GetMetaFieldObject(Modal.DefaultModal.GetObject(propertyID));
            Assert.Equal("P2", field.Name);
            Assert.True(field.ID > 0);
        }

        [Fact]
        public void DictionaryClassLoadsWithItsValues()
        {
            long classID = DictionaryTests.SaveDictionary("季节", "春", "夏");

            MetaStaticDictClassPGModel loaded = MetaClassManager.ConvertDictClassObjectToPGModel(Modal.DefaultModal.GetObject(classID));

            Assert.Equal("季节", loaded.Name);
            Assert.Equal(new[] { "春", "夏" }, new[] { loaded.Values[0].Name, loaded.Values[1].Name });
            // Each loaded value keeps the ID of the dictionary class it belongs to.
            Assert.Equal(classID, loaded.Values[1].StaticDictClassID);
        }

        [Fact]
        public void DefaultsForNewModels()
        {
            Assert.Equal(100009100001000002, MetaClassManager.LoadDefaultDataOfMetaBaseObject().ClassType);

            MetaIDSpacePGModel idSpace = MetaClassManager.LoadDefaultDataOfIDSpaceObject();
            string message;
            Assert.True(idSpace.Validate(out message), message);
            // A fresh ID space starts with its current value at the minimum.
            Assert.Equal(idSpace.MinValue, idSpace.CurrentValue);

            Assert.Equal("T_", MetaClassManager.LoadDefaultDataOfTableObject().Prefix);
            // The argument is the number of existing entries, and the new entry's No is one past
            // it: 3 gives 4 here, and 5 gives 6 for the dictionary value below.
            MetaPropertyPGModel property = MetaClassManager.LoadDefaultDataOfPropertyObject(3);
            Assert.Equal(4, property.No);
            Assert.Equal(100009100003000002, property.DataType);
            Assert.Equal(100009100002000002, property.ReadOnly);
            MetaFieldPGModel field = MetaClassManager.LoadDefaultDataOfFieldObject();
            Assert.Equal(100, field.Length);
            Assert.Equal(100009100002000001, field.IsNull);
            // A default dictionary class has no value list at all, while a loaded dictionary
            // without values has an empty list, as the empty-dictionary test shows.
            Assert.Null(MetaClassManager.LoadDefaultDataOfStaticClassObject().Values);
            Assert.Equal(6, MetaClassManager.LoadDefaultDataOfStaticValueObject(5).No);
        }

        [Fact]
        public void ModelsBecomeUnsavedFrameworkObjects()
        {
            MetaClassPGModel pg = Design.NewClass("Convert");

            // Conversions only build rows, so the relation row has no ID yet.
            MainObject relation = MetaClassManager.ConvertPGModelToRelationObject(pg.RelationModel);
            Assert.Equal("5", relation["RELATIONTABLE"]);
            Assert.Equal("6", relation["RELATIONFIELD"]);
            Assert.Null(relation["ID"]);
            MainObject baseObject = MetaClassManager.ConvertPGModelToBaseModelObject(pg.BaseModel, 42);
            Assert.Equal(42L, baseObject["IDSPACEID"]);
            Assert.Equal("rule-Convert", baseObject["VALIDRULER"]);
            MainObject property = MetaClassManager.ConvertPGModelToPropertyObject(7, "t_convert", pg.PropertyModel[0]);
            Assert.Equal("P1", property["CODE"]);
            // The table name is stored upper-cased, so "t_convert" becomes "T_CONVERT".
            Assert.Equal("T_CONVERT", property["TABLENAME"]);
            pg.TableModel.Note = "表备注";
            // The NAME column is expected to read "T_T_Convert", with the prefix placed ahead of
            // the model's name.
            Assert.Equal("T_T_Convert", MetaClassManager.ConvertPGModelToTableObject(pg.TableModel)["NAME"]);
            Assert.Equal("表备注", MetaClassManager.ConvertPGModelToTableObject(pg.TableModel)["NOTE"]);
            Assert.Equal(9L, MetaClassManager.ConvertPGModelToFieldObject(9, pg.FieldModel[0])["TABLEID"]);
            Assert.Equal(100002000000000003, MetaClassManager.ConvertPGModelToInheritObject(pg.InheritorModel, 1)["PARENTID"]);
            Assert.Equal(pg.IDSpaceModel.MinValue, MetaClassManager.ConvertPGModelToIDSpaceObject(pg.IDSpaceModel)["MINVALUE"]);
            // The second argument ends up as TABLEID, so the arguments 4 and 5 give a row whose
            // TABLEID is 5.
            Assert.Equal(5L, MetaClassManager.ConvertPGModelToClassTableObject(4, 5)["TABLEID"]);
        }

        [Fact]
        public void AClassWithoutIDSpaceTableOrPropertiesLoadsEmptyModels()
        {
            MetaClassPGModel pg = Design.NewClass("Bare");
            // The class still saves with no ID space model, and its ID is read from component.ID
            // rather than from the out value.
            pg.IDSpaceModel = null;
            MetaClassModelComponent component = new MetaClassModelComponent(pg, null);
            long id;
            component.SaveObject(out id);
            MainObject classObject = Modal.DefaultModal.GetObject(component.ID);

            MetaClassPGModel loaded = MetaClassManager.LoadData(classObject);

            // A class saved without ID space, table or properties loads with a null ID space, a
            // table model whose name is null, empty property and field lists, and no relation
            // model.
            Assert.Null(MetaClassManager.GetMetaIDSpaceObject(classObject));
            Assert.Null(loaded.TableModel.Name);
            Assert.Equal(0, loaded.PropertyModel.Count);
            Assert.Equal(0, loaded.FieldModel.Count);
            Assert.Null(MetaClassManager.LoadCompleteDataOfMetaClass(classObject).RelationModel);
        }

        [Fact]
        public void DictionaryWithoutValuesLoadsNoValues()
        {
            long classID = DictionaryTests.SaveDictionary("空字典");

            Assert.Equal(0, MetaClassManager.ConvertDictClassObjectToPGModel(Modal.DefaultModal.GetObject(classID)).Values.Count);
        }

        [Fact]
        public void ReturnNewIDSpaceMovesOnAfterAClassTakesThePrefix()
        {
            // Each saved class takes the next block of 10^12 IDs: if the default minimum was X
            // before saving, it is X + 1,000,000,000,000 afterwards.
            long before = MetaClassManager.LoadDefaultDataOfIDSpaceObject().MinValue;
            SaveClass("Prefix");

            Assert.Equal(before + 1000000000000L, MetaClassManager.LoadDefaultDataOfIDSpaceObject().MinValue);
        }
    }
}
