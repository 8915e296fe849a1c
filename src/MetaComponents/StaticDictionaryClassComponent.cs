/*
 * Builds the insert for one S_Static_DictClass row from a MetaStaticDictClassPGModel. The
 * constructor reuses the ID of the single existing dictionary class with the same name, or
 * otherwise calls GetAssignedID. BeforeInsert calls GetAssignedID again only if the ID has since
 * become 0. InsertParameters writes ID, Name, Code, the model's Kind under ActionValue, and the
 * note. The update and delete members throw NotImplementedException.
 */
using System;
using System.Collections.Generic;
using BRIRARIA.Framework.DBConnectionManager;
using BRIRARIA.Framework.DBConnectionManager.SQLObject;
using BRIRARIA.ToolUtilities;

namespace BRIRARIA.InitComponents.MetaComponents
{
    public class StaticDictionaryClassComponent : BaseMetaComponent
    {
        private long m_ClassID;
        private BRIRARIA.InitComponents.MetaComponents.PGModel.MetaStaticDictClassPGModel m_Model;
        private long iD;

        public StaticDictionaryClassComponent(BRIRARIA.InitComponents.MetaComponents.PGModel.MetaStaticDictClassPGModel pgModel, long classID)
        {
            this.m_ClassID = classID;
            this.m_Model = pgModel;

            // Matches by name only, with single quotes doubled and a null name treated as empty.
            List<long> ids = DBManager.GetIDSBySql("SELECT ID FROM S_STATIC_DICTCLASS WHERE NAME='" + (pgModel.Name ?? "").Replace("'", "''") + "'");
            // Exactly one positive match is required, and anything else leads to a newly assigned
            // ID.
            if (ids != null && ids.Count == 1 && ids[0] > 0)
            {
                this.ID = ids[0];
            }
            else
            {
                this.ID = this.GetAssignedID();
            }
        }

        /// <summary>
        /// The public setter can replace the constructor's ID. BeforeInsert checks for a 0 value
        /// set this way.
        /// </summary>
        public long ID
        {
            get { return iD; }
            set { iD = value; }
        }

        public override string TableName
        {
            get { return "S_Static_DictClass"; }
        }

        /// <summary>
        /// Builds a fresh list on each read, with ID first and the model's fields after it.
        /// </summary>
        public override List<NameValue> InsertParameters
        {
            get
            {
                List<NameValue> parameters = new List<NameValue>();

                NameValue nameValue = new NameValue();
                nameValue.DataType = System.Data.DbType.Int64;
                nameValue.Name="ID";
                nameValue.Value=this.iD;
                parameters.Add(nameValue);

                //Name
                NameValue nameValue1 = new NameValue();
                nameValue1.DataType = System.Data.DbType.String;
                nameValue1.Name="Name";
                nameValue1.Value=this.m_Model.Name;
                parameters.Add(nameValue1);

                //Code
                NameValue nameValue2 = new NameValue();
                nameValue2.DataType = System.Data.DbType.String;
                nameValue2.Name="Code";
                nameValue2.Value=this.m_Model.Code;
                parameters.Add(nameValue2);

                //Kind
                NameValue nameValue3 = new NameValue();
                nameValue3.DataType = System.Data.DbType.Int64;
                // The ActionValue column receives the model's Kind. StaticDictionaryValueComponent
                // fills the same column name from KindValue.
                nameValue3.Name="ActionValue";
                nameValue3.Value=this.m_Model.Kind;
                parameters.Add(nameValue3);

                //note
                NameValue nameValue5 = new NameValue();
                nameValue5.DataType = System.Data.DbType.String;
                nameValue5.Name="note";
                nameValue5.Value=this.m_Model.Note;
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
            get { throw new NotImplementedException(); }
        }

        public override string ClassName
        {
            // Returns the same text as IDSpaceName.
            get { return "静态字典类ID空间"; }
        }

        public override long FirstID
        {
            // A constant for this component, different from the FirstID of every other component
            // in these files.
            get { return 100009000000000001; }
        }

        public override bool HaveIDSpace
        {
            get { return true; }
        }

        public override string IDSpaceName
        {
            get { return "静态字典类ID空间"; }
        }

        public override bool BeforeInsert()
        {
			// A 0 ID, for example one set through the public setter after construction, is
			// replaced by GetAssignedID, while any nonzero ID is kept.
			if (this.iD == 0)
			{
				this.iD = this.GetAssignedID();
			}
           return true;
        }

        public override bool AfterInsert()
        {
            return true;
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

        public override DictClassType ClassType
        {
            get { return DictClassType.Class; }
        }
    }
}
