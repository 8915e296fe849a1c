/*
 * Prepares one S_CF_Table row from a MetaTablePGModel and, after the insert, records which class
 * the table belongs to. The constructor reuses the ID of the single existing table with the same
 * name, searched across all classes, and otherwise calls GetAssignedID. InsertParameters supplies
 * ID, Code, Name, AliasName, NamePrefix and Note. AfterInsert then saves a
 * MetaClassTableModelComponent that pairs the class ID given to the constructor with this table's
 * ID.
 */
using System;
using System.Collections.Generic;
using BRIRARIA.Framework.DBConnectionManager;
using BRIRARIA.Framework.DBConnectionManager.SQLObject;
using BRIRARIA.ToolUtilities;

namespace BRIRARIA.InitComponents.MetaComponents
{
    public class MetaTableModelComponent : BaseMetaComponent
    {
        private BRIRARIA.InitComponents.MetaComponents.PGModel.MetaTablePGModel model;

        private BRIRARIA.InitComponents.MetaComponents.PGModel.MetaIDSpacePGModel m_IDSpace;

        private long m_ClassID;

        public MetaTableModelComponent(BRIRARIA.InitComponents.MetaComponents.PGModel.MetaTablePGModel pgModel, long classID, BRIRARIA.InitComponents.MetaComponents.PGModel.MetaIDSpacePGModel pgIdSpace)
        {
            this.model = pgModel;
            this.m_IDSpace = pgIdSpace;
            this.m_ClassID = classID;

            // The lookup filters by name only, not by class ID, so a table name already stored for
            // any class yields that existing ID. Single quotes are doubled, and a null name is
            // matched as empty.
            List<long> ids = DBManager.GetIDSBySql("SELECT ID FROM S_CF_TABLE WHERE NAME='" + (pgModel.Name ?? "").Replace("'", "''") + "'");
            // Zero matches, several matches or a non-positive ID fall back to GetAssignedID.
            if (ids != null && ids.Count == 1 && ids[0] > 0)
            {
                this.ID = ids[0];
            }
            else
            {
                this.ID = this.GetAssignedID();
            }
        }

        private long iD;

        public long ID
        {
            get { return iD; }
            set { iD = value; }
        }

        public override string TableName
        {
            get { return "S_CF_Table"; }
        }

        public override List<NameValue> InsertParameters
        {
            get
            {
                List<NameValue> parameters = new List<NameValue>();

                //ID
                NameValue nameValue = new NameValue();
                nameValue.Name = "ID";
                nameValue.DataType = System.Data.DbType.Int64;
                nameValue.Value = this.iD;
                parameters.Add(nameValue);

                //Code
                NameValue nameValue1 = new NameValue();
                nameValue1.Name = "Code";
                nameValue1.DataType = System.Data.DbType.String;
                nameValue1.Value = this.model.Code;
                parameters.Add(nameValue1);

				//Name
				NameValue nameValue2 = new NameValue();
                nameValue2.Name = "Name";
                nameValue2.DataType = System.Data.DbType.String;
                nameValue2.Value = this.model.Name;
                parameters.Add(nameValue2);

				//AliasName
				NameValue nameValue3 = new NameValue();
                nameValue3.Name = "AliasName";
                nameValue3.DataType = System.Data.DbType.String;
                nameValue3.Value = this.model.AliasName;
                parameters.Add(nameValue3);

				//NamePrefix
				NameValue nameValue4 = new NameValue();
                nameValue4.Name = "NamePrefix";
                nameValue4.DataType = System.Data.DbType.String;
                // The NamePrefix column is filled from the model's Prefix.
                nameValue4.Value = this.model.Prefix;
                parameters.Add(nameValue4);

				//Note
				NameValue nameValue5 = new NameValue();
                nameValue5.Name = "Note";
                nameValue5.DataType = System.Data.DbType.String;
                nameValue5.Value = this.model.Note;
                parameters.Add(nameValue5);

                return parameters;
            }
        }

        public override List<NameValue> UpdateParameters
        {
            get { throw new NotImplementedException(); }
        }

        public override List<NameValue> WhereParameters
        {
            get {throw new NotImplementedException(); }
        }

        /// <summary>
        /// Returns true, the same as the property and relation components.
        /// </summary>
        public override bool HaveIDSpace
        {
            get { return true; }
        }

        public override bool BeforeInsert()
        {
            return true;
        }

        /// <summary>
        /// Builds the class-table link from m_ClassID and the same iD that InsertParameters sent,
        /// so the link names the table ID written for this row.
        /// </summary>
        public override bool AfterInsert()
        {
            //保存类-实体表关系
            MetaClassTableModelComponent classTableComponent = new MetaClassTableModelComponent(this.m_ClassID, this.iD);

            long newID;
            // The hook's result is exactly what SaveObject returns for the link. The ID it reports
            // through the out parameter is discarded.
            return classTableComponent.SaveObject(out newID);
        }

        /// <summary>
        /// Each delete and update hook throws NotImplementedException when called.
        /// </summary>
        public override bool BeforeDelete()
        {
            throw new NotImplementedException();
        }

        public override bool AfterDelete()
        {
            throw new NotImplementedException();
        }

        public override bool BeforeUpdate()
        {
            throw new NotImplementedException();
        }

        public override bool AfterUpdate()
        {
            throw new NotImplementedException();
        }

        public override string ClassName
        {
            // Returns the table's own name from the model.
            get { return  this.model.Name; }
        }

        public override long FirstID
        {
            // A constant for this component, different from the FirstID of every other component
            // in these files.
            get { return 100007000000000001; }
        }

        public override string IDSpaceName
        {
            get { return "实体表ID空间"; }
        }

        public override DictClassType ClassType
        {
            get { return DictClassType.Class; }
        }
    }
}
