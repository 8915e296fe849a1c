/*
 * Maps one property definition from a MetaPropertyPGModel onto a row of S_CF_Property, to be
 * inserted through the BaseMetaComponent hooks. The constructor settles the row ID first. It
 * reuses the ID of an existing property with the same class ID and name when exactly one such row
 * exists, and otherwise takes one from GetAssignedID. InsertParameters then reads that ID, the
 * owning class ID and the model's fields into an ordered list of named, typed values. Only the
 * insert path works: BeforeInsert and AfterInsert return true, while UpdateParameters,
 * WhereParameters and the update and delete hooks throw NotImplementedException.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BRIRARIA.ToolUtilities;
using BRIRARIA.Framework.DBConnectionManager;
using BRIRARIA.Framework.DBConnectionManager.SQLObject;

namespace BRIRARIA.InitComponents.MetaComponents
{
    /// <summary>
    /// Each instance stands for one property of the class passed as classID, and the ID decided in
    /// its constructor is the one that InsertParameters sends.
    /// </summary>
    public class MetaPropertyModelComponent : BaseMetaComponent
    {
        /// <summary>
        /// Supplies every column except ID and ClassID. It is read again on each access to
        /// InsertParameters, so changes made after construction show up in the next list, though
        /// they do not change the ID already chosen.
        /// </summary>
        private BRIRARIA.InitComponents.MetaComponents.PGModel.MetaPropertyPGModel model;

        private BRIRARIA.InitComponents.MetaComponents.PGModel.MetaIDSpacePGModel m_IDSpace;

        /// <summary>
        /// Deciding the ID here means that a property already stored under the same class ID and
        /// name keeps its existing ID instead of receiving a new one.
        /// </summary>
        public MetaPropertyModelComponent(BRIRARIA.InitComponents.MetaComponents.PGModel.MetaPropertyPGModel pgModel, long classID, BRIRARIA.InitComponents.MetaComponents.PGModel.MetaIDSpacePGModel pgIDSpace)
        {
            this.model = pgModel;
            this.m_IDSpace = pgIDSpace;
            this.m_ClassID = classID;

            // The name is embedded as a SQL literal with each single quote doubled, and a null
            // name is matched as an empty string. For example, the name a'b becomes NAME='a''b'.
            // classID is a long, so it is concatenated as plain digits.
            List<long> listProperty = DBManager.GetIDSBySql("SELECT ID FROM S_CF_PROPERTY WHERE CLASSID=" + classID + " AND NAME='" + (pgModel.Name ?? "").Replace("'", "''") + "' order by id");
            // Exactly one positive match is required. No row, several rows with the same class and
            // name, or a non-positive ID all fall through to a newly assigned ID.
            if (listProperty != null && listProperty.Count == 1 && listProperty[0] > 0)
            {
                this.ID = listProperty[0];
            }
            else
            {
                this.ID = this.GetAssignedID();
            }
        }
        //类ID
        private long m_ClassID;
        //ID
        private long iD;

        /// <summary>
        /// The public setter can replace the ID chosen in the constructor, and InsertParameters
        /// uses whatever value is held here at the moment it is read.
        /// </summary>
        public long ID
        {
            get { return iD; }
            set { iD = value; }
        }

        public override string TableName
        {
            get { return "S_CF_Property"; }
        }

        /// <summary>
        /// Builds a fresh list on each read, in a fixed column order starting with ID. Each entry
        /// pairs a column name with a DbType and a value.
        /// </summary>
        public override List<NameValue> InsertParameters
        {
            get
            {
                List<NameValue> parameters = new List<NameValue>();
                NameValue nameValue = null;
                //ID

                nameValue = new NameValue();
                nameValue.DataType = System.Data.DbType.Int64;
                nameValue.Name = "ID";
                nameValue.Value = 0;
                // A long's string form is never empty, so this branch always runs and Value ends
                // as iD. The 0 set just above is only a starting value.
                if (iD.ToString() != "")
                {
                    nameValue.Value = iD;
                }
                parameters.Add(nameValue);

                //名称
                nameValue = new NameValue();
                nameValue.DataType = System.Data.DbType.String;
                nameValue.Name = "Name";
                nameValue.Value = this.model.Name;
                parameters.Add(nameValue);
                //编码
                nameValue = new NameValue();
                nameValue.DataType = System.Data.DbType.String;
                nameValue.Name = "Code";
                // ToUpper stores the code in upper case, so abc is written as ABC. A null Code
                // throws NullReferenceException here, before any list is returned.
                nameValue.Value = this.model.Code.ToUpper();
                parameters.Add(nameValue);
                //别名
                nameValue = new NameValue();
                nameValue.DataType = System.Data.DbType.String;
                nameValue.Name = "AliasName";
                nameValue.Value = this.model.AliasName;
                parameters.Add(nameValue);
                //编号
                nameValue = new NameValue();
                nameValue.DataType = System.Data.DbType.Int64;
                nameValue.Name = "No";
                nameValue.Value = 0;
                // Same pattern as ID: Value starts at 0 and is replaced by the model's value
                // whenever that value's string form is not empty. DataType, Display, ReadOnly and
                // the later integer columns follow this pattern too.
                if (this.model.No.ToString() != "")
                {
                    nameValue.Value = this.model.No;
                }
                parameters.Add(nameValue);
                //类ID
                nameValue = new NameValue();
                nameValue.DataType = System.Data.DbType.Int64;
                nameValue.Name = "ClassID";
                nameValue.Value = 0;
                // m_ClassID is a long, so this check always passes and the class ID given to the
                // constructor is written.
                if (this.m_ClassID.ToString() != "")
                {
                    nameValue.Value = this.m_ClassID;
                }
                parameters.Add(nameValue);
                //分组
                nameValue = new NameValue();
                nameValue.DataType = System.Data.DbType.String;
                nameValue.Name = "GroupName";
                nameValue.Value = this.model.GroupName;
                parameters.Add(nameValue);
                //数据类型
                nameValue = new NameValue();
                nameValue.DataType = System.Data.DbType.Int64;
                nameValue.Name = "DataType";
                nameValue.Value = 0;
                if (this.model.DataType.ToString() != "")
                {
                    nameValue.Value = this.model.DataType;
                }
                parameters.Add(nameValue);
                //默认值
                nameValue = new NameValue();
                nameValue.DataType = System.Data.DbType.String;
                nameValue.Name = "DefaultValue";
                nameValue.Value = this.model.DefaultValue;
                parameters.Add(nameValue);
                //是否显示
                nameValue = new NameValue();
                nameValue.DataType = System.Data.DbType.Int64;
                nameValue.Name = "Display";
                nameValue.Value = 0;
                if (this.model.Display.ToString() != "")
                {
                    nameValue.Value = this.model.Display;
                }
                parameters.Add(nameValue);
                //是否只读
                nameValue = new NameValue();
                nameValue.DataType = System.Data.DbType.Int64;
                nameValue.Name = "ReadOnly";
                nameValue.Value = 0;
                if (this.model.ReadOnly.ToString() != "")
                {
                    nameValue.Value = this.model.ReadOnly;
                }
                parameters.Add(nameValue);
                //静态字典类
                nameValue = new NameValue();
                nameValue.DataType = System.Data.DbType.Int64;
                nameValue.Name = "StaticDictClassID";
                nameValue.Value = 0;
                // The column name and the model member differ here. StaticDictClassID receives
                // StaticDictClass, and below RefClassID receives RefClass, KindValue receives
                // Kind, and OperType receives OperateType.
                if (this.model.StaticDictClass.ToString() != "")
                {
                    nameValue.Value = this.model.StaticDictClass;
                }
                parameters.Add(nameValue);
                //参照类
                nameValue = new NameValue();
                nameValue.DataType = System.Data.DbType.Int64;
                nameValue.Name = "RefClassID";
                nameValue.Value = 0;
                if (this.model.RefClass.ToString() != "")
                {
                    nameValue.Value = this.model.RefClass;
                }
                parameters.Add(nameValue);
                //显示层次
                nameValue = new NameValue();
                nameValue.DataType = System.Data.DbType.Int64;
                nameValue.Name = "DisplayLevel";
                nameValue.Value = 0;
                if (this.model.DisplayLevel.ToString() != "")
                {
                    nameValue.Value = this.model.DisplayLevel;
                }
                parameters.Add(nameValue);
                //值类型
                nameValue = new NameValue();
                nameValue.DataType = System.Data.DbType.Int64;
                nameValue.Name = "KindValue";
                nameValue.Value = 0;
                if (this.model.Kind.ToString() != "")
                {
                    nameValue.Value = this.model.Kind;
                }
                parameters.Add(nameValue);
                //操作类型
                nameValue = new NameValue();
                nameValue.DataType = System.Data.DbType.Int64;
                nameValue.Name = "OperType";
                nameValue.Value = 0;
                if (this.model.OperateType.ToString() != "")
                {
                    nameValue.Value = this.model.OperateType;
                }
                parameters.Add(nameValue);
                //数据来源
                nameValue = new NameValue();
                nameValue.DataType = System.Data.DbType.Int64;
                nameValue.Name = "DataSource";
                nameValue.Value = 0;
                // DataSource goes through long.Parse. Null or empty leaves 0, while text that is
                // not a valid long makes long.Parse throw FormatException and no list is returned.
                if (this.model.DataSource != null && this.model.DataSource.ToString()!="")
                {
                    nameValue.Value = long.Parse(this.model.DataSource);
                }
                parameters.Add(nameValue);
                //表名
                nameValue = new NameValue();
                nameValue.DataType = System.Data.DbType.String;
                nameValue.Name = "TableName";
                nameValue.Value = "";
                // Table and Field fall back to an empty string, so these two columns never receive
                // null from this method. Name, AliasName, GroupName, DefaultValue and Note pass
                // the model value through unchanged.
                if (this.model.Table != null && this.model.Table.ToString()!="")
                {
                    nameValue.Value = this.model.Table;
                }
                parameters.Add(nameValue);
                //字段名
                nameValue = new NameValue();
                nameValue.DataType = System.Data.DbType.String;
                nameValue.Name = "FieldName";
                nameValue.Value = "";
                if (this.model.Field != null && this.model.Field.ToString()!="")
                {
                    nameValue.Value = this.model.Field;
                }
                parameters.Add(nameValue);
                //备注
                nameValue = new NameValue();
                nameValue.DataType = System.Data.DbType.String;
                nameValue.Name = "Note";
                nameValue.Value = this.model.Note;
                parameters.Add(nameValue);

                return parameters;
            }
        }

        public override List<NameValue> UpdateParameters
        {
            // Reading UpdateParameters or WhereParameters throws NotImplementedException, so this
            // component supplies values only for inserts.
            get { throw new NotImplementedException(); }
        }

        public override List<NameValue> WhereParameters
        {
            get { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Returns true, as the relation, table and static dictionary class components also do.
        /// Among these files, only StaticDictionaryValueComponent returns false.
        /// </summary>
        public override bool HaveIDSpace
        {
            get { return true; }
        }

        /// <summary>
        /// BeforeInsert and AfterInsert both return true and do no other work, because the ID was
        /// already settled in the constructor.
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
            // A fixed label, unlike the relation and table components, which return the model's
            // name.
            get { return "属性"; }
        }

        public override long FirstID
        {
            // A constant for this component; each component in these files returns a different
            // FirstID constant.
            get { return 100005000000000001; }
        }

        public override string IDSpaceName
        {
            get { return "类属性ID空间"; }
        }

        public override DictClassType ClassType
        {
            get { return DictClassType.Class; }
        }
    }
}
