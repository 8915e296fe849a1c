/*
 * Builds the insert for one S_Static_DictValue row, a value that belongs to the static dictionary
 * class whose ID is passed as staticClassID. Unlike the other components here, HaveIDSpace returns
 * false. The constructor computes the ID through NewID, which takes one more than the highest ID
 * already stored for that dictionary class. InsertParameters writes that ID, the dictionary class
 * ID and the model's fields. BeforeInsert falls back to GetAssignedID only when the ID is 0, and
 * the update and delete members throw NotImplementedException.
 */
using System;
using System.Collections.Generic;
using BRIRARIA.Framework.DBConnectionManager;
using BRIRARIA.Framework.DBConnectionManager.SQLObject;
using System.Data;
using BRIRARIA.ToolUtilities;

namespace BRIRARIA.InitComponents.MetaComponents
{
    /// <summary>
    /// 静态字典值组件
    /// </summary>
    public class StaticDictionaryValueComponent : BaseMetaComponent
    {
        private BRIRARIA.InitComponents.MetaComponents.PGModel.MetaStaticDictValuePGModel m_Model;
        private long m_ClassID;
        private long m_StaticClassID;

        /// <summary>
        /// The ID is computed at once, so it reflects the values stored when the component is
        /// built. Values inserted afterwards do not affect the ID this instance holds.
        /// </summary>
        public StaticDictionaryValueComponent(BRIRARIA.InitComponents.MetaComponents.PGModel.MetaStaticDictValuePGModel pgModel, long classID, long staticClassID)
        {
            this.m_ClassID = classID;

            this.m_Model = pgModel;
            this.m_StaticClassID = staticClassID;

            this.ID = this.NewID();
        }

        //主键ID
        private long iD;

        public long ID
        {
            get { return iD; }
            set { iD = value; }
        }
        //字典类ID
        private long staticDictClass;

        /// <summary>
        /// Reads every value ID of the dictionary class, highest first, and returns the first plus
        /// one; when there are none, it returns the class ID plus one. For example, class ID 700
        /// with stored values 701 and 703 gives 704, and with no stored values it gives 701.
        /// </summary>
        public long NewID()
        {
            long result = 0;
            // m_StaticClassID is a long, so it is concatenated as plain digits. The whole ID list
            // is fetched, though only its first element is used.
            List<long> newIDs = DBManager.GetIDSBySql("SELECT ID FROM S_STATIC_DICTVALUE WHERE  STATICDICTCLASSID=" + this.m_StaticClassID + " ORDER BY ID DESC");
            // A null or empty result takes the else branch and starts numbering just above the
            // class ID.
            if (newIDs != null && newIDs.Count > 0)
            {
                result = newIDs[0] + 1;
            }
            else
            {
                result = this.m_StaticClassID + 1;
            }
            return result;
        }

        /// <summary>
        /// InsertParameters does not read this property. Its StaticDictClassID column comes from
        /// m_StaticClassID given to the constructor.
        /// </summary>
        public long StaticDictClass
        {
            get { return staticDictClass; }
            set { staticDictClass = value; }
        }

        public override string TableName
        {
            get { return "S_Static_DictValue"; }
        }

        /// <summary>
        /// Builds a fresh list on each read, with the ID computed by NewID first, followed by the
        /// dictionary class ID and the model's fields.
        /// </summary>
        public override List<NameValue> InsertParameters
        {
            get
            {
                List<NameValue> parameters = new List<NameValue>();

                NameValue nameValue = new NameValue();
                nameValue.DataType = System.Data.DbType.Int64;
                nameValue.Name = "ID";
                nameValue.Value = this.iD;
                parameters.Add(nameValue);

                //Name
                NameValue nameValue1 = new NameValue();
                nameValue1.DataType = System.Data.DbType.String;
                nameValue1.Name = "Name";
                nameValue1.Value = this.m_Model.Name;
                parameters.Add(nameValue1);

                //Code
                NameValue nameValue2 = new NameValue();
                nameValue2.DataType = System.Data.DbType.String;
                nameValue2.Name = "Code";
                nameValue2.Value = this.m_Model.Code;
                parameters.Add(nameValue2);

                //StaticDictClassID
                NameValue nameValue3 = new NameValue();
                nameValue3.DataType = System.Data.DbType.Int64;
                nameValue3.Name = "StaticDictClassID";
                // The dictionary class ID written here is the staticClassID passed to the
                // constructor, the same value NewID used for its lookup.
                nameValue3.Value = this.m_StaticClassID;
                parameters.Add(nameValue3);

                //No
                NameValue nameValue4 = new NameValue();
                nameValue4.DataType = System.Data.DbType.Int64;
                nameValue4.Name = "No";
                nameValue4.Value = this.m_Model.No;
                parameters.Add(nameValue4);

                //Value1
                NameValue nameValue5 = new NameValue();
                nameValue5.DataType = System.Data.DbType.String;
                nameValue5.Name = "Value1";
                nameValue5.Value = this.m_Model.Value1;
                parameters.Add(nameValue5);

                //Value2
                NameValue nameValue6 = new NameValue();
                nameValue6.DataType = System.Data.DbType.String;
                nameValue6.Name = "Value2";
                nameValue6.Value = this.m_Model.Value2;
                parameters.Add(nameValue6);

                //Value3
                NameValue nameValue7 = new NameValue();
                nameValue7.DataType = System.Data.DbType.String;
                nameValue7.Name = "Value3";
                nameValue7.Value = this.m_Model.Value3;
                parameters.Add(nameValue7);

                //ActionValue
                NameValue nameValue8 = new NameValue();
                nameValue8.DataType = System.Data.DbType.Int64;
                nameValue8.Name = "ActionValue";
                // The ActionValue column is filled from the model's KindValue.
                nameValue8.Value = this.m_Model.KindValue;
                parameters.Add(nameValue8);

                //note
                NameValue nameValue9 = new NameValue();
                nameValue9.DataType = System.Data.DbType.String;
                nameValue9.Name = "note";
                nameValue9.Value = this.m_Model.Note;
                parameters.Add(nameValue9);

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
            get { return "静态字典值"; }
        }

        public override long FirstID
        {
            get { return 100010000000000001; }
        }

        public override bool HaveIDSpace
        {
            // Returns false here, while every other component in these files returns true, since
            // this component's ID comes from NewID.
            get { return false; }
        }

        public override string IDSpaceName
        {
            get { return "静态字典值ID空间"; }
        }

        public override bool BeforeInsert()
        {
			// Only a 0 ID, such as one set through the public setter, is replaced by
			// GetAssignedID. A nonzero ID computed by NewID is kept.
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
