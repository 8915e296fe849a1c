/*
 * Moves class metadata between stored MainObject records and typed PGModel objects, using only
 * static methods and no shared state. Reading works in two ways. LoadData and the GetMeta… methods
 * find record IDs through DBManager and fetch each record with Modal.DefaultModal.GetObject.
 * LoadCompleteDataOfMetaClass runs ObjectSet queries and converts the listed records directly.
 * Both paths feed records through the Convert…ToPGModel methods, which copy only non-null columns.
 * In the other direction, the ConvertPGModelTo… methods create a fresh object of a named kind and
 * copy model values onto its columns, and the LoadDefaultDataOf… methods build starting models for
 * new entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRIRARIA.ToolUtilities;
using BRIRARIA.InitComponents.MetaComponents.PGModel;

namespace BRIRARIA.InitComponents
{
    /// <summary>
    /// 数据处理模块
    /// </summary>
    public class MetaClassManager
    {
        #region 获取数据

        #region S_BRIRARIA_CLASS_IDSPACE

        /// <summary>
        /// 获取当前实体类对象的IDSpace
        /// </summary>
        /// <param name="nodeObject"></param>
        /// <returns></returns>
        public static MetaIDSpacePGModel GetMetaIDSpaceObject(MainObject nodeObject)
        {
            // Starts from an empty model, but the else branch returns null. The caller therefore
            // gets either a filled model or null, never this empty instance. The other single-part
            // getters below behave differently.
            MetaIDSpacePGModel idSpaceModel = new MetaIDSpacePGModel();

            // Looks up ID space rows whose classid equals the class's ID. The ID is concatenated
            // straight into the condition text, so nodeObject["ID"] must render as a plain number
            // for the condition to be valid.
            List<long> idSpaceIDS = DBManager.GetIDSFromTable("S_CF_IDSPACE", "classid=" + nodeObject["ID"]);
            // Requires exactly one match. A null list, an empty list and a list with several IDs
            // all fall through to the null return.
            if (idSpaceIDS != null && idSpaceIDS.Count == 1)
            {
                // The lookup returned only IDs, so the full record is fetched by ID before it is
                // converted.
                MainObject idSpaceObject = Modal.DefaultModal.GetObject(idSpaceIDS[0]);
                idSpaceModel = ConvertIdSpaceObjectToPGModel(idSpaceObject);
            }
            else
            {
                return null;//少于1个或者多于1个，就是错误
            }

            return idSpaceModel;
        }

        #endregion

        #region S_BRIRARIA_CLASS_INHERITOR

        /// <summary>
        /// 对应S_BRIRARIA_CLASS_INHERITOR
        /// </summary>
        /// <param name="nodeObject"></param>
        /// <returns></returns>
        public static MetaInheritorPGModel GetMetaInheritorObject(MainObject nodeObject)
        {
            // Unlike the ID space lookup, this method has no else branch. With zero or several
            // inheritor rows, the caller receives this empty model rather than null, so a null
            // check alone cannot tell a missing parent.
            MetaInheritorPGModel inheritorModel = new MetaInheritorPGModel();

            // Filters S_CF_inheritor on classid in the same way as the ID space lookup. It expects
            // at most one inheritor row per class, since only the single-row case is converted.
            List<long> inheritorIDS = DBManager.GetIDSFromTable("S_CF_inheritor", "classid=" + nodeObject["ID"]);
            if (inheritorIDS != null && inheritorIDS.Count == 1)
            {
                MainObject inheritObject = Modal.DefaultModal.GetObject(inheritorIDS[0]);
                inheritorModel = ConvertInheritObjectToPGModel(inheritObject);
            }

            return inheritorModel;
        }

        #endregion

        #region S_CF_TABLE (S_BRIRARIA_CLASS_TABLE)

        /// <summary>
        /// 获取该实体对应的表--S_CF_TABLE(S_BRIRARIA_CLASS_TABLE)
        /// </summary>
        /// <param name="nodeObject"></param>
        /// <returns></returns>
        public static MetaTablePGModel GetMetaTableObject(MainObject nodeObject)
        {
            MetaTablePGModel tableModel = new MetaTablePGModel();
            // Resolves the class to its table in two hops. s_class_table maps classid to tableid,
            // then S_cf_Table is filtered on that id. The "=" comparison needs the subquery to
            // yield a single tableid. ORDER BY NAME makes no difference when at most one row can
            // match.
            List<long> tableIDS = DBManager.GetIDSBySql("select id from S_cf_Table where id=(select tableid from s_class_table where classid="+nodeObject["ID"]+") ORDER BY NAME ");
            // Any count other than one leaves the empty model created above. Callers get a blank
            // table model, not null, when a class has no linked table.
            if (tableIDS != null && tableIDS.Count == 1)
            {
                MainObject tableObject = Modal.DefaultModal.GetObject(tableIDS[0]);
                tableModel = ConvertTableObjectToPGModel(tableObject);
            }
            return tableModel;
        }

        #endregion

        #region S_CF_FIELD

        /// <summary>
        /// 获取某实体类对应的S_CF_FIELD对象(信息从关联的S_CF_TABLE获取)
        /// </summary>
        /// <param name="nodeObject"></param>
        /// <returns></returns>
        public static MetaFieldsCollectionPGModel GetMetaFieldsObject(MainObject nodeObject)
        {
            // Collects the fields of the table linked to the class. Each ID is resolved and
            // converted in turn, so the collection keeps the query's ID order.
            MetaFieldsCollectionPGModel fieldsModel = new MetaFieldsCollectionPGModel();
            // Uses the same class-to-table subquery as GetMetaTableObject, then lists every field
            // carrying that tableid. The results are ordered by ID, so the collection follows
            // field ID order.
            List<long> fieldIDS = DBManager.GetIDSBySql("select id from S_cf_field where tableid=(select tableid from s_class_table where classid=" + nodeObject["ID"] + ") ORDER BY ID");
            // A null ID list gives back an empty collection, not null, and an empty list does the
            // same. Callers can iterate the result without a null check.
            if (fieldIDS != null)
            {
                foreach (var fieldID in fieldIDS)
                {
                    // Each field costs one extra fetch by ID before it is converted and appended.
                    // A class with 30 fields triggers 30 fetches after the ID query.
                    MainObject fieldObject = Modal.DefaultModal.GetObject(fieldID);
                    MetaFieldPGModel fieldModel = ConvertFieldObjectToPGModel(fieldObject);
                    fieldsModel.Add(fieldModel);
                }
            }

            return fieldsModel;
        }

         /// <summary>
        /// 获取某实体类对应的S_CF_FIELD对象(信息从关联的S_CF_TABLE获取)
        /// </summary>
        /// <param name="propertyObject"></param>
        /// <returns></returns>
        public static MetaFieldPGModel GetMetaFieldObject(MainObject propertyObject)
        {
            // Returned unchanged when the match count is not exactly one. Callers then see an
            // empty field model rather than null.
            MetaFieldPGModel fieldModel = new MetaFieldPGModel();

            // Finds the field of the property's class table whose NAME equals the property's NAME.
            // Single quotes are doubled before embedding, so a name a'b becomes the literal
            // 'a''b'. NAME is dereferenced without a null check, so the property must have a name.
            List<long> fieldIDS = DBManager.GetIDSBySql("select id from S_cf_field where tableid=(select tableid from s_class_table where classid=" + propertyObject["CLASSID"] + ") AND NAME='"+propertyObject["NAME"].ToString().Replace("'", "''")+"' ORDER BY NAME");

            if (fieldIDS != null&&fieldIDS.Count==1)
            {
                MainObject fieldObject = Modal.DefaultModal.GetObject(fieldIDS[0]);
                fieldModel = ConvertFieldObjectToPGModel(fieldObject);
            }

            return fieldModel;
        }

        #endregion

        #region S_CF_PROPERTY

        /// <summary>
        /// 取出S_CF_PROPERTY对象
        /// </summary>
        /// <param name="nodeObject"></param>
        /// <returns></returns>
        public static MetaPropertiesCollectionPGModel GetMetaPropertiesObject(MainObject nodeObject)
        {
            // Gathers every property row of the class. Each one is converted through
            // ConvertPropertyObjectToPGModel in ID order.
            MetaPropertiesCollectionPGModel propertiesModel = new MetaPropertiesCollectionPGModel();
            // The ORDER BY ID clause travels inside the condition text. Ordering therefore depends
            // on GetIDSFromTable placing the condition at the end of the statement it builds.
            List<long> propertyIDS = DBManager.GetIDSFromTable("S_CF_PROPERTY", "CLASSID=" + nodeObject["ID"] + " ORDER BY ID");
            // Null or empty results leave the collection empty, never null.
            if (propertyIDS != null)
            {
                foreach (var propertyID in propertyIDS)
                {
                    // One fetch per property ID, the same pattern as the field loader.
                    MainObject propertyObject = Modal.DefaultModal.GetObject(propertyID);
                    MetaPropertyPGModel propertyModel = ConvertPropertyObjectToPGModel(propertyObject);
                    propertiesModel.Add(propertyModel);
                }
            }
            return propertiesModel;
        }

        #endregion

        #region S_CF_STATICDICT,S_CF_DICTVALUE

        /// <summary>
        /// 获取字典类的静态值
        /// </summary>
        /// <param name="dictClassObject"></param>
        /// <returns></returns>
        public static MetaStaticDictValuesCollectionPGModel GetStaticDictValuesObject(MainObject dictClassObject)
        {
            MetaStaticDictValuesCollectionPGModel dictValuesModel = new MetaStaticDictValuesCollectionPGModel();
            // Collects every dictionary value row whose STATICDICTCLASSID equals the dictionary
            // class's ID. No ordering is requested, so value order follows whatever the database
            // returns.
            List<long> dictValueIDS = DBManager.GetIDSFromTable("S_STATIC_DICTVALUE", "STATICDICTCLASSID=" + dictClassObject["ID"]);
            if (dictValueIDS != null)
            {
                foreach (var dictValueID in dictValueIDS)
                {
                    // Each value is fetched by ID and converted with
                    // ConvertDictValueObjectToPGModel before it is added.
                    MainObject dictValueObject = Modal.DefaultModal.GetObject(dictValueID);
                    MetaStaticDictValuePGModel dictValueModel = ConvertDictValueObjectToPGModel(dictValueObject);
                    dictValuesModel.Add(dictValueModel);
                }
            }
            return dictValuesModel;
        }

        #endregion

        #region 主要数据加载

        /// <summary>
        /// 加载该类下的所有数据
        /// </summary>
        /// <param name="nodeObject"></param>
        /// <returns></returns>
        public static MetaClassPGModel LoadData(MainObject nodeObject)
        {
            // Assembles the class model from the DBManager-based getters, one query set per part.
            // The order of the calls does not matter because each getter only reads nodeObject.
            MetaClassPGModel model = new MetaClassPGModel();
            model.BaseModel = GetBaseModelObject(nodeObject);
            // This part can be null when the class lacks exactly one ID space. Table, inheritor,
            // properties and fields come back as empty models or collections instead.
            model.IDSpaceModel = GetMetaIDSpaceObject(nodeObject);
            model.InheritorModel = GetMetaInheritorObject(nodeObject);
            // Relation and method parts are not loaded on this path and are set to null
            // explicitly. LoadCompleteDataOfMetaClass is the path that fills them.
            model.RelationModel = null;
            model.TableModel = GetMetaTableObject(nodeObject);
            model.PropertyModel = GetMetaPropertiesObject(nodeObject);
            model.MethodModel = null;
            model.FieldModel = GetMetaFieldsObject(nodeObject);

            return model;
        }

        /// <summary>
        /// 返回基本信息
        /// </summary>
        /// <param name="nodeObject"></param>
        /// <returns></returns>
        public static MetaBasePGModel GetBaseModelObject(MainObject nodeObject)
        {
            // Copies the class record's columns onto a base model. Every column except ID is
            // copied only when it is non-null, so absent columns keep the model's initial values.
            MetaBasePGModel model = new MetaBasePGModel();
            // ID is converted without a null check, unlike every other column here.
            model.ID = ValueObject.ToLong(nodeObject["ID"]);
            if (nodeObject["NAME"] != null)
            {
                model.Name = nodeObject["NAME"].ToString();
            }
            if (nodeObject["CODE"] != null)
            {
                model.Code = nodeObject["CODE"].ToString();
            }
            if (nodeObject["TYPE"] != null)
            {
                // TYPE goes through its string form and long.Parse. Non-numeric text throws
                // FormatException, and values outside the long range throw OverflowException.
                model.ClassType = long.Parse(nodeObject["TYPE"].ToString());
            }
            if (nodeObject["SHORTCODE"] != null)
            {
                model.ShortClassName = nodeObject["SHORTCODE"].ToString();
            }
            if (nodeObject["IMPLEMENTCODE"] != null)
            {
                model.FullClassName = nodeObject["IMPLEMENTCODE"].ToString();
            }
            if (nodeObject["NOTE"] != null)
            {
                model.Note = nodeObject["NOTE"].ToString();
            }
            if (nodeObject["IMAGE"] != null)
            {
                // IMAGE is cast to byte[] before conversion to a bitmap. A stored value of any
                // other type throws InvalidCastException.
                model.Icon = ImageUtil.BytesToBitmap((byte[])nodeObject["IMAGE"]);
            }
            if (nodeObject["KINDVALUE"] != null)
            {
                // KINDVALUE and ACTIONVALUE use ValueObject.ToLong rather than long.Parse,
                // matching the handling of ID.
                model.Kind = ValueObject.ToLong(nodeObject["KINDVALUE"]);
            }
            if (nodeObject["ACTIONVALUE"] != null)
            {
                model.Action = ValueObject.ToLong(nodeObject["ACTIONVALUE"]);
            }
            if (nodeObject["CODERULER"] != null)
            {
                model.CodeRuler = nodeObject["CODERULER"].ToString();
            }
            if (nodeObject["VALIDRULER"] != null)
            {
                model.ValidRuler = nodeObject["VALIDRULER"].ToString();
            }

            return model;
        }

        /// <summary>
        /// 转换EOS_MetaClass为PGModel
        /// </summary>
        /// <param name="baseObject"></param>
        /// <returns></returns>
        public static MetaBasePGModel ConvertBaseObjectToPGModel(MainObject baseObject)
        {
            // Delegates to GetBaseModelObject, so the class record can be converted through the
            // same Convert… naming used for the other record types.
            return GetBaseModelObject(baseObject);
        }

        /// <summary>
        /// 转换S_BRIRARIA_CLASS_INHERITOR为PGModel
        /// </summary>
        /// <param name="inheritObject"></param>
        /// <returns></returns>
        public static MetaInheritorPGModel ConvertInheritObjectToPGModel(MainObject inheritObject)
        {
            MetaInheritorPGModel model = new MetaInheritorPGModel();
            // Maps an inheritor row onto the model. Only ID, parent and note are carried over.
            model.ID = ValueObject.ToLong(inheritObject["ID"]);
            if (inheritObject["PARENTID"] != null)
            {
                // PARENTID becomes FatherClass through long.Parse, so a non-numeric parent value
                // throws.
                model.FatherClass = long.Parse(inheritObject["PARENTID"].ToString());
            }
            if (inheritObject["NOTE"] != null)
            {
                model.Note = inheritObject["NOTE"].ToString();
            }

            return model;
        }

        /// <summary>
        /// 转换S_CF_RELATION为PGModel
        /// </summary>
        /// <param name="relationObject"></param>
        /// <returns></returns>
        public static MetaRelationPGModel ConvertRelationObjectToPGModel(MainObject relationObject)
        {
            MetaRelationPGModel model = new MetaRelationPGModel();
            // Maps a relation row onto the model. Text columns are copied as strings and NO goes
            // through ValueObject.ToLong.
            model.ID = ValueObject.ToLong(relationObject["ID"]);
            if (relationObject["CODE"] != null)
            {
                model.Code = relationObject["CODE"].ToString();
            }
            if (relationObject["NAME"] != null)
            {
                model.Name = relationObject["NAME"].ToString();
            }
            if (relationObject["NO"] != null)
            {
                model.No = ValueObject.ToLong(relationObject["NO"]);
            }
            if (relationObject["SOURCENAME"] != null)
            {
                // SourceClass and DestClass are read from the SOURCENAME and DESTNAME columns.
                model.SourceClass = relationObject["SOURCENAME"].ToString();
            }
            if (relationObject["SOURCEPROPERTY"] != null)
            {
                model.SourceProperty = relationObject["SOURCEPROPERTY"].ToString();
            }
            if (relationObject["DESTNAME"] != null)
            {
                model.DestClass = relationObject["DESTNAME"].ToString();
            }
            if (relationObject["DESTPROPERTY"] != null)
            {
                model.DestProperty = relationObject["DESTPROPERTY"].ToString();
            }
            if (relationObject["RELATIONTYPE"] != null)
            {
                model.RelationType = relationObject["RELATIONTYPE"].ToString();
            }
            if (relationObject["SOURCEFIELD"] != null)
            {
                // SOURCEFIELD, RELATIONTABLE and RELATIONFIELD map to SourceField,
                // DestRelationTable and DestRelationField.
                model.SourceField = relationObject["SOURCEFIELD"].ToString();
            }
            if (relationObject["RELATIONTABLE"] != null)
            {
                model.DestRelationTable = relationObject["RELATIONTABLE"].ToString();
            }
            if (relationObject["RELATIONFIELD"] != null)
            {
                model.DestRelationField = relationObject["RELATIONFIELD"].ToString();
            }
            if (relationObject["NOTE"] != null)
            {
                model.Note = relationObject["NOTE"].ToString();
            }

            return model;
        }

        /// <summary>
        /// 转换S_CF_METHOD为PGModel
        /// </summary>
        /// <param name="methodObject"></param>
        /// <returns></returns>
        public static MetaMethodPGModel ConvertMethodObjectToPGModel(MainObject methodObject)
        {
            MetaMethodPGModel model = new MetaMethodPGModel();
            // Maps a method row onto the model. Every column except ID stays text, including the
            // class reference.
            model.ID = ValueObject.ToLong(methodObject["ID"]);
            if (methodObject["CODE"] != null)
            {
                model.Code = methodObject["CODE"].ToString();
            }
            if (methodObject["NAME"] != null)
            {
                model.Name = methodObject["NAME"].ToString();
            }
            if (methodObject["CLASSID"] != null)
            {
                // ClassID is kept as the column's string form rather than parsed to a number.
                model.ClassID = methodObject["CLASSID"].ToString();
            }
            if (methodObject["METHODTYPE"] != null)
            {
                model.MethodType = methodObject["METHODTYPE"].ToString();
            }
            if (methodObject["PARAMETER"] != null)
            {
                model.ParameterName = methodObject["PARAMETER"].ToString();
            }
            if (methodObject["KINDVALUE"] != null)
            {
                // KINDVALUE is placed in ParameterType.
                model.ParameterType = methodObject["KINDVALUE"].ToString();
            }
            if (methodObject["NOTE"] != null)
            {
                model.Note = methodObject["NOTE"].ToString();
            }

            return model;
        }

        /// <summary>
        /// 转换EOS_IDSpace为PGModel
        /// </summary>
        /// <param name="idSpaceObject"></param>
        /// <returns></returns>
        public static MetaIDSpacePGModel ConvertIdSpaceObjectToPGModel(MainObject idSpaceObject)
        {
            MetaIDSpacePGModel model = new MetaIDSpacePGModel();
            // Maps an ID space row. The numeric range values are parsed from their string forms.
            model.ID = ValueObject.ToLong(idSpaceObject["ID"]);
            if (idSpaceObject["NAME"] != null)
            {
                model.Name = idSpaceObject["NAME"].ToString();
            }
            if (idSpaceObject["CODE"] != null)
            {
                // Codes are upper-cased on read, so a stored code idspace_a arrives as IDSPACE_A.
                // The table, property, field and dictionary converters do the same.
                model.Code = idSpaceObject["CODE"].ToString().ToUpper();
            }
            if (idSpaceObject["MINVALUE"] != null)
            {
                // MINVALUE, MAXVALUE, CURRENTVALUE, STEP and VALIDCOUNT each go through long.Parse
                // on their string form. Any value whose text is not an integer within the long
                // range throws.
                model.MinValue = long.Parse(idSpaceObject["MINVALUE"].ToString());
            }
            if (idSpaceObject["MAXVALUE"] != null)
            {
                model.MaxValue = long.Parse(idSpaceObject["MAXVALUE"].ToString());
            }
            if (idSpaceObject["CURRENTVALUE"] != null)
            {
                model.CurrentValue = long.Parse(idSpaceObject["CURRENTVALUE"].ToString());
            }
            if (idSpaceObject["STEP"] != null)
            {
                model.Step = long.Parse(idSpaceObject["STEP"].ToString());
            }
            if (idSpaceObject["VALIDCOUNT"] != null)
            {
                model.ValidCount = long.Parse(idSpaceObject["VALIDCOUNT"].ToString());
            }
            if (idSpaceObject["NOTE"] != null)
            {
                model.Note = idSpaceObject["NOTE"].ToString();
            }

            return model;
        }

        /// <summary>
        /// 转换S_TABLE为PGModel
        /// </summary>
        /// <param name="tableObject"></param>
        /// <returns></returns>
        public static MetaTablePGModel ConvertTableObjectToPGModel(MainObject tableObject)
        {
            MetaTablePGModel model = new MetaTablePGModel();
            // Maps a table row. NAME is taken as stored, and CODE is upper-cased.
            model.ID = ValueObject.ToLong(tableObject["ID"]);
            if (tableObject["NAME"] != null)
            {
                model.Name = tableObject["NAME"].ToString();
            }          
            if (tableObject["CODE"] != null)
            {
                model.Code = tableObject["CODE"].ToString().ToUpper();
            }
            if (tableObject["NAMEPREFIX"] != null)
            {
                // NAMEPREFIX is read into its own property. When the row was written by
                // ConvertPGModelToTableObject, the stored NAME already starts with this prefix.
                model.Prefix = tableObject["NAMEPREFIX"].ToString();
            }
            if (tableObject["ALIASNAME"] != null)
            {
                model.AliasName = tableObject["ALIASNAME"].ToString();
            }
            if (tableObject["NOTE"] != null)
            {
                model.Note = tableObject["NOTE"].ToString();
            }

            return model;
        }

        /// <summary>
        /// 转换S_BRIRARIA_CLASS_PROPERTY为PGModel
        /// </summary>
        /// <param name="propertyObject"></param>
        /// <returns></returns>
        public static MetaPropertyPGModel ConvertPropertyObjectToPGModel(MainObject propertyObject)
        {
            MetaPropertyPGModel model = new MetaPropertyPGModel();
            // Maps a property row. Every numeric column except ID goes through long.Parse, so each
            // must hold integer text when present.
            model.ID = ValueObject.ToLong(propertyObject["ID"]);
            if (propertyObject["CODE"] != null)
            {
                model.Code = propertyObject["CODE"].ToString().ToUpper();
            }
            if (propertyObject["NAME"] != null)
            {
                model.Name = propertyObject["NAME"].ToString();
            }            
            if (propertyObject["ALIASNAME"] != null)
            {
                model.AliasName = propertyObject["ALIASNAME"].ToString();
            }
            if (propertyObject["NO"] != null)
            {
                // NO keeps the display position. LoadDefaultDataOfPropertyObject uses it as the
                // base for the next number.
                model.No = long.Parse(propertyObject["NO"].ToString());
            }
            if (propertyObject["GROUPNAME"] != null)
            {
                model.GroupName = propertyObject["GROUPNAME"].ToString();
            }
            if (propertyObject["DATATYPE"] != null)
            {
                model.DataType = long.Parse(propertyObject["DATATYPE"].ToString());
            }
            if (propertyObject["DEFAULTVALUE"] != null)
            {
                model.DefaultValue = propertyObject["DEFAULTVALUE"].ToString();
            }
            if (propertyObject["DISPLAY"] != null)
            {
                model.Display = long.Parse(propertyObject["DISPLAY"].ToString());
            }
            if (propertyObject["READONLY"] != null)
            {
                model.ReadOnly = long.Parse(propertyObject["READONLY"].ToString());
            }
            if (propertyObject["STATICDICTCLASSID"] != null)
            {
                // STATICDICTCLASSID and REFCLASSID hold the IDs of a dictionary class and a
                // referenced class, parsed as long.
                model.StaticDictClass = long.Parse(propertyObject["STATICDICTCLASSID"].ToString());
            }
            if (propertyObject["REFCLASSID"] != null)
            {
                model.RefClass = long.Parse(propertyObject["REFCLASSID"].ToString());
            }
            if (propertyObject["DISPLAYLEVEL"] != null)
            {
                model.DisplayLevel = long.Parse(propertyObject["DISPLAYLEVEL"].ToString());
            }
            if (propertyObject["KINDVALUE"] != null)
            {
                model.Kind = long.Parse(propertyObject["KINDVALUE"].ToString());
            }
            if (propertyObject["OPERTYPE"] != null)
            {
                model.OperateType = long.Parse(propertyObject["OPERTYPE"].ToString());
            }
            if (propertyObject["TABLENAME"] != null)
            {
                // TABLENAME and FIELDNAME are copied as strings. ConvertPGModelToPropertyObject
                // writes both upper-cased.
                model.Table = propertyObject["TABLENAME"].ToString();
            }
            if (propertyObject["FIELDNAME"] != null)
            {
                model.Field = propertyObject["FIELDNAME"].ToString();
            }
            if (propertyObject["NOTE"] != null)
            {
                model.Note = propertyObject["NOTE"].ToString();
            }

            return model;
        }

        /// <summary>
        /// 转换S_FIELD为PGModel
        /// </summary>
        /// <param name="fieldObject"></param>
        /// <returns></returns>
        public static MetaFieldPGModel ConvertFieldObjectToPGModel(MainObject fieldObject)
        {
            MetaFieldPGModel model = new MetaFieldPGModel();
            // Maps a field row. CODE is upper-cased and the numeric columns are parsed with
            // long.Parse.
            model.ID = ValueObject.ToLong(fieldObject["ID"]);
            if (fieldObject["CODE"] != null)
            {
                model.Code = fieldObject["CODE"].ToString().ToUpper();
            }
            if (fieldObject["NAME"] != null)
            {
                model.Name = fieldObject["NAME"].ToString();
            }
            if (fieldObject["ALIASNAME"] != null)
            {
                model.AliasName = fieldObject["ALIASNAME"].ToString();
            }
            if (fieldObject["DATATYPE"] != null)
            {
                model.DataType = long.Parse(fieldObject["DATATYPE"].ToString());
            }
            if (fieldObject["DEFAULTVALUE"] != null)
            {
                model.DefaultValue = fieldObject["DEFAULTVALUE"].ToString();
            }
            if (fieldObject["LENGTH"] != null)
            {
                model.Length = long.Parse(fieldObject["LENGTH"].ToString());
            }
            if (fieldObject["NOTE"] != null)
            {
                model.Note = fieldObject["NOTE"].ToString();
            }
            if (fieldObject["SCALE"] != null)
            {
                // SCALE is stored in the model's Decision property, and
                // ConvertPGModelToFieldObject writes it back to SCALE.
                model.Decision = long.Parse(fieldObject["SCALE"].ToString());
            }
            if (fieldObject["ISNULL"] != null)
            {
                // ISNULL is parsed as a long and not as a boolean. It holds the same kind of
                // dictionary ID that LoadDefaultDataOfFieldObject assigns.
                model.IsNull = long.Parse(fieldObject["ISNULL"].ToString());
            }

            return model;
        }

        /// <summary>
        /// 转换S_CF_STATICDICT为PGModel
        /// </summary>
        /// <param name="dictClassObject"></param>
        /// <returns></returns>
        public static MetaStaticDictClassPGModel ConvertDictClassObjectToPGModel(MainObject dictClassObject)
        {
            MetaStaticDictClassPGModel model = new MetaStaticDictClassPGModel();
            // Maps a dictionary class row and then loads all of its values. The result is complete
            // without a separate call.
            model.ID = ValueObject.ToLong(dictClassObject["ID"]);
            if (dictClassObject["NAME"] != null)
            {
                model.Name = dictClassObject["NAME"].ToString();
            }
            if (dictClassObject["CODE"] != null)
            {
                model.Code = dictClassObject["CODE"].ToString().ToUpper();
            }
            if (dictClassObject["ACTIONVALUE"] != null)
            {
                // The dictionary class's Kind comes from the ACTIONVALUE column.
                model.Kind = ValueObject.ToLong(dictClassObject["ACTIONVALUE"]);
            }
            if (dictClassObject["NOTE"] != null)
            {
                model.Note = dictClassObject["NOTE"].ToString();
            }
            // Values are always assigned here. The cost is one ID query plus one fetch per value,
            // and a dictionary with no values gets an empty collection rather than null.
            model.Values = GetStaticDictValuesObject(dictClassObject);
            return model;
        }

        /// <summary>
        /// 转换S_CF_DICTVALUE为PGModel
        /// </summary>
        /// <param name="dictValueObject"></param>
        /// <returns></returns>
        public static MetaStaticDictValuePGModel ConvertDictValueObjectToPGModel(MainObject dictValueObject)
        {
            MetaStaticDictValuePGModel model = new MetaStaticDictValuePGModel();
            // Maps one dictionary value row. ValueObject.ToLong is used for each numeric column.
            model.ID = ValueObject.ToLong(dictValueObject["ID"]);
            if (dictValueObject["NAME"] != null)
            {
                model.Name = dictValueObject["NAME"].ToString();
            }
            if (dictValueObject["CODE"] != null)
            {
                model.Code = dictValueObject["CODE"].ToString().ToUpper();
            }
            if (dictValueObject["STATICDICTCLASSID"] != null)
            {
                model.StaticDictClassID = ValueObject.ToLong(dictValueObject["STATICDICTCLASSID"]);
            }
            if (dictValueObject["NO"] != null)
            {
                model.No = ValueObject.ToLong(dictValueObject["NO"]);
            }
            if (dictValueObject["VALUE1"] != null)
            {
                model.Value1 = dictValueObject["VALUE1"].ToString();
            }
            if (dictValueObject["VALUE2"] != null)
            {
                model.Value2 = dictValueObject["VALUE2"].ToString();
            }
            if (dictValueObject["VALUE3"] != null)
            {
                model.Value3 = dictValueObject["VALUE3"].ToString();
            }
            if (dictValueObject["ACTIONVALUE"] != null)
            {
                // ACTIONVALUE maps to KindValue on the value model.
                model.KindValue = ValueObject.ToLong(dictValueObject["ACTIONVALUE"]);
            }
            if (dictValueObject["NOTE"] != null)
            {
                model.Note = dictValueObject["NOTE"].ToString();
            }

            return model;
        }

        #endregion

        #endregion

        #region 保存数据
        /// <summary>
        /// S_CF_STATICDICT
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public static MainObject ConvertPGModelToStaticClassObject(MetaStaticDictClassPGModel model)
        {
            // Creates a new DictClassObject and copies the model's fields onto it. ID is not
            // assigned, and null strings on the model are written as null.
            MainObject dictClassObject=Modal.DefaultModal.CreateObject("DictClassObject");
            dictClassObject["NAME"] = model.Name;
            dictClassObject["CODE"] = model.Code;
            dictClassObject["ACTIONVALUE"] = model.Kind;
            dictClassObject["NOTE"] = model.Note;
            return dictClassObject;
        }

        /// <summary>
        /// S_CF_DICTVALUE
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public static MainObject ConvertPGModelToStaticValueObject(MetaStaticDictValuePGModel model)
        {
            // Creates a new DictValueObject from the model. Like the class converter, it leaves ID
            // unassigned.
            MainObject dictValueObject = Modal.DefaultModal.CreateObject("DictValueObject");
            dictValueObject["NAME"] = model.Name;
            dictValueObject["CODE"] = model.Code;
            // The owning dictionary class ID is copied straight from the model, so it must already
            // be set for the value to link to its class.
            dictValueObject["STATICDICTCLASSID"] = model.StaticDictClassID;
            dictValueObject["NO"] = model.No;
            dictValueObject["VALUE1"] = model.Value1;
            dictValueObject["VALUE2"] = model.Value2;
            dictValueObject["VALUE3"] = model.Value3;
            dictValueObject["ACTIONVALUE"] = model.KindValue;
            dictValueObject["NOTE"] = model.Note;
            return dictValueObject;
        }

        /// <summary>
        /// S_CF_IDSPACE
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public static MainObject ConvertPGModelToIDSpaceObject(MetaIDSpacePGModel model)
        {
            // Among the save converters, this is the only one that copies the model's ID onto the
            // new object.
            MainObject idspaceObject = Modal.DefaultModal.CreateObject("IdSpace");          
            idspaceObject["ID"] = model.ID;
            //赋值过程

            idspaceObject["NAME"] = model.Name;
            // Code is written as it stands. Only the read path upper-cases it.
            idspaceObject["CODE"] = model.Code;
            idspaceObject["MINVALUE"] = model.MinValue;
            idspaceObject["MAXVALUE"] = model.MaxValue;
            idspaceObject["CURRENTVALUE"] = model.CurrentValue;
            idspaceObject["STEP"] = model.Step;
            idspaceObject["VALIDCOUNT"] = model.ValidCount;
            idspaceObject["NOTE"] = model.Note;
            return idspaceObject;
        }

        /// <summary>
        /// S_CF_BRIRARIA_TABLE_CLASS
        /// </summary>
        /// <param name="classID"></param>
        /// <param name="tableID"></param>
        /// <returns></returns>
        public static MainObject ConvertPGModelToClassTableObject(long classID,long tableID)
        {
            // Builds the link between a class and its table from two IDs. NO is fixed at 1 and
            // NOTE is an empty string, so each link carries the same number.
            MainObject classTableObject = Modal.DefaultModal.CreateObject("EntityTable");
            classTableObject["CLASSID"] = classID;
            classTableObject["TABLEID"] = tableID;
            classTableObject["NO"] = 1;
            classTableObject["NOTE"] =  "";
            return classTableObject;
        }

        /// <summary>
        /// S_CF_FIELD
        /// </summary>
        /// <param name="tableID"></param>
        /// <param name="field"></param>
        /// <returns></returns>
        public static MainObject ConvertPGModelToFieldObject(long tableID,MetaFieldPGModel field)
        {
            // TABLEID comes from the parameter, not the model. The table's ID must be known before
            // its fields are converted.
            MainObject fieldObject = Modal.DefaultModal.CreateObject("FieldItemObject");
            fieldObject["CODE"] = field.Code;
            fieldObject["NAME"] = field.Name;
            fieldObject["ALIASNAME"] = field.AliasName;
            fieldObject["DATATYPE"] = field.DataType;
            fieldObject["ISNULL"] = field.IsNull;
            fieldObject["DEFAULTVALUE"] = field.DefaultValue;
            fieldObject["LENGTH"] = field.Length;
            // Decision is written back to SCALE, mirroring the read mapping.
            fieldObject["SCALE"] = field.Decision;
            fieldObject["TABLEID"] = tableID;
            fieldObject["NOTE"] = field.Note;
            return fieldObject;
        }

        /// <summary>
        /// S_CF_PROPERTY
        /// </summary>
        /// <param name="classID"></param>
        /// <param name="tableName"></param>
        /// <param name="property"></param>
        /// <returns></returns>
        public static MainObject ConvertPGModelToPropertyObject(long classID,string tableName,MetaPropertyPGModel property)
        {
            // Builds a property object. Several text values are upper-cased before storage.
            MainObject propertyObject = Modal.DefaultModal.CreateObject("EntityProperty");
            // Code, Name, GroupName, Field and tableName are upper-cased without null checks. Each
            // must be set, or ToUpper throws NullReferenceException.
            propertyObject["CODE"] = property.Code.ToUpper();
            propertyObject["NAME"] = property.Name.ToUpper();
            propertyObject["NO"] = property.No;
            propertyObject["CLASSID"] = classID;
            // AliasName, DefaultValue, DataSource and Note are optional. When one is null, its
            // column is simply left unassigned on the new object.
            if (property != null && property.AliasName != null)
            {
                propertyObject["ALIASNAME"] = property.AliasName.ToUpper();
            }
            propertyObject["GROUPNAME"] = property.GroupName.ToUpper();
            propertyObject["DATATYPE"] = property.DataType;
            if (property != null && property.DefaultValue != null)
            {
                // DefaultValue is upper-cased as well, so a default of abc is stored as ABC.
                propertyObject["DEFAULTVALUE"] = property.DefaultValue.ToUpper();
            }
            propertyObject["DISPLAY"] = property.Display;
            propertyObject["STATICDICTCLASSID"] = property.StaticDictClass;
            propertyObject["REFCLASSID"] = property.RefClass;
            propertyObject["DISPLAYLEVEL"] = property.DisplayLevel;
            propertyObject["KINDVALUE"] = property.Kind;
            propertyObject["OPERTYPE"] = property.OperateType;
            propertyObject["READONLY"] = property.ReadOnly;
            if (property != null && property.DataSource != null)
            {
                // DataSource is copied without any case change.
                propertyObject["DATASOURCE"] = property.DataSource;
            }
            // The table name comes from the parameter, upper-cased, and not from the model's Table
            // property.
            propertyObject["TABLENAME"] = tableName.ToUpper();
            propertyObject["FIELDNAME"]= property.Field.ToUpper();
            if (property != null && property.Note != null)
            {
                propertyObject["NOTE"] = property.Note;
            }
            return propertyObject;
        }

        /// <summary>
        /// S_CF_TABLE
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public static MainObject ConvertPGModelToTableObject(MetaTablePGModel model)
        { 
            // CODE and NAME both become prefix plus name. A prefix of T_ and a name of ORDER give
            // T_ORDER, and a null prefix concatenates as empty, giving ORDER.
            MainObject tableObject = Modal.DefaultModal.CreateObject("TableItemObject");
            tableObject["CODE"] = model.Prefix + model.Name;
            tableObject["NAME"] = model.Prefix + model.Name;
            tableObject["ALIASNAME"] = model.AliasName;
            // The prefix is also stored on its own, so ConvertTableObjectToPGModel can restore it
            // into Prefix.
            tableObject["NAMEPREFIX"] = model.Prefix;
            tableObject["NOTE"] = model.Note;
            return tableObject;
        }

        /// <summary>
        /// S_CF_RELATION
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public static MainObject ConvertPGModelToRelationObject(MetaRelationPGModel model)
        {
            // Creates an EntityRelation from the model. Code, name, NO and note are copied
            // alongside the class, property and relation-table values.
            MainObject relationObject = Modal.DefaultModal.CreateObject("EntityRelation");
            relationObject["CODE"] = model.Code;
            relationObject["NAME"] = model.Name;
            relationObject["NO"] = model.No;
            // SourceClass and DestClass are written to the SOURCECLASS and DESTCLASS columns.
            relationObject["SOURCECLASS"] = model.SourceClass;
            relationObject["SOURCEPROPERTY"] = model.SourceProperty;
            relationObject["DESTCLASS"] = model.DestClass;
            relationObject["DESTPROPERTY"] = model.DestProperty;
            relationObject["RELATIONTYPE"] = model.RelationType;
            relationObject["RELATIONTABLE"] = model.DestRelationTable;
            relationObject["RELATIONFIELD"] = model.DestRelationField;
            relationObject["NOTE"] = model.Note;
            return relationObject;
        }

        /// <summary>
        /// S_CF_INHERITOR
        /// </summary>
        /// <param name="model"></param>
        /// <param name="classID"></param>
        /// <returns></returns>
        public static MainObject ConvertPGModelToInheritObject(MetaInheritorPGModel model, long classID)
        {
            // Creates a ClassInheritor that links classID to the parent class held in FatherClass.
            MainObject inheritorObject = Modal.DefaultModal.CreateObject("ClassInheritor");
            inheritorObject["PARENTID"] = model.FatherClass;
            inheritorObject["CLASSID"] = classID;
            inheritorObject["NOTE"] = model.Note;

            return inheritorObject;
        }

        /// <summary>
        /// S_CF_CLASS
        /// </summary>
        /// <param name="model"></param>
        /// <param name="idSpaceID"></param>
        /// <returns></returns>
        public static MainObject ConvertPGModelToBaseModelObject(MetaBasePGModel model, long idSpaceID)
        {
            // Creates the class record. The ID space link comes from the parameter, so the ID
            // space needs its ID before this call.
            MainObject baseObject = Modal.DefaultModal.CreateObject("MetaClassObject");
            baseObject["CODE"] = model.Code;
            baseObject["NAME"] = model.Name;
            baseObject["SHORTCODE"] = model.ShortClassName;
            baseObject["IMPLEMENTCODE"] = model.FullClassName;
            baseObject["IDSPACEID"] = idSpaceID;
            baseObject["TYPE"] = model.ClassType;
            // Icon is assigned in whatever form the model holds. No conversion back to bytes
            // happens here.
            baseObject["IMAGE"] = model.Icon;
            baseObject["ACTIONVALUE"] = model.Action;
            baseObject["KINDVALUE"] = model.Kind;
            baseObject["CODERULER"] = model.CodeRuler;
            baseObject["VALIDRULER"] = model.ValidRuler;
            // NOTE is filled from the model's Name, not from its Note.
            baseObject["NOTE"] = model.Name;//暂时
            return baseObject;
        }

        #endregion

        #region 转换数据

        /// <summary>
        /// Builds a dictionary class model with the same column mapping as
        /// ConvertDictClassObjectToPGModel. Its values are loaded through an ObjectSet query and
        /// ConvertStaticValueObjectToPGModel instead of DBManager.
        /// </summary>
        public static MetaStaticDictClassPGModel ConvertStaticClassObjectToPGModel(MainObject model)
        {
            MetaStaticDictClassPGModel staticClassModel = new MetaStaticDictClassPGModel();
            staticClassModel.ID = ValueObject.ToLong(model["ID"]);
            if (model["CODE"] != null)
            {
                staticClassModel.Code = model["CODE"].ToString().ToUpper();
            }
            if (model["NAME"] != null)
            {
                staticClassModel.Name = model["NAME"].ToString();
            }
            if (model["ACTIONVALUE"] != null)
            {
                staticClassModel.Kind = ValueObject.ToLong(model["ACTIONVALUE"]);
            }
            if (model["NOTE"] != null)
            {
                staticClassModel.Note = model["NOTE"].ToString();
            }
            // Values are loaded only when the record has an ID. Otherwise Values keeps whatever
            // the model starts with.
            if (model["ID"] != null)
            {
                // The ID is normalised with ValueObject.ToLong before it is concatenated, so the
                // query text holds a plain number.
                ObjectSet objSetStaticValueObjects = new ObjectSet("FROM DictValueObject where STATICDICTCLASSID=" + ValueObject.ToLong(model["ID"]));
                List<MainObject> objStaticValueObjects = objSetStaticValueObjects.List();

                MetaStaticDictValuesCollectionPGModel valuesCollectionModel = new MetaStaticDictValuesCollectionPGModel();
                foreach (MainObject staticValueObject in objStaticValueObjects)
                {
                    // Each listed object is fetched again by its ID, and it is that fetched
                    // object, not the listed one, that gets converted.
                    MainObject objStaticValueObject = Modal.DefaultModal.GetObject(ValueObject.ToLong(staticValueObject["ID"]));
                    MetaStaticDictValuePGModel valueModel = ConvertStaticValueObjectToPGModel(objStaticValueObject);
                    valuesCollectionModel.Add(valueModel);
                }
                staticClassModel.Values = valuesCollectionModel;

            }
            return staticClassModel;
         }

        /// <summary>
        /// Uses the same column mapping as ConvertDictValueObjectToPGModel: CODE is upper-cased and
        /// numeric columns go through ValueObject.ToLong.
        /// </summary>
        public static MetaStaticDictValuePGModel ConvertStaticValueObjectToPGModel(MainObject model)
        {
            MetaStaticDictValuePGModel staticValueModel = new MetaStaticDictValuePGModel();
            staticValueModel.ID = ValueObject.ToLong(model["ID"]);
            if (model["NAME"] != null)
            {
                staticValueModel.Name = model["NAME"].ToString();
            }
            if (model["CODE"] != null)
            {
                staticValueModel.Code = model["CODE"].ToString().ToUpper();
            }
            if (model["STATICDICTCLASSID"] != null)
            {
                staticValueModel.StaticDictClassID = ValueObject.ToLong(model["STATICDICTCLASSID"]);
            }
            if (model["NO"] != null)
            {
                staticValueModel.No = ValueObject.ToLong(model["NO"]);
            }
            if (model["VALUE1"] != null)
            {
                staticValueModel.Value1 = model["VALUE1"].ToString();
            }
            if (model["VALUE2"] != null)
            {
                staticValueModel.Value2 = model["VALUE2"].ToString();
            }
            if (model["VALUE3"] != null)
            {
                staticValueModel.Value3 = model["VALUE3"].ToString();
            }
            if (model["ACTIONVALUE"] != null)
            {
                staticValueModel.KindValue = ValueObject.ToLong(model["ACTIONVALUE"]);
            }
            if (model["NOTE"] != null)
            {
                staticValueModel.Note = model["NOTE"].ToString();
            }
            return staticValueModel;
        }
        #endregion

        #region 新建时的基本数据加载
        /// <summary>
        /// 加载基本数据EOS_META_CLASS的默认数据
        /// </summary>
        /// <returns></returns>
        public static MetaBasePGModel LoadDefaultDataOfMetaBaseObject()
        {
            // Only ClassType is filled, from the business-class dictionary entry. All other base
            // fields keep the model's initial values.
            MetaBasePGModel model = new MetaBasePGModel();
            //默认类型
            model.ClassType = DBManager.GetClassTypeFromDictionary(DictClassType.BusinessClass);         
            return model;
        }

        /// <summary>
        /// 加载点击新建时的IDSpace区域的默认数据。
        /// </summary>
        /// <returns></returns>
        public static MetaIDSpacePGModel LoadDefaultDataOfIDSpaceObject()
        {
            MetaIDSpacePGModel model = new MetaIDSpacePGModel();
            // Every new ID space starts with step 1 and a fixed ValidCount.
            model.Step = 1;
            model.ValidCount = 999999999999;
            // Bounds and the current value come from DBManager.ReturnNewIDSpace. When it returns
            // null, they keep the model's initial values.
            NewIDSpace newIDSpace= DBManager.ReturnNewIDSpace();
            if (newIDSpace != null)
            {
                model.MinValue = newIDSpace.MinValue;
                model.MaxValue = newIDSpace.MaxValue;
                model.CurrentValue = newIDSpace.CurValue;
            }
            return model;
        }

        /// <summary>
        /// 加载点击新建时Table区域的默认数据
        /// </summary>
        /// <returns></returns>
        public static MetaTablePGModel LoadDefaultDataOfTableObject()
        {
            MetaTablePGModel model = new MetaTablePGModel();
            // New tables default to the T_ prefix. ConvertPGModelToTableObject later joins it to
            // the name, giving T_ORDER for ORDER.
            model.Prefix = "T_";//表前缀
            return model;
        }

        /// <summary>
        /// 加载点击新建时Properties区域的默认数据
        /// </summary>
        /// <returns></returns>
        public static MetaPropertyPGModel LoadDefaultDataOfPropertyObject(int currentNo)
        {
            MetaPropertyPGModel model = new MetaPropertyPGModel();
            // Numbers the new property one past the current position, so a currentNo of 5 gives No
            // 6.
            model.No = currentNo + 1;
            model.GroupName = "基本属性";
            // The type, display and read-only values are long dictionary IDs copied as given.
            // DisplayLevel starts at 1.
            model.DataType = 100009100003000002;//string
            model.Display = 100009100002000001;//在界面显示
            model.ReadOnly = 100009100002000002;//可写
            model.DisplayLevel = 1;
            return model;
        }

        /// <summary>
        /// 加载点击新建时的字段默认数据
        /// </summary>
        /// <returns></returns>
        public static MetaFieldPGModel LoadDefaultDataOfFieldObject()
        {
            MetaFieldPGModel model = new MetaFieldPGModel();
            // New fields start with a length of 100. Data type and nullability use dictionary IDs
            // of the same long form as property defaults.
            model.DataType = 100009100003000002;//string
            model.IsNull = 100009100002000001;//非空
            model.Length = 100;
            return model;
        }

        public static MetaStaticDictClassPGModel LoadDefaultDataOfStaticClassObject()
        {
            MetaStaticDictClassPGModel model = new MetaStaticDictClassPGModel();
            // Values stays null until entries are added. ConvertDictClassObjectToPGModel, by
            // contrast, always assigns a collection.
            model.Values = null;
            return model;
        }

        public static MetaStaticDictValuePGModel LoadDefaultDataOfStaticValueObject(long no)
        {
            MetaStaticDictValuePGModel model = new MetaStaticDictValuePGModel();
            // Numbers the new value one past the given position, so no 3 gives No 4.
            model.No = no + 1;
            return model;
        }

        #endregion

        #region 单击实体类加载该类相关的所有数据

        /// <summary>
        /// 加载类的所有信息
        /// </summary>
        /// <param name="baseObj"></param>
        /// <returns></returns>
        public static MetaClassPGModel LoadCompleteDataOfMetaClass(MainObject baseObj)
        {
            // Fills every part, including relation and method, through ObjectSet queries keyed on
            // the base model's ID, so the base conversion must run first. Each single part is null
            // unless exactly one row matches, and field and property collections are null when
            // empty, unlike LoadData's empty collections.
            MetaClassPGModel model = new MetaClassPGModel();

            // The base model supplies the ID used by all of the following queries.
            MetaBasePGModel metabaseModel = ConvertBaseObjectToPGModel(baseObj);
            MetaIDSpacePGModel idspaceModel = GetIDSpaceObjectOfClass(metabaseModel);
            MetaInheritorPGModel inheritorModel = GetInheritorObjectOfClass(metabaseModel);
            // Relation and method are loaded as single models, so a class with zero or several
            // relations or methods gets null here.
            MetaRelationPGModel relationModel = GetRelationObjectOfClass(metabaseModel);
            MetaTablePGModel tableModel = GetTableObjectOfClass(metabaseModel);
            MetaPropertiesCollectionPGModel propertiesModel = GetPropertiesObjectOfClass(metabaseModel);
            MetaMethodPGModel methodModel = GetMethodObjectOfClass(metabaseModel);
            MetaFieldsCollectionPGModel fieldsModel = GetFieldsObjectOfClass(metabaseModel);

            model.BaseModel = metabaseModel;
            model.IDSpaceModel = idspaceModel;
            model.InheritorModel = inheritorModel;
            model.RelationModel = relationModel;
            model.TableModel = tableModel;
            model.PropertyModel = propertiesModel;
            model.MethodModel = methodModel;
            model.FieldModel = fieldsModel;

            return model;
        }

        private static MetaFieldsCollectionPGModel GetFieldsObjectOfClass(MetaBasePGModel baseModel)
        {
            MetaFieldsCollectionPGModel fieldsModel = null;
            // The outer part names the FieldItemObject kind, while the subquery names the
            // S_Class_Table table directly. The subquery must yield one table ID for the
            // comparison to hold.
            ObjectSet objSetFields = new ObjectSet(" FROM FieldItemObject WHERE TABLEID=(SELECT TABLEID FROM S_Class_Table WHERE CLASSID="+baseModel.ID+")");
            List<MainObject> objFields = objSetFields.List();
            // Null remains the result when the query returns nothing, so callers must check before
            // iterating.
            if (objFields != null && objFields.Count > 0)
            {
                fieldsModel = new MetaFieldsCollectionPGModel();
                foreach (var item in objFields)
                {
                    // Listed objects are converted directly, without the per-ID fetch that the
                    // DBManager path performs.
                    MetaFieldPGModel fieldModel = ConvertFieldObjectToPGModel(item);
                    fieldsModel.Add(fieldModel);
                }
            }

            return fieldsModel;
        }

        private static MetaMethodPGModel GetMethodObjectOfClass(MetaBasePGModel baseModel)
        {
            MetaMethodPGModel methodModel = null;
            // Queries methods by CLASSID. Only a single-row result becomes a model.
            ObjectSet objSetMethods = new ObjectSet(" FROM EntityMethod WHERE CLASSID=" + baseModel.ID);
            List<MainObject> objMethods = objSetMethods.List();
            if (objMethods != null && objMethods.Count == 1)
            {
                methodModel = ConvertMethodObjectToPGModel(objMethods[0]);
            }
            return methodModel;
        }

        private static MetaPropertiesCollectionPGModel GetPropertiesObjectOfClass(MetaBasePGModel baseModel)
        {
            MetaPropertiesCollectionPGModel propertiesModel = null;
            // Lists the class's properties with no ORDER BY, so their order follows the query
            // result rather than ID.
            ObjectSet objSetProperties = new ObjectSet(" FROM EntityProperty WHERE CLASSID=" + baseModel.ID);
            List<MainObject> objProperties = objSetProperties.List();
            if (objProperties != null && objProperties.Count > 0)
            {
                propertiesModel = new MetaPropertiesCollectionPGModel();
                foreach (var item in objProperties)
                {
                    MetaPropertyPGModel propertyModel = ConvertPropertyObjectToPGModel(item);
                    propertiesModel.Add(propertyModel);
                }
            }

            return propertiesModel;
        }

        private static MetaTablePGModel GetTableObjectOfClass(MetaBasePGModel baseModel)
        {
            MetaTablePGModel tableModel = null;
            // Takes two steps: first the class-table link by CLASSID, then the table by that
            // link's TABLEID. Each step requires exactly one row, or the result stays null.
            ObjectSet objSetTableClasses = new ObjectSet("FROM EntityTable WHERE CLASSID=" + baseModel.ID);
            List<MainObject> objTableClasses = objSetTableClasses.List();
            if (objTableClasses != null && objTableClasses.Count == 1)
            {
                // TABLEID is normalised with ValueObject.ToLong before it is placed in the second
                // query.
                ObjectSet objSetTables = new ObjectSet("FROM TableItemObject WHERE ID=" + ValueObject.ToLong(objTableClasses[0]["TABLEID"]));
                List<MainObject> objTables =  objSetTables.List();
                if (objTables != null && objTables.Count == 1)
                {
                    tableModel = ConvertTableObjectToPGModel(objTables[0]);
                }
            }

            return tableModel;
        }

        private static MetaRelationPGModel GetRelationObjectOfClass(MetaBasePGModel baseModel)
        {
            MetaRelationPGModel relationModel = null;
            // Relations are matched on a CLASSID column, and only a single match is converted.
            ObjectSet objSetRelations = new ObjectSet(" FROM EntityRelation WHERE CLASSID=" + baseModel.ID);
            List<MainObject> objRelations = objSetRelations.List();
            if (objRelations != null && objRelations.Count == 1)
            {
                relationModel = ConvertRelationObjectToPGModel(objRelations[0]);
            }
            return relationModel;
        }

        private static MetaInheritorPGModel GetInheritorObjectOfClass(MetaBasePGModel baseModel)
        {
            MetaInheritorPGModel inheritorModel = null;
            // Finds the inheritor row by CLASSID. Zero or several rows leave the result null.
            ObjectSet objSetInheritors = new ObjectSet(" FROM ClassInheritor WHERE CLASSID=" + baseModel.ID);
            List<MainObject> objInheritors = objSetInheritors.List();
            if (objInheritors != null && objInheritors.Count == 1)
            {
                inheritorModel = ConvertInheritObjectToPGModel(objInheritors[0]);
            }
            return inheritorModel;
        }

        private static MetaIDSpacePGModel GetIDSpaceObjectOfClass(MetaBasePGModel baseModel)
        {
            MetaIDSpacePGModel idspaceModel = null;
            // ID spaces are found by their own CLASSID column, the same key the DBManager-based
            // GetMetaIDSpaceObject filters on.
            ObjectSet objSetIDSpaces = new ObjectSet(" FROM IdSpace WHERE CLASSID=" + baseModel.ID);
            List<MainObject> objIDSpaces = objSetIDSpaces.List();
            if (objIDSpaces != null && objIDSpaces.Count == 1)
            {
                idspaceModel = ConvertIdSpaceObjectToPGModel(objIDSpaces[0]);
            }
            return idspaceModel;
        }
        #endregion
    }
}
