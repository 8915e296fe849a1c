/*
 * Exercises the design components against a live database. Each test builds a class design with
 * Design, saves it with SaveModel or with a single component's SaveObject, then reads the rows and
 * ID-space counters back with plain SQL through Design.Count. Component IDs are read before
 * saving, because Design.Components hands them from one component to the next at construction. The
 * tests share tables and named ID-space rows, so a test that changes shared rows (renaming an ID
 * space, adding a trigger) undoes the change in a finally block. They also rely on the
 * assembly-wide setting in DictionaryTests that runs tests one at a time.
 */
using System;
using BRIRARIA.InitComponents.MetaComponents;
using BRIRARIA.InitComponents.MetaComponents.PGModel;
using BRIRARIA.ToolUtilities;
using Xunit;

namespace BRIRARIA.InitComponents.Tests
{
    public class ComponentTests
    {
        [Fact]
        public void SaveModelWritesEveryRowWithIDsFromTheirSpaces()
        {
            MetaObjectModel model = Design.Components(Design.NewClass("Order"));
            // The class and table IDs exist before anything is written, because Design.Components
            // has already passed them on to the other components. The rows checked below must
            // carry these IDs.
            long classID = model.ClassModel.ID;
            long tableID = model.TableModel.ID;

            Assert.True(model.SaveModel());

            long idSpaceID = model.IdSpaceModel.ID;
            Assert.Equal(1, Design.Count("SELECT COUNT(*) FROM S_CF_IDSpace WHERE ID=" + idSpaceID + " AND CLASSID=" + classID));
            Assert.Equal(1, Design.Count("SELECT COUNT(*) FROM S_CF_Class WHERE ID=" + classID + " AND IDSPACEID=" + idSpaceID + " AND VALIDRULER='rule-Order'"));
            // The parent ID, the validation rule and the relation note are the values
            // Design.NewClass put into the design, so matching rows show that the design's own
            // values reached the database.
            Assert.Equal(1, Design.Count("SELECT COUNT(*) FROM S_CF_Inheritor WHERE CLASSID=" + classID + " AND PARENTID=100002000000000003"));
            Assert.Equal(1, Design.Count("SELECT COUNT(*) FROM S_CF_Relation WHERE CLASSID=" + classID + " AND NOTE='关联备注'"));
            // Two properties and two fields are expected, one of each per loop pass in NewClass,
            // plus the single method.
            Assert.Equal(2, Design.Count("SELECT COUNT(*) FROM S_CF_Property WHERE CLASSID=" + classID));
            Assert.Equal(1, Design.Count("SELECT COUNT(*) FROM S_CF_Method WHERE CLASSID=" + classID));
            Assert.Equal(1, Design.Count("SELECT COUNT(*) FROM S_Class_Table WHERE CLASSID=" + classID + " AND TABLEID=" + tableID));
            Assert.Equal(2, Design.Count("SELECT COUNT(*) FROM S_CF_Field WHERE TABLEID=" + tableID));

            // Saving must move each named ID space's CURRENTVALUE onto the last ID it issued. For
            // properties and fields two IDs were issued, so the expected value is the larger one,
            // found with MAX(ID). With a single method row, that row's own ID is expected.
            Assert.Equal(idSpaceID, Design.CurrentValue("ID空间"));
            Assert.Equal(classID, Design.CurrentValue("元类ID空间"));
            Assert.Equal(tableID, Design.CurrentValue("实体表ID空间"));
            Assert.Equal(Design.Count("SELECT MAX(ID) FROM S_CF_Property WHERE CLASSID=" + classID), Design.CurrentValue("类属性ID空间"));
            Assert.Equal(Design.Count("SELECT MAX(ID) FROM S_CF_Field WHERE TABLEID=" + tableID), Design.CurrentValue("字段ID空间"));
            Assert.Equal(Design.Count("SELECT ID FROM S_CF_Method WHERE CLASSID=" + classID), Design.CurrentValue("类方法ID空间"));
        }

        [Fact]
        public void DeleteModelRemovesTheDesignRows()
        {
            MetaObjectModel model = Design.Components(Design.NewClass("Invoice"));
            Assert.True(model.SaveModel());
            long classID = model.ClassModel.ID;
            long tableID = model.TableModel.ID;

            Assert.True(model.DeleteModel());

            // Every table keyed by CLASSID is checked in the loop. The table row and its fields
            // are checked by the table ID instead.
            Assert.Equal(0, Design.Count("SELECT COUNT(*) FROM S_CF_Class WHERE ID=" + classID));
            foreach (string table in new[] { "S_CF_IDSpace", "S_CF_Inheritor", "S_CF_Relation", "S_CF_Property", "S_CF_Method" })
            {
                Assert.Equal(0, Design.Count("SELECT COUNT(*) FROM " + table + " WHERE CLASSID=" + classID));
            }
            Assert.Equal(0, Design.Count("SELECT COUNT(*) FROM S_CF_Table WHERE ID=" + tableID));
            Assert.Equal(0, Design.Count("SELECT COUNT(*) FROM S_CF_Field WHERE TABLEID=" + tableID));
        }

        [Fact]
        public void SaveModelAndDeleteModelReportAnEarlierFailure()
        {
            MetaClassPGModel taken = Design.NewClass("TakenSpace");
            // The name 'ID空间' is the name of the shared space that the first test reads, so giving
            // it to this design's ID space makes the save be refused. SaveModel must pass that
            // refusal up as false.
            taken.IDSpaceModel.Name = "ID空间";
            Assert.False(Design.Components(taken).SaveModel());

            // A second design is saved normally so that there is something to delete.
            MetaObjectModel model = Design.Components(Design.NewClass("KeptSpace"));
            Assert.True(model.SaveModel());
            // The trigger makes every delete on S_CF_IDSpace fail with SQLSTATE 45000. The
            // ID-space step of DeleteModel therefore fails, and DeleteModel must report false.
            DBManager.Query("CREATE TRIGGER keep_idspace BEFORE DELETE ON S_CF_IDSpace FOR EACH ROW SIGNAL SQLSTATE '45000'", null);
            // The trigger is dropped in finally even when the assertion fails. Left in place, it
            // would block ID-space deletes in every later test.
            try
            {
                Assert.False(model.DeleteModel());
            }
            finally
            {
                DBManager.Query("DROP TRIGGER keep_idspace", null);
            }
            // The field rows are gone anyway, so the failed ID-space delete did not keep the
            // table's fields in the database.
            Assert.Equal(0, Design.Count("SELECT COUNT(*) FROM S_CF_Field WHERE TABLEID=" + model.TableModel.ID));
        }

        [Fact]
        public void UpdateObjectWritesNewValuesOverTheSavedRow()
        {
            // The test starts from the defaults a new table design gets. The table component is
            // built with class ID 1 and no ID-space model.
            MetaTablePGModel table = MetaClassManager.LoadDefaultDataOfTableObject();
            table.Name = "T_UPDATE";
            table.AliasName = "旧别名";
            MetaTableModelComponent component = new MetaTableModelComponent(table, 1, null);
            long result;
            // The save result is not asserted here; the update below shows whether the row exists.
            component.SaveObject(out result);

            // The alias is changed on the same model object the component was built from, and no
            // new component is made. Because the test expects UpdateObject to write the new value,
            // the component must read the model when it updates.
            table.AliasName = "新别名";
            Assert.True(component.UpdateObject(out result));

            // For an update, the out value is the number of rows changed, here exactly the one
            // saved row.
            Assert.Equal(1, result);
            Assert.Equal("新别名", DBManager.Query("SELECT ALIASNAME FROM S_CF_Table WHERE ID=" + component.ID, null).Rows[0][0]);
        }

        [Fact]
        public void UpdateObjectKeysTheClassTableLinkByClass()
        {
            long affected;
            // Two links, 7001 to 8001 and 7002 to 8002, are saved by separate components.
            new MetaClassTableModelComponent(7001, 8001).SaveObject(out affected);
            new MetaClassTableModelComponent(7002, 8002).SaveObject(out affected);

            // A fresh component for class 7001 with a new table ID must change exactly one row.
            // The update is keyed by CLASSID, so 7001 now points at 8003 while 7002 still points
            // at 8002.
            Assert.True(new MetaClassTableModelComponent(7001, 8003).UpdateObject(out affected));

            Assert.Equal(1, affected);
            // Design.Count reads the single TABLEID value here, not a count.
            Assert.Equal(8003, Design.Count("SELECT TABLEID FROM S_Class_Table WHERE CLASSID=7001"));
            Assert.Equal(8002, Design.Count("SELECT TABLEID FROM S_Class_Table WHERE CLASSID=7002"));
        }

        [Fact]
        public void DeleteObjectRemovesOneRecord()
        {
            MetaTablePGModel table = MetaClassManager.LoadDefaultDataOfTableObject();
            table.Name = "T_DELETE";
            MetaTableModelComponent component = new MetaTableModelComponent(table, 2, null);
            long affected;
            component.SaveObject(out affected);

            // DeleteObject takes the ID to delete as an argument. Its out value is the number of
            // rows removed, 1 here.
            Assert.True(component.DeleteObject(component.ID, out affected));

            Assert.Equal(1, affected);
            Assert.Equal(0, Design.Count("SELECT COUNT(*) FROM S_CF_Table WHERE ID=" + component.ID));
        }

        [Fact]
        public void GetAssignedIDOfAClassComesFromItsOwnIDSpace()
        {
            MetaClassPGModel pg = Design.NewClass("Customer");
            MetaObjectModel model = Design.Components(pg);
            model.SaveModel();

            // Asked with the class's own ID, GetAssignedID gives the next value of the class's ID
            // space: its CurrentValue plus one, as seen through the design's ID-space model after
            // the save. Any other ID, such as 123, gives 0.
            Assert.Equal(pg.IDSpaceModel.CurrentValue + 1, model.ClassModel.GetAssignedID(model.ClassModel.ID));
            Assert.Equal(0, model.ClassModel.GetAssignedID(123));
        }

        [Fact]
        public void ValidModelNeedsAnAcceptedClassComponent()
        {
            // A design built by Design.Components is valid; a model with no class component is
            // not.
            Assert.True(Design.Components(Design.NewClass("Valid")).ValidModel());
            Assert.False(new MetaObjectModel().ValidModel());
        }

        [Fact]
        public void GetAssignedIDTakesEachBranch()
        {
            // A property component's ID comes from the shared space named 类属性ID空间: the expected
            // value is that space's CURRENTVALUE plus one.
            Assert.Equal(Design.CurrentValue("类属性ID空间") + 1, new MetaPropertyModelComponent(new MetaPropertyPGModel(), 1, null).GetAssignedID());

            MetaClassPGModel entity = Design.NewClass("NoSpace");
            // With no ID-space model, the class takes its ID from the shared 元类ID空间 space instead.
            // The constructor already assigns it, so ID is read directly.
            entity.IDSpaceModel = null;
            Assert.Equal(Design.CurrentValue("元类ID空间") + 1, new MetaClassModelComponent(entity, null).ID);

            // Once the class type is the dictionary value for SiStructureEntity, the same design
            // is numbered from the table itself: the largest existing class ID plus one.
            entity.BaseModel.ClassType = DBManager.GetClassTypeFromDictionary(DictClassType.SiStructureEntity);
            Assert.Equal(Design.Count("SELECT MAX(ID) FROM S_CF_Class") + 1, new MetaClassModelComponent(entity, null).GetAssignedID());

            MetaMethodPGModel method = new MetaMethodPGModel();
            // Renaming the method space hides it from a lookup by name. This forces GetAssignedID
            // to number methods from S_CF_Method itself.
            DBManager.Query("UPDATE S_CF_IDSpace SET NAME='类方法ID空间-停用' WHERE NAME='类方法ID空间'", null);
            try
            {
                // With the table emptied, the first ID expected is 100006000000000001. After a row
                // with ID 100006000000000500 is added, the next one is 100006000000000501, one
                // above the largest existing ID.
                DBManager.Query("DELETE FROM S_CF_Method", null);
                Assert.Equal(100006000000000001, new MetaMethodModelComponent(method, 1, null).GetAssignedID());
                DBManager.Query("INSERT INTO S_CF_Method (ID) VALUES (100006000000000500)", null);
                Assert.Equal(100006000000000501, new MetaMethodModelComponent(method, 1, null).GetAssignedID());
            }
            finally
            {
                // The inserted row is removed and the space gets its name back even when an
                // assertion fails, so later tests find 类方法ID空间 again.
                DBManager.Query("DELETE FROM S_CF_Method WHERE ID=100006000000000500", null);
                DBManager.Query("UPDATE S_CF_IDSpace SET NAME='类方法ID空间' WHERE NAME='类方法ID空间-停用'", null);
            }
        }

        [Fact]
        public void HaveThisDataRefusesASecondRowWithTheSameKey()
        {
            MetaTablePGModel table = MetaClassManager.LoadDefaultDataOfTableObject();
            table.Name = "T_TWICE";
            long id;
            MetaTableModelComponent first = new MetaTableModelComponent(table, 3, null);
            // The first save succeeds. Being an insert, it reports the new row's ID, which is the
            // component's own ID.
            Assert.True(first.SaveObject(out id));
            Assert.Equal(first.ID, id);
            // A second component with the same model but another class ID is refused and writes
            // nothing. The different class ID does not make it new data.
            Assert.False(new MetaTableModelComponent(table, 4, null).SaveObject(out id));
            Assert.Equal(1, Design.Count("SELECT COUNT(*) FROM S_CF_Table WHERE NAME='T_TWICE'"));

            MetaInheritorPGModel parent = new MetaInheritorPGModel();
            parent.FatherClass = 100002000000000002;
            // For inheritance the key is the class. A second parent for class 9001 is refused, and
            // the stored PARENTID stays the first one.
            Assert.True(new MetaInheritorModelComponent(parent, 9001, null).SaveObject(out id));
            parent.FatherClass = 100002000000000003;
            Assert.False(new MetaInheritorModelComponent(parent, 9001, null).SaveObject(out id));
            Assert.Equal(100002000000000002, Design.Count("SELECT PARENTID FROM S_CF_Inheritor WHERE CLASSID=9001"));
        }

        [Fact]
        public void RefreshAssignIDRefusesIDZero()
        {
            MetaTablePGModel table = MetaClassManager.LoadDefaultDataOfTableObject();
            table.Name = "T_ZERO";
            MetaTableModelComponent component = new MetaTableModelComponent(table, 5, null);
            // Forcing the component's ID to 0 after construction must make SaveObject throw a
            // plain Exception with this exact message. Assert.Throws<Exception> accepts that exact
            // type only, not subclasses.
            component.ID = 0;
            long id;
            try
            {
                Exception error = Assert.Throws<Exception>(() => component.SaveObject(out id));
                Assert.Equal("当前可分配的ID值不能为0！", error.Message);
            }
            finally
            {
                // Deleting ID 0 in finally clears any row written with that ID, so it cannot
                // affect later tests.
                component.DeleteObject(0, out id);
            }
        }
    }
}
