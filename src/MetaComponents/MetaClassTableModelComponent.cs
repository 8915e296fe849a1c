/*
 * Records the link between a class and a table as a row of S_Class_Table, to be inserted through
 * BaseMetaComponent. The constructor reuses the ID of an existing row with the same class and
 * table IDs, or else draws one through GetAssignedID. Because HaveIDSpace is always true, that ID
 * comes from the named ID space when it exists exactly once, otherwise from MAX(ID)+1 or FirstID.
 * The base treats S_Class_Table as keyed by ClassID, so the duplicate check and the update
 * matching use the class ID alone.
 */
using System;
using System.Collections.Generic;
using BRIRARIA.InitComponents.MetaComponents.PGModel;
using BRIRARIA.ToolUtilities;
using BRIRARIA.Framework.DBConnectionManager.SQLObject;
using System.Data;

namespace BRIRARIA.InitComponents.MetaComponents
{
    public class MetaClassTableModelComponent : BaseMetaComponent
    {
        private long m_ClassID;
        private long m_TableID;
        public MetaClassTableModelComponent(long classID, long tableID)
        {
            m_ClassID = classID;
            m_TableID = tableID;
            // Exactly one positive match is reused; no row, or several rows, lead to a freshly
            // assigned ID.
            List<long> ids = DBManager.GetIDSBySql("SELECT ID FROM S_CLASS_TABLE WHERE CLASSID=" + classID + " AND TABLEID=" + tableID);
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
        #region IDBTableDataImp 成员

        public long ID
        {
            get { return iD; }
            set { iD = value; }
        }

        public override string TableName
        {
            get
            {
                // Matched case-insensitively against S_CLASS_TABLE in the base, which makes
                // ClassID the key column.
                return "S_Class_Table";
            }
        }

        public override List<NameValue> InsertParameters
        {
            get
            {
                List<NameValue> parameter = new List<NameValue>();
                NameValue nameValue;

                nameValue = new NameValue();
                nameValue.Name = "ID";
                nameValue.DataType = DbType.Int64;
                nameValue.Value = iD;
                parameter.Add(nameValue);

                nameValue = new NameValue();
                // ClassID is the key the base uses: HaveThisData skips the insert when exactly one
                // row has this ClassID, whatever its TableID.
                nameValue.Name = "ClassID";
                nameValue.DataType = System.Data.DbType.Int64;
                nameValue.Value = m_ClassID;
                parameter.Add(nameValue);

                nameValue = new NameValue();
                nameValue.Name = "TableID";
                nameValue.DataType = System.Data.DbType.Int64;
                nameValue.Value = m_TableID;
                parameter.Add(nameValue);

                nameValue = new NameValue();
                nameValue.Name = "No";
                nameValue.DataType = System.Data.DbType.Int64;
                // The No column is fixed at 0 for every link.
                nameValue.Value = 0;
                parameter.Add(nameValue);

                nameValue = new NameValue();
                nameValue.Name = "Note";
                nameValue.DataType = System.Data.DbType.Int64;
                nameValue.Value = m_TableID;
                parameter.Add(nameValue);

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

        public override string ClassName
        {
            get { return "元类-实体"; }
        }

        #endregion

        #region IMetaModelCompImp 成员

        public override Int64 FirstID
        {
            get
            {
                // Returned by GetMaxID when the ID space cannot be found and S_Class_Table has no
                // rows.
                return 100011000000000001L;
            }
        }

        #endregion

        #region IMetaModelBaseComAPIImp 成员

        public override bool HaveIDSpace
        {
            get 
            { 
                // Always true, so SaveObject calls RefreshAssignID to move the named space's
                // CurrentValue to the inserted ID after every successful insert.
                return true; 
            }
        }

        public override string IDSpaceName
        {
            get { return "元类-实体ID空间"; }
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

        #endregion

        #region IMetaModelBaseComAPIImp 成员

        public override DictClassType ClassType
        {
            get { return DictClassType.StructureEntity; }
        }

        #endregion
    }
}
