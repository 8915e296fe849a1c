/*
 * Builds complete class designs for the tests and turns them into components. NewClass starts each
 * part from MetaClassManager's defaults, then overrides names, codes and references with values
 * derived from the given code. Components turns such a design into a MetaObjectModel, building the
 * class component first because its ID is handed to every other component. It builds the table
 * component before the field components, which take the table's ID. Count and CurrentValue read a
 * single value from the database for assertions.
 */
using System.Collections.Generic;
using BRIRARIA.InitComponents.MetaComponents;
using BRIRARIA.InitComponents.MetaComponents.PGModel;
using BRIRARIA.ToolUtilities;

namespace BRIRARIA.InitComponents.Tests
{
    /// <summary>
    /// 测试用的类设计：由新建时的默认值填写，再像设计器那样建立构件
    /// </summary>
    internal static class Design
    {
        /// <summary>
        /// Every name and code is derived from code so that designs from different tests don't
        /// collide, since a save whose name already exists is refused.
        /// </summary>
        public static MetaClassPGModel NewClass(string code)
        {
            MetaClassPGModel pg = new MetaClassPGModel();
            pg.BaseModel = MetaClassManager.LoadDefaultDataOfMetaBaseObject();
            pg.BaseModel.Name = "类" + code;
            pg.BaseModel.Code = code;
            pg.BaseModel.ShortClassName = code;
            pg.BaseModel.FullClassName = "Demo.Biz." + code;
            pg.BaseModel.ValidRuler = "rule-" + code;
            pg.IDSpaceModel = MetaClassManager.LoadDefaultDataOfIDSpaceObject();
            pg.IDSpaceModel.Name = code + "ID空间";
            pg.IDSpaceModel.Code = code + "_IDS";
            // The save test checks this parent class ID against S_CF_Inheritor.PARENTID.
            pg.InheritorModel.FatherClass = 100002000000000003;
            pg.RelationModel.Name = code + "关联";
            pg.RelationModel.Code = code + "_REL";
            // The relation's source is this class, referred to by its display name, for example
            // '类Order' for code Order.
            pg.RelationModel.SourceClass = pg.BaseModel.Name;
            pg.RelationModel.SourceProperty = "1";
            pg.RelationModel.DestClass = "业务对象基类";
            pg.RelationModel.DestProperty = "2";
            pg.RelationModel.RelationType = "3";
            pg.RelationModel.SourceField = "4";
            pg.RelationModel.DestRelationTable = "5";
            pg.RelationModel.DestRelationField = "6";
            pg.RelationModel.Note = "关联备注";
            // Two passes give properties P1 and P2 and fields P1 and P2. Each property's Field
            // names the field of the same index, and the default property loader is passed that
            // index.
            for (int i = 0; i < 2; i++)
            {
                MetaPropertyPGModel property = MetaClassManager.LoadDefaultDataOfPropertyObject(i);
                property.Name = "P" + (i + 1);
                property.Code = "p" + (i + 1);
                property.Field = "P" + (i + 1);
                pg.PropertyModel.Add(property);
                MetaFieldPGModel field = MetaClassManager.LoadDefaultDataOfFieldObject();
                field.Name = "P" + (i + 1);
                field.Code = "P" + (i + 1);
                pg.FieldModel.Add(field);
            }
            pg.MethodModel.Name = code + "方法";
            pg.MethodModel.Code = code + "_M";
            pg.MethodModel.MethodType = "1";
            pg.MethodModel.ParameterName = "arg";
            pg.MethodModel.ParameterType = "100009100003000002";
            pg.TableModel = MetaClassManager.LoadDefaultDataOfTableObject();
            pg.TableModel.Name = "T_" + code;
            pg.TableModel.Code = "T_" + code;
            return pg;
        }

        public static MetaObjectModel Components(MetaClassPGModel pg)
        {
            MetaObjectModel model = new MetaObjectModel();
            // The class component gets the design's ID-space model, and its ID is available right
            // after construction, before anything is saved.
            model.ClassModel = new MetaClassModelComponent(pg, pg.IDSpaceModel);
            long classID = model.ClassModel.ID;
            model.IdSpaceModel = new MetaIDSpaceModelComponent(pg.IDSpaceModel, classID);
            model.InheritorModel = new MetaInheritorModelComponent(pg.InheritorModel, classID, pg.IDSpaceModel);
            model.RelationModel = new List<MetaRelationModelComponent> { new MetaRelationModelComponent(pg.RelationModel, classID, pg.IDSpaceModel) };
            model.PropertyModel = new MetaPropertiesModelComponent(pg.PropertyModel, classID);
            // The method design also records the class ID as a string, besides receiving it as a
            // constructor argument.
            pg.MethodModel.ClassID = classID.ToString();
            model.MethodModel = new List<MetaMethodModelComponent> { new MetaMethodModelComponent(pg.MethodModel, classID, pg.IDSpaceModel) };
            model.TableModel = new MetaTableModelComponent(pg.TableModel, classID, pg.IDSpaceModel);
            // Fields belong to the table, so they take the table component's ID rather than the
            // class ID.
            model.FieldModel = new MetaFieldsModelComponent(pg.FieldModel, model.TableModel.ID);
            return model;
        }

        /// <summary>
        /// Returns the first column of the first row as a long, so it serves for COUNT(*), MAX(ID)
        /// and single-value lookups alike. A query returning no rows throws on Rows[0].
        /// </summary>
        public static long Count(string sql)
        {
            return ValueObject.ToLong(DBManager.Query(sql, null).Rows[0][0]);
        }

        /// <summary>
        /// Looks up a named ID space's CURRENTVALUE; the name is placed in quotes in the SQL
        /// exactly as given.
        /// </summary>
        public static long CurrentValue(string idSpaceName)
        {
            return Count("SELECT CURRENTVALUE FROM S_CF_IDSpace WHERE NAME='" + idSpaceName + "'");
        }
    }
}
