/*
 * Maps a MetaClassPGModel onto an S_CF_Class row so that BaseMetaComponent can insert it. The
 * constructor fixes the row ID up front, either reusing the ID already stored for the class name
 * or drawing a new one through GetAssignedID. InsertParameters then emits that ID together with
 * the model's name, codes, rules, note and icon bytes. Whether the class has an ID space follows
 * from the model's IDSpaceModel, and its entity type comes from comparing the model's class type
 * with the dictionary value for SiStructureEntity.
 */
using System;
using System.Collections.Generic;
using BRIRARIA.InitComponents.MetaComponents.PGModel;
using BRIRARIA.ToolUtilities;
using BRIRARIA.Framework.DBConnectionManager.SQLObject;
using System.Data;

namespace BRIRARIA.InitComponents.MetaComponents
{
    public class MetaClassModelComponent : BaseMetaComponent
    {
        private MetaIDSpacePGModel m_IDSpace;
        /// <summary>
        /// Replaced by the constructor argument before any member reads it.
        /// </summary>
        MetaClassPGModel model = new MetaClassPGModel();
        public MetaClassModelComponent(MetaClassPGModel pg_model, MetaIDSpacePGModel pgIDSpace)
        {
            // model must be set before GetAssignedID runs, because HaveIDSpace and ClassType both
            // read it.
            model = pg_model;
            this.m_IDSpace = pgIDSpace;
            
            // A positive result means S_CF_CLASS already holds a class of this name, and its ID is
            // reused.
            long classID = DBManager.GetClassIDByName(pg_model.BaseModel.Name, "S_CF_CLASS");
            if (classID > 0)
            {
                this.ID = classID;
            }
            else
            {
                // A new class draws an ID by the base rules. Without an ID space, an
                // SiStructureEntity takes MAX(ID)+1 (FirstID on an empty table) and a
                // StructureEntity reads the named space. With one, the named space is used if it
                // exists exactly once, otherwise MAX(ID)+1.
                this.ID = this.GetAssignedID();
            }
        }
        private long iD;

        public long ID
        {
            get { return iD; }
            set { iD = value; }
        }
        /// <summary>
        /// 获取当前模型是否有效
        /// </summary>
        /// <returns></returns>
        public bool CheckModelValid()
        {
            // Performs no checks and reports every model as valid.
            return true;
        }
        #region IDBTableDataImp 成员

        public override String TableName
        {
            get
            {
                // Not one of the CLASSID-keyed tables in the base, so the duplicate check and the
                // update WHERE use the Name column.
                return "S_CF_Class";
            }
        }

        public override List<NameValue> InsertParameters
        {
            get
            {
                // Each read builds a new list; SaveObject reads this property three times, and
                // with an ID space each read repeats the GetIdSpaceID lookup.
                List<NameValue> parameter = new List<NameValue>();
                NameValue nameValue;

                nameValue = new NameValue();
                nameValue.DataType = System.Data.DbType.Int64;
                nameValue.Name = "ID";
                // The ID fixed in the constructor, so the inserted row keeps the ID chosen there.
                nameValue.Value = iD;
                parameter.Add(nameValue);

                nameValue = new NameValue();
                nameValue.DataType = System.Data.DbType.String;
                nameValue.Name = "Name";
                // Name is the key the base uses for the duplicate check and for the update WHERE.
                nameValue.Value = model.BaseModel.Name;
                parameter.Add(nameValue);
                nameValue = new NameValue();
                nameValue.DataType = System.Data.DbType.String;
                nameValue.Name = "Code";
                nameValue.Value = model.BaseModel.Code;
                parameter.Add(nameValue);
                nameValue = new NameValue();
                nameValue.DataType = System.Data.DbType.String;
                nameValue.Name = "ShortCode";
                nameValue.Value = model.BaseModel.ShortClassName;
                parameter.Add(nameValue);
                nameValue = new NameValue();
                nameValue.DataType = System.Data.DbType.String;
                nameValue.Name = "ImplementCode";
                nameValue.Value = model.BaseModel.FullClassName;
                parameter.Add(nameValue);

                nameValue = new NameValue();
                nameValue.DataType = System.Data.DbType.Int64;
                nameValue.Name = "Type";
                nameValue.Value = model.BaseModel.ClassType;
                parameter.Add(nameValue);
                nameValue = new NameValue();
                nameValue.DataType = System.Data.DbType.Int64;
                nameValue.Name = "ActionValue";
                nameValue.Value = model.BaseModel.Action;
                parameter.Add(nameValue);
                nameValue = new NameValue();
                nameValue.DataType = System.Data.DbType.Int64;
                nameValue.Name = "KindValue";
                nameValue.Value = model.BaseModel.Kind;
                parameter.Add(nameValue);

                nameValue = new NameValue();
                nameValue.DataType = System.Data.DbType.String;
                nameValue.Name = "CodeRuler";
                nameValue.Value = model.BaseModel.CodeRuler;
                parameter.Add(nameValue);
                nameValue = new NameValue();
                nameValue.DataType = System.Data.DbType.String;
                nameValue.Name = "ValidRuler";
                nameValue.Value = model.BaseModel.ValidRuler;
                parameter.Add(nameValue);
                nameValue = new NameValue();
                nameValue.DataType = System.Data.DbType.String;
                nameValue.Name = "Note";
                nameValue.Value = model.BaseModel.Note;
                parameter.Add(nameValue);

                nameValue = new NameValue();
                nameValue.Name = "Image";
                nameValue.DataType = System.Data.DbType.Binary;
                // A missing icon is stored as a null value; otherwise ImageUtil converts the
                // bitmap to bytes.
                if (model.BaseModel.Icon == null)
                {
                    nameValue.Value = null;
                }
                else
                {
                    nameValue.Value = ImageUtil.BitmapToBytes(model.BaseModel.Icon);
                }
                parameter.Add(nameValue);
                // IDSpaceID is sent only when the model has an ID space, and it is resolved from
                // m_IDSpace's name, not from IDSpaceName.
                if (this.HaveIDSpace)
                {
                    nameValue = new NameValue();
                    nameValue.Name = "IDSpaceID";
                    nameValue.DataType = DbType.Int64;
                    nameValue.Value = DBManager.GetIdSpaceID(m_IDSpace.Name);
                    parameter.Add(nameValue);
                }
                return parameter;

            }

        }

        public override List<NameValue> UpdateParameters
        {
            get { throw new NotSupportedException(); }
        }

        public override List<NameValue> WhereParameters
        {
            get { throw new NotSupportedException(); }
        }
        public override bool HaveIDSpace
        {
            get 
            {
                // Decided by the model's IDSpaceModel; m_IDSpace is not consulted.
                if (model.IDSpaceModel == null)
                {
                    return false;
                }
                return true;
            }
        }

        public override bool BeforeInsert()
        {
            return true;
        }

        public override bool AfterInsert()
        {
            
            return true;
        }

        public override bool BeforeDelete()
        {
            throw new NotSupportedException();
        }

        public override bool AfterDelete()
        {
            throw new NotSupportedException();
        }

        public override bool BeforeUpdate()
        {
            throw new NotSupportedException();
        }

        public override bool AfterUpdate()
        {
            throw new NotSupportedException();
        }

        public override string ClassName
        {
            get { return (model.BaseModel.Name); }
        }

        #endregion

        #region IMetaModelCompImp 成员
        /// <summary>
        /// 获取构件开始ID
        /// </summary>
        public override Int64 FirstID
        {
            get
            {
                // Returned by GetMaxID when S_CF_Class has no rows.
                return 100002000000000001L;
            }
        }

        #endregion

        #region IMetaModelBaseComAPIImp 成员

        public override string IDSpaceName
        {
            // The S_CF_IDSpace NAME that FindIDSpace, GetAssignedIDFromIDSpace and RefreshAssignID
            // look up; it is the same for every class.
            get { return "元类ID空间"; }
        }

        public override DictClassType ClassType
        {
            get 
            {
                // Any class type other than the dictionary value for SiStructureEntity is treated
                // as StructureEntity, so GetAssignedID never reaches its zero-default branch here.
                if (model.BaseModel.ClassType == DBManager.GetClassTypeFromDictionary(DictClassType.SiStructureEntity))
                {
                    return DictClassType.SiStructureEntity;
                }
                return DictClassType.StructureEntity;
            }
        }

        #endregion
    }
}
