/*
 * Turns a MetaRelationPGModel, which describes a link between a source class and a destination
 * class, into the parameter list for one S_CF_Relation row. The constructor fixes the row ID. It
 * reuses the ID of the single existing relation with the same class ID and name, or else calls
 * GetAssignedID. InsertParameters reads that ID and the model, resolves the source and destination
 * class names to IDs through DBManager.GetClassIDByName against S_CF_Class, and converts the
 * numeric fields from text with long.Parse. Only inserts are supported, and the update and delete
 * members throw NotImplementedException.
 */
using System;
using System.Collections.Generic;
using BRIRARIA.Framework.DBConnectionManager;
using BRIRARIA.Framework.DBConnectionManager.SQLObject;
using BRIRARIA.ToolUtilities;

namespace BRIRARIA.InitComponents.MetaComponents
{
    public class MetaRelationModelComponent : BaseMetaComponent
    {
        private BRIRARIA.InitComponents.MetaComponents.PGModel.MetaRelationPGModel model;

        private BRIRARIA.InitComponents.MetaComponents.PGModel.MetaIDSpacePGModel m_IDSpace;

        public MetaRelationModelComponent(BRIRARIA.InitComponents.MetaComponents.PGModel.MetaRelationPGModel pgModel, long classID, BRIRARIA.InitComponents.MetaComponents.PGModel.MetaIDSpacePGModel pgIDSpace)
        {
            this.m_IDSpace = pgIDSpace;
            this.m_ClassID = classID;
            this.model = pgModel;

            // Single quotes in the name are doubled and a null name is matched as empty. The query
            // has no ORDER BY, but the result is used only when exactly one row matches.
            List<long> ids = DBManager.GetIDSBySql("SELECT ID FROM S_CF_RELATION WHERE CLASSID=" + classID + " AND NAME='" + (pgModel.Name ?? "").Replace("'", "''") + "'");
            // Zero matches, several matches or a non-positive ID all lead to a newly assigned ID.
            if (ids != null && ids.Count == 1 && ids[0] > 0)
            {
                this.ID = ids[0];
            }
            else
            {
                this.ID = this.GetAssignedID();
            }
        }

        private long m_ClassID;
        //ID
        private long iD;
        //SourceClassID
        private long sourceClassID;
        //DestClassID
        private long destClassID;

        public long ID
        {
            get { return iD; }
            set { iD = value; }
        }

        /// <summary>
        /// The SourceClassID column written by InsertParameters comes from a name lookup, not from
        /// this property. The same holds for DestClassID.
        /// </summary>
        public long SourceClassID
        {
            get { return sourceClassID; }
            set { sourceClassID = value; }
        }

        public long DestClassID
        {
            get { return destClassID; }
            set { destClassID = value; }
        }

        public override string TableName
        {
            get { return "S_CF_Relation"; }
        }

        /// <summary>
        /// Each read rebuilds the list and calls GetClassIDByName twice, once for the source class
        /// name and once for the destination class name.
        /// </summary>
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

                //NO
                NameValue nameValue3 = new NameValue();
                nameValue3.Name = "NO";
                nameValue3.DataType = System.Data.DbType.Int64;
                // No is passed through as it is, without the 0 default used in the property
                // component.
                nameValue3.Value = this.model.No;
                parameters.Add(nameValue3);

                //ClassID
                NameValue nameValue4 = new NameValue();
                nameValue4.Name = "ClassID";
                nameValue4.DataType = System.Data.DbType.Int64;
                nameValue4.Value = this.m_ClassID;
                parameters.Add(nameValue4);

                //SourceName
                NameValue nameValue5 = new NameValue();
                nameValue5.Name = "SourceName";
                nameValue5.DataType = System.Data.DbType.String;
                nameValue5.Value = this.model.SourceClass;
                parameters.Add(nameValue5);

                //SourceClassID
                nameValue5 = new NameValue();
                nameValue5.Name = "SourceClassID";
                nameValue5.DataType = System.Data.DbType.Int64;
                // Resolves the model's source class name to an ID in S_CF_Class. The name itself
                // is also stored in SourceName just above.
                nameValue5.Value = DBManager.GetClassIDByName(this.model.SourceClass,"S_CF_Class");
                parameters.Add(nameValue5);

                //SourceProperty
                nameValue5 = new NameValue();
                nameValue5.Name = "SourceProperty";
                nameValue5.DataType = System.Data.DbType.Int64;
                // SourceProperty is converted with long.Parse, which throws ArgumentNullException
                // on null and FormatException on non-numeric text. The same applies to
                // DestProperty, RelationType, SourceField, RelationTable and RelationField below,
                // so one bad field stops the whole list from being built.
                nameValue5.Value = long.Parse(this.model.SourceProperty);
                parameters.Add(nameValue5);

                //DestName
                nameValue5 = new NameValue();
                nameValue5.Name = "DestName";
                nameValue5.DataType = System.Data.DbType.String;
                nameValue5.Value = this.model.DestClass;
                parameters.Add(nameValue5);

                //DestClassID
                nameValue5 = new NameValue();
                nameValue5.Name = "DestClassID";
                nameValue5.DataType = System.Data.DbType.Int64;
                nameValue5.Value = DBManager.GetClassIDByName(this.model.DestClass, "S_CF_Class");
                parameters.Add(nameValue5);

                //DestProperty
                nameValue5 = new NameValue();
                nameValue5.Name = "DestProperty";
                nameValue5.DataType = System.Data.DbType.Int64;
                nameValue5.Value = long.Parse(this.model.DestProperty);
                parameters.Add(nameValue5);

                //RelationType
                nameValue5 = new NameValue();
                nameValue5.Name = "RelationType";
                nameValue5.DataType = System.Data.DbType.Int64;
                nameValue5.Value = long.Parse(this.model.RelationType);
                parameters.Add(nameValue5);

                //SourceField
                nameValue5 = new NameValue();
                nameValue5.Name = "SourceField";
                nameValue5.DataType = System.Data.DbType.Int64;
                nameValue5.Value = long.Parse(this.model.SourceField);
                parameters.Add(nameValue5);

                //RelationTable
                nameValue5 = new NameValue();
                nameValue5.Name = "RelationTable";
                nameValue5.DataType = System.Data.DbType.Int64;
                // The RelationTable and RelationField columns are filled from the model's
                // DestRelationTable and DestRelationField.
                nameValue5.Value = long.Parse(this.model.DestRelationTable);
                parameters.Add(nameValue5);

                //RelationField
                nameValue5 = new NameValue();
                nameValue5.Name = "RelationField";
                nameValue5.DataType = System.Data.DbType.Int64;
                nameValue5.Value = long.Parse(this.model.DestRelationField);
                parameters.Add(nameValue5);

                //note
                nameValue5 = new NameValue();
                // This parameter name is lower case, as in the static dictionary components, while
                // the property and table components use Note.
                nameValue5.Name = "note";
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
            get { throw new NotImplementedException(); }
        }

        public override bool HaveIDSpace
        {
            get { return true; }
        }

        /// <summary>
        /// Both insert hooks return true with no further work, because the ID is already fixed by
        /// the constructor.
        /// </summary>
        public override bool BeforeInsert()
        {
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

        public override string ClassName
        {
            // Returns the relation's own name from the model, so the value differs per instance.
            get { return this.model.Name; }
        }

        public override long FirstID
        {
            // A constant for this component, different from the FirstID of every other component
            // in these files.
            get { return 100004000000000001; }
        }

        public override string IDSpaceName
        {
            get { return "类关联ID空间"; }
        }

        public override DictClassType ClassType
        {
            get { return DictClassType.Class; }
        }
    }
}
