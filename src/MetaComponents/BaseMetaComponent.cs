/*
 * Handles the shared insert, update and delete work for metadata records, while subclasses supply
 * the table name, column values and ID-space settings through abstract members. A new ID comes
 * either from a named S_CF_IDSpace row (CurrentValue plus Step) or from MAX(ID)+1 of the table,
 * with FirstID used for an empty table. GetAssignedID picks between the two from HaveIDSpace,
 * ClassType and whether the named space exists. SaveObject runs BeforeInsert, skips a row already
 * present by key, inserts, writes the new ID back as the space's CurrentValue, then runs
 * AfterInsert.
 */
using System;
using System.Collections.Generic;
using BRIRARIA.ToolUtilities;
using BRIRARIA.Framework.DBConnectionManager.SQLObject;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace BRIRARIA.InitComponents.MetaComponents
{
    /// <summary>
    /// 数据库基类构件抽象类
    /// </summary>
    /// <remarks>
    /// <para>
    /// 功能：
    ///    1、数据库插入、删除及更新单条数据
    ///    2、获取当前可用ID值
    ///    3、检查ID冲突
    /// </para>
    /// </remarks>
    public abstract class BaseMetaComponent
    {
        /// <summary>
        /// 获取数据表名称
        /// </summary>
        public abstract string TableName { get;  }
        /// <summary>
        /// 获取插入时所需字段名称及数据类型
        /// </summary>
        public abstract List<NameValue> InsertParameters { get;  }
        /// <summary>
        /// 获取更新时所需字段名称及数据类型
        /// </summary>
        public abstract List<NameValue> UpdateParameters { get; }
        /// <summary>
        /// 获取更新或查询时where后面所需要的条件，如果没有，就
        /// 用DEFAULL字符串代表
        /// </summary>
        public abstract List<NameValue> WhereParameters { get; }
        /// <summary>
        /// 获取对象类别名称
        /// </summary>
        public abstract string ClassName { get; }
        /// <summary>
        /// 获取对象的类型
        /// </summary>
        /// <remarks>
        /// 1、它是一个枚举类型。
        /// 2、它所对应的是对象类别树中的叶子节点。
        /// </remarks>
        public abstract DictClassType ClassType { get;  }
        /// <summary>
        /// 该对象对应的ID空间的起始ID值
        /// </summary>
        public abstract Int64 FirstID { get; }
        /// <summary>
        /// 对象是否有对应的ID空间
        /// </summary>
        /// <remarks>
        /// 1、如果没有ID空间，则通过最大ID方式分配ID值
        /// </remarks>
        public abstract bool HaveIDSpace { get; }
        /// <summary>
        /// 获取ID空间的名称
        /// </summary>
        public abstract string IDSpaceName { get; }

        /// <summary>
        /// 开始插入前的准备工作
        /// </summary>
        /// <remarks>
        /// 主要是初始化自身对象的属性
        /// </remarks>
        /// <returns></returns>
        public abstract bool BeforeInsert();
        /// <summary>
        /// 插入后结束工作
        /// </summary>
        public abstract bool AfterInsert();
        /// <summary>
        /// 开始删除前的准备工作
        /// </summary>
        /// <returns></returns>
        public abstract bool BeforeDelete();
        /// <summary>
        /// 删除后结束工作
        /// </summary>
        public abstract bool AfterDelete();
        /// <summary>
        /// 开始更新前的准备工作
        /// </summary>
        /// <returns></returns>
        public abstract bool BeforeUpdate();
        /// <summary>
        /// 更新后结束工作
        /// </summary>
        public abstract bool AfterUpdate();
        /// <summary>
        /// 获取当前可以用的ID值
        /// </summary>
        /// <returns></returns>
        public long GetAssignedID()
        {
            // Stays 0 when no branch matches, that is, when there is no ID space and ClassType is
            // neither SiStructureEntity nor StructureEntity.
            long assignedID = 0;

            //通过最大ID方式获取
            if (!this.HaveIDSpace && this.ClassType == DictClassType.SiStructureEntity)
            {
                // An SiStructureEntity without an ID space takes MAX(ID)+1 of its own table, or
                // FirstID when the table is empty.
                assignedID = this.GetMaxID();
            }
            else if (!this.HaveIDSpace && this.ClassType == DictClassType.StructureEntity)
            {
                // A StructureEntity still reads the S_CF_IDSpace row named by IDSpaceName even
                // though HaveIDSpace is false, and gets 0 if that row is missing.
                assignedID = this.GetAssignedIDFromIDSpace();
            }
            else if (this.HaveIDSpace && this.FindIDSpace() == false)
            {
                // The ID space is declared but FindIDSpace did not see exactly one row with that
                // name, so the table maximum is used instead.
                assignedID = this.GetMaxID();
            }
            else if (this.HaveIDSpace && this.FindIDSpace())
            {
                // FindIDSpace runs its query a second time here, because the previous condition's
                // result is not kept.
                assignedID = this.GetAssignedIDFromIDSpace();
            }
            
            return assignedID;
        }
        /// <summary>
        /// 根据数据库中的最大值获取ID值
        /// </summary>
        /// <returns></returns>
        protected Int64 GetMaxID()
        {
            Int64 nextID = this.FirstID;
            // Counting first lets an empty table return FirstID, since MAX(ID) over no rows yields
            // NULL.
            DataTable table = DBManager.Query("SELECT COUNT(*) AS ID FROM " + this.TableName, this.TableName);

            // A count of "0" or a missing value ends the lookup with FirstID.
            if (!(table != null && table.Rows[0]["ID"] != null) || table.Rows[0]["ID"].ToString().Equals("0"))
            {
                return nextID;
            }

            table = DBManager.Query("SELECT MAX(ID) AS ID FROM " + this.TableName, this.TableName);
            if (table != null && table.Rows[0]["ID"] != null && table.Rows[0]["ID"].ToString().Length > 0)
            {
                // Example: MAX(ID) = 57 gives 58; an empty result string leaves nextID at FirstID.
                nextID = Int64.Parse(table.Rows[0]["ID"].ToString()) + 1;
            }

            return nextID;
        }
        /// <summary>
        /// 判断是否有给定的ID空间
        /// </summary>
        /// <returns></returns>
        protected bool FindIDSpace()
        {
            bool found = false;
            // Single quotes in the name are doubled so they stay inside the SQL string literal,
            // and a null name is matched as an empty string.
            DataTable table = DBManager.Query("SELECT COUNT(*) AS A FROM S_CF_IDSpace  WHERE NAME='" + (this.IDSpaceName ?? "").Replace("'", "''") + "'", TableName);
            // Only a count of exactly 1 counts as found; 0, or several rows with the same name,
            // return false.
            if (table != null && table.Rows.Count == 1 && !(table.Rows[0]["A"].ToString() == "") && Int64.Parse(table.Rows[0]["A"].ToString()).Equals(1))
            {
                found = true;
            }
            return found;
        }
        /// <summary>
        /// 根据对象ID获取对象所属的一个ID空间可分配的ID值
        /// </summary>
        /// <param name="classID"></param>
        /// <returns></returns>
        public long GetAssignedID(long classID)
        {
            // Returns 0 unless exactly one S_CF_IDSpace row has this CLASSID and its CurrentValue
            // is not empty.
            long nextID = 0;
            
            // Selects CurrentValue and Step of the ID-space row, filtered by CLASSID passed as a
            // typed Int64 parameter.
            SQLCommandSelect sqlCmd = new SQLCommandSelect(new SqlCommand());
            sqlCmd.AddTable("S_CF_IDSpace");
            sqlCmd.AddShowField("CurrentValue");
            sqlCmd.AddShowField("Step");

            NameValue tempNameValue = new NameValue();
            tempNameValue.Name = "CLASSID";
            tempNameValue.DataType = DbType.Int64;
            tempNameValue.Value = classID;
            sqlCmd.AddWhere(tempNameValue);
            DataTable table = DBManager.Query(sqlCmd);
            if (table != null && table.Rows.Count == 1 && table.Rows[0]["CurrentValue"].ToString() != "")
            {
                long currentValue = long.Parse(table.Rows[0]["CurrentValue"].ToString());
                // Example: CurrentValue 100 and Step 5 give 105; an empty Step falls back to 1,
                // giving 101.
                long step_value = 1;
                if (table.Rows[0]["Step"].ToString() != "")
                {
                    step_value = long.Parse(table.Rows[0]["Step"].ToString());
                }
                nextID = currentValue + step_value;
            }
            return nextID;
        }
        /// <summary>
        /// Same computation as GetAssignedID(long), but the S_CF_IDSpace row is chosen by NAME
        /// equal to IDSpaceName, the same key FindIDSpace and RefreshAssignID use.
        /// </summary>
        private Int64 GetAssignedIDFromIDSpace()
        {
            Int64 nextID = 0;
            SQLCommandSelect sqlCmd = new SQLCommandSelect(new SqlCommand());
            sqlCmd.AddTable("S_CF_IDSpace");
            sqlCmd.AddShowField("CurrentValue");
            sqlCmd.AddShowField("Step");

            NameValue tempNameValue = new NameValue();
            tempNameValue.Name = "NAME";
            tempNameValue.DataType = DbType.String;
            tempNameValue.Value = IDSpaceName;
            sqlCmd.AddWhere(tempNameValue);
            DataTable table = DBManager.Query(sqlCmd);
            // Zero rows, several rows or an empty CurrentValue leave the result at 0.
            if (table != null && table.Rows.Count == 1 && table.Rows[0]["CurrentValue"].ToString() != "")
            {
                Int64 currentValue = Int64.Parse(table.Rows[0]["CurrentValue"].ToString());
                long step_value = 1;
                if (table.Rows[0]["Step"].ToString() != "")
                {
                    step_value = long.Parse(table.Rows[0]["Step"].ToString());
                }
                // Reading does not advance CurrentValue; only RefreshAssignID, called from
                // SaveObject after an insert, writes it.
                nextID = currentValue + step_value;
            }
            return nextID;
        }
        /// <summary>
        /// 将插入型动作转化成更新型动作
        /// </summary>
        /// <returns></returns>
        private SQLCommandUpdate ConvertToUpdateAction()
        {
            // Builds the UPDATE from InsertParameters rather than UpdateParameters: the key column
            // becomes the WHERE condition, ID is left out so the row's ID is not changed, and
            // every other column goes into SET.
            SQLCommandUpdate actionUpdate = new SQLCommandUpdate(new SqlCommand());
            List<NameValue> nameValue = new List<NameValue>();
            List<NameValue> whereNameValue = new List<NameValue>();
            // Upper-casing makes S_Class_Table match as well; these two tables are keyed by
            // CLASSID, every other table by NAME.
            if (this.TableName.ToUpper().Equals("S_CF_INHERITOR") || this.TableName.ToUpper().Equals("S_CLASS_TABLE"))
            {
                foreach (NameValue tempNameValue in InsertParameters)
                {
                    // Parameter names are upper-cased too, so ClassID or classid are recognised.
                    if (tempNameValue.Name.ToUpper().Equals("CLASSID") || tempNameValue.Name.ToUpper().Equals("ID"))
                    {
                        if (tempNameValue.Name.ToUpper().Equals("CLASSID"))
                        {
                            whereNameValue.Add(tempNameValue);
                        }
                    }
                    else
                    {
                        nameValue.Add(tempNameValue);
                    }
                }
            }
            else
            {
                foreach (NameValue tempNameValue in InsertParameters)
                {
                    if (tempNameValue.Name.ToUpper().Equals("NAME") || tempNameValue.Name.ToUpper().Equals("ID"))
                    {
                        if (tempNameValue.Name.ToUpper().Equals("NAME"))
                        {
                            whereNameValue.Add(tempNameValue);
                        }
                    }
                    else
                    {
                        nameValue.Add(tempNameValue);
                    }
                }
            }
            actionUpdate.AddTable(this.TableName);

            foreach (NameValue tempNameValue in nameValue)
            {
                actionUpdate.AddSetValue(tempNameValue);
            }

            foreach (NameValue whereNameV in whereNameValue)
            {
                actionUpdate.AddWhere(whereNameV);
            }
            return actionUpdate;
        }
        /// <summary>
        /// 判断是否可以插入数据
        /// </summary>
        /// <returns></returns>
        protected bool HaveThisData()
        {
            bool exists = false;
            // Rows of S_CF_PROPERTY and S_CF_FIELD are never reported as present, so SaveObject
            // always goes on to insert them.
            if (this.TableName.ToUpper() == "S_CF_PROPERTY" || this.TableName.ToUpper() == "S_CF_FIELD")
            {
                /**属性和字段不存储**/
                return false;
            }

            String strWhereName = "NAME";//默认情况下，某个数据表通过名称存在
            // Inheritance and class-table links are matched on classID, every other table on NAME.
            if (this.TableName.ToUpper().Equals("S_CF_INHERITOR") || this.TableName.ToUpper().Equals("S_CLASS_TABLE"))
            {
                //对于继承关系，通过classID判断
                strWhereName = "classID";
            }

            String strSql = "";
            if (strWhereName.Equals("NAME"))
            {
                // NAME is a string, so the key is quoted with single quotes doubled; the classID
                // branch writes the value unquoted, as a number.
                strSql = "SELECT COUNT(*) AS NUM FROM " + this.TableName + " WHERE " + strWhereName + "='" + GetKeyValueFromInsertParameters().Replace("'", "''") + "'";
            }
            else
            {
                strSql = "SELECT COUNT(*) AS NUM FROM " + this.TableName + " WHERE " + strWhereName + "=" + GetKeyValueFromInsertParameters();
            }
            DataTable table = DBManager.Query(strSql, this.TableName);
            // Only a count of exactly "1" means present; a count of 2 or more reads as absent, and
            // SaveObject then inserts.
            if (table != null && table.Rows != null && table.Rows.Count == 1 && table.Rows[0]["NUM"].ToString() == "1")
            {
                //这表示数据已存在
                exists = true;
            }

            return exists;
        }

        /// <summary>
        /// Returns the value of the first InsertParameters entry whose name matches the key column
        /// case-insensitively (CLASSID for S_CF_INHERITOR and S_CLASS_TABLE, NAME otherwise), or an
        /// empty string when there is none.
        /// </summary>
        private string GetKeyValueFromInsertParameters()
        {
            string keyValue = "";
            
            string keyColumn = "";
            
            if (this.TableName.ToUpper().Equals("S_CF_INHERITOR") || this.TableName.ToUpper().Equals("S_CLASS_TABLE"))
            {
                keyColumn = "CLASSID";
                foreach (NameValue value in InsertParameters)
                {
                    if (value.Name.ToUpper().Equals(keyColumn))
                    {
                        keyValue = value.Value.ToString();
                        break;
                    }
                }
            }
            else
            {
                keyColumn = "NAME";
                foreach (NameValue value in InsertParameters)
                {
                    if (value.Name.ToUpper().Equals(keyColumn))
                    {
                        keyValue = value.Value.ToString();
                        break;
                    }
                }
            }
            return keyValue;
        }

        /// <summary>
        /// 插入数据库信息
        /// </summary>
        /// <param name="objectID">插入对象后，所获取的对象ID</param>
        /// <returns></returns>
        public bool SaveObject(out long objectID)
        {
            // result stays false and objectID stays 0 when BeforeInsert fails or the row already
            // exists.
            bool result = false;
            objectID = 0;
            if (this.BeforeInsert())
            {
                // The duplicate check runs before the table name and parameters are validated, so
                // an existing row returns false without an exception.
                if (HaveThisData())
                {
                    return result;
                }

                SQLCommandInsert actionInsert = new SQLCommandInsert(new SqlCommand());

                if (TableName == "")
                {
                    throw (new Exception("未设置要写入的数据表名称！"));
                }
                actionInsert.AddTable(TableName);

                if (InsertParameters == null)
                {
                    throw (new Exception("未设置插入参数！"));
                }

                foreach (NameValue tempNameValue in InsertParameters)
                {
                    actionInsert.AddSetValue(tempNameValue);
                }
               
                // objectID receives what DBManager.Execute reports for the insert, and that value
                // is what RefreshAssignID stores next.
                bool inserted = DBManager.Execute(actionInsert, out objectID);

                if (inserted)
                {
                    long affectedCount;
                    // With an ID space, or for a StructureEntity that draws from the named space
                    // in GetAssignedID anyway, CurrentValue is moved to objectID, so the next
                    // GetAssignedIDFromIDSpace returns objectID plus Step. AfterInsert runs only
                    // if that update succeeds.
                    if (HaveIDSpace)
                    {
                        bool refreshed = this.RefreshAssignID(objectID, out affectedCount);
                        if (refreshed)
                        {
                            result = AfterInsert();
                        }
                    }
                    else if (!HaveIDSpace && this.ClassType == DictClassType.StructureEntity)
                    {
                        bool refreshed = this.RefreshAssignID(objectID, out affectedCount);
                        if (refreshed)
                        {
                            result = AfterInsert();
                        }
                    }
                    else
                    {
                        // Other objects without an ID space leave S_CF_IDSpace untouched.
                        result = AfterInsert();
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// 刷新ID分配空间的当前值
        /// </summary>
        /// <param name="objectID"></param>
        /// <returns></returns>
        protected bool RefreshAssignID(long objectID, out long affectedCount)
        {
            // Zero is the "no ID" value of GetAssignedID and SaveObject, so it is refused rather
            // than written as CurrentValue; the exception passes out of SaveObject.
            if (objectID == 0)
            {
                throw (new Exception("当前可分配的ID值不能为0！"));
            }

            // Builds an update of S_CF_IDSpace that sets CurrentValue to objectID where NAME
            // equals IDSpaceName; affectedCount comes from DBManager.Execute.
            SQLCommandUpdate updateCMD = new SQLCommandUpdate(new SqlCommand());
            updateCMD.AddTable("S_CF_IDSpace");

            NameValue nameValue = new NameValue();
            nameValue.Name = "CurrentValue";
            nameValue.DataType = DbType.Int64;
            nameValue.Value = objectID;
            updateCMD.AddSetValue(nameValue);

            nameValue = new NameValue();
            nameValue.Name = "NAME";
            nameValue.DataType = DbType.String;
            nameValue.Value = IDSpaceName;
            updateCMD.AddWhere(nameValue);

            return DBManager.Execute(updateCMD, out affectedCount);
        }
        /// <summary>
        /// 更新数据库信息
        /// </summary>
        /// <param name="objectID">更新对象后，所获取的对象ID</param>
        /// <returns></returns>
        public bool UpdateObject(out long objectID)
        {
            // Unlike SaveObject, this runs no Before or After hook and no existence check; the
            // target row is picked by the key column chosen in ConvertToUpdateAction.
            SQLCommandUpdate actionUpdate = this.ConvertToUpdateAction();

            return DBManager.Execute(actionUpdate, out objectID);
        }
        /// <summary>
        /// 删除数据库中某条记录
        /// </summary>
        /// <param name="objectID">输入要删除的对象ID</param>
        /// <param name="objectSourceID">输出所影响的数据库记录数</param>
        /// <returns></returns>
        public bool DeleteObject(long objectID,out long objectSourceID)
        {
            // Deletes by the ID column alone, whatever key the table uses for inserts and updates;
            // neither BeforeDelete nor AfterDelete is called.
            SQLCommandDelete actionDelete = new SQLCommandDelete(new SqlCommand());
            actionDelete.AddTable(this.TableName);
            NameValue nv = new NameValue();
            nv.Name = "ID";
            nv.DataType = DbType.Int64;
            nv.Value = objectID;
            actionDelete.AddWhere(nv);

            return DBManager.Execute(actionDelete, out objectSourceID);
        }
    }
}
