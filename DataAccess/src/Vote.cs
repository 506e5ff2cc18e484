/*
 * Provides data access for an OLE DB voting database with four tables: users, votes, vote items
 * and vote log records. Each public method builds SQL text and sends it with
 * ApplicationConfiguration.ConnectionString to an OledbHelper call: ExecuteNonQuery for writes,
 * ExecuteReader or FillDataset for reads. Parameter values come from a typed VoteDataSet row or
 * from plain arguments. The delete methods and the vote-count increment all share
 * BuildIDCondition, which turns a comma-separated ID list into an OR-joined, parameterised where
 * clause. Exceptions thrown by the helper calls are caught, logged through SystemEvent.WriteEvent,
 * and turned into 0 or null, so callers must check each result.
 */
using System;
using System.Data;
using System.Web;
using System.Text;
using System.Data.OleDb;
using SystemFramework;
using SystemFramework.Helper.DataAccess ;
using DataEntity;

namespace DataAccess
{
    /// <summary>
    /// Has no fields, so every call depends only on its arguments and the configured connection
    /// string, and one instance can be reused for any sequence of calls.
    /// </summary>
    public class Vote
    {
        public Vote()
        {
        }

        private string GetConnectionString() 
        {
            // 设置连接数据库的参数
            String connectionString = "Provider=Microsoft.Jet.OLEDB.4.0; Data Source=" + HttpContext.Current.Server.MapPath(ApplicationConfiguration.ConnectionString);

            return connectionString;
        }

        /// <summary>
        /// 生成按ID列表筛选的where子句及其参数，ID无效时返回null
        /// </summary>
        private static string BuildIDCondition(string pFieldName, string pStrID, out OleDbParameter[] arrParams)
        {
            // pStrID must not be null, because Split is called on it directly and every caller
            // invokes this method before its own try block. Example: "3, 7" becomes " where
            // UserID = @ID0 or  UserID = @ID1" with @ID0=3 and @ID1=7.
            string[] arrID = pStrID.Split(',');
            // The array gets exactly one slot per list entry, so the parameter count always equals
            // the number of @IDn placeholders in the clause.
            arrParams = new OleDbParameter[arrID.Length];
            StringBuilder stringBuilder = new StringBuilder(" where ");
            for (int i = 0; i < arrID.Length; i++)
            {
                int id;
                // Trim allows spaces around the commas. Any entry that is not an int rejects the
                // whole list. This includes the single empty entry produced by "", and the empty
                // entries from "1,,2" or from a trailing comma.
                if (!int.TryParse(arrID[i].Trim(), out id))
                {
                    // The out array must be assigned on every path. It is reset to null so a
                    // rejected list never carries partly filled parameters.
                    arrParams = null;
                    return null;
                }
                // Only the ID values travel as parameters; the field name is written straight into
                // the text. OLE DB binds parameters by position, not by name, so placeholder i and
                // parameter i must stay in the same order.
                stringBuilder.Append(" " + pFieldName + " = @ID" + i.ToString()).Append(" or ");
                // Each slot holds the parsed int rather than the raw text, so the database
                // compares numbers.
                arrParams[i] = new OleDbParameter("@ID" + i.ToString(), id);
            }

            // Removes the final " or " appended after the last condition. The loop runs at least
            // once because Split always yields at least one element, so there are always four
            // characters to cut.
            stringBuilder = stringBuilder.Remove(stringBuilder.Length - 4, 4);
            return stringBuilder.ToString();
        }

        //===============================================================================================
        // 插入用户信息
        //===============================================================================================
        /// <summary>
        /// 插入用户信息
        /// </summary>
        public int InsertUser(
            VoteDataSet.Vote_UserTBRow oUserTBRow)
        {
            // 生成insert sql语句
            string sqlInsert = "INSERT INTO Vote_UserTB([UserName],[Password],Power,CreateDateTime) " +
                " VALUES (@UserName,@Password,@Power,@CreateDateTime)";

            // 生成sql语句参数数组
            OleDbParameter[] arrParams = new OleDbParameter[4];
            // The order of these parameters follows the placeholders in the VALUES list, which
            // matters because OLE DB matches them by position.
            arrParams[0] = new OleDbParameter("@UserName", oUserTBRow.UserName);
            arrParams[1] = new OleDbParameter("@Password", oUserTBRow.Password);
            arrParams[2] = new OleDbParameter("@Power", oUserTBRow.Power);
            // The date is sent as its ToString() text, so its format follows the current thread
            // culture rather than being passed as a DateTime value.
            arrParams[3] = new OleDbParameter("@CreateDateTime", oUserTBRow.CreateDateTime.ToString());

            //===========================================
            //返回受影响的行数
            //===========================================
            try
            {
                // Returns the affected row count, normally 1 for a single insert. The catch
                // returns 0, so callers cannot tell a failed insert from one that added nothing.
                return OledbHelper.ExecuteNonQuery(ApplicationConfiguration.ConnectionString, CommandType.Text, sqlInsert, arrParams);
            }
            catch (Exception e)
            {
                SystemEvent.WriteEvent(EventLevelCode.Error, EventSourceCode.DataAccess, e, "新增用户出错");
                return 0 ;
            }
        }

        //===============================================================================================
        // 删除用户信息
        //===============================================================================================
        /// <summary>
        /// 删除用户信息
        /// </summary>
        public int RemoveUser(string pStrID)
        {
            OleDbParameter[] arrParams;
            // Example: "5,8" removes the users with IDs 5 and 8 in one statement.
            string whereClause = BuildIDCondition("UserID", pStrID, out arrParams);
            // A list containing any non-integer entry stops here, and no command is sent. The
            // result is 0, the same value a database error produces.
            if (whereClause == null)
                return 0;

            // 生成delete sql语句
            string sqlDelete = "Delete from Vote_UserTB" + whereClause;

            //===========================================
            //返回受影响的行数
            //===========================================

            int rowsAffected = 0;

            try
            {
                // The count can be smaller than the number of IDs given, because IDs with no
                // matching row add nothing.
                rowsAffected = OledbHelper.ExecuteNonQuery(ApplicationConfiguration.ConnectionString, CommandType.Text, sqlDelete, arrParams);
            }
            catch (Exception e)
            {
                SystemEvent.WriteEvent(EventLevelCode.Error, EventSourceCode.DataAccess, e, "删除用户出错");
                rowsAffected = 0;
            }
            return rowsAffected;
        }

        //===============================================================================================
        // 以IDataReader集合形式显示用户一览表信息
        //===============================================================================================
        /// <summary>
        /// 读取用户数据集[IDataReader]
        /// </summary>
        public IDataReader GetUserDataReader(int pPageSize, string pSearchCondition)
        {
            // A pPageSize of -1 selects all rows. Any other value is written into Top as it is,
            // including 0, which returns no rows. A value the database rejects ends in the catch
            // and yields null.
            string sqlSel = "";
            if (pSearchCondition == null || pSearchCondition.Length == 0)
            {
                if (pPageSize == -1)    // 全部纪录
                    sqlSel = "Select * from Vote_UserTB";
                else                    // 指定行数
                    sqlSel = "Select Top " + pPageSize.ToString() + " * from Vote_UserTB";
            }
            else
            {
                // pSearchCondition is appended verbatim after "where", so it must be a complete
                // SQL condition without the where keyword. Example: 10 with "Power = 1" gives
                // "Select Top 10 * from Vote_UserTB where Power = 1".
                if (pPageSize == -1)    // 全部纪录
                    sqlSel = "Select * from Vote_UserTB where " + pSearchCondition;
                else                    // 指定行数
                    sqlSel = "Select Top " + pPageSize.ToString() + " * from Vote_UserTB where " + pSearchCondition;
            }
            try
            {
                // Failure returns null rather than an empty reader, so callers must test for null
                // before reading.
                return OledbHelper.ExecuteReader(ApplicationConfiguration.ConnectionString, CommandType.Text, sqlSel);
            }
            catch (Exception e)
            {
                SystemEvent.WriteEvent(EventLevelCode.Error, EventSourceCode.DataAccess, e, "读取用户数据集[IDataReader]出错");
                return null;
            }
        }

        //===============================================================================================
        // 以DataSet集合形式显示用户一览表信息
        //===============================================================================================
        /// <summary>
        /// 读取用户数据集[DataSet]
        /// </summary>
        public VoteDataSet FillUserDataSet(int pPageSize, string pSearchCondition)
        {
            // Builds the same four query forms as GetUserDataReader, from the same rules for
            // pPageSize and pSearchCondition.
            string sqlSel = "";
            if (pSearchCondition == null || pSearchCondition.Length == 0)
            {
                if (pPageSize == -1)    // 全部纪录
                    sqlSel = "Select * from Vote_UserTB";
                else                    // 指定行数
                    sqlSel = "Select Top " + pPageSize.ToString() + " * from Vote_UserTB";
            }
            else
            {
                if (pPageSize == -1)    // 全部纪录
                    sqlSel = "Select * from Vote_UserTB where " + pSearchCondition;
                else                    // 指定行数
                    sqlSel = "Select Top " + pPageSize.ToString() + " * from Vote_UserTB where " + pSearchCondition;
            }
            // The typed dataset is created before the try block. On failure it is discarded and
            // null is returned instead of a partly filled set.
            VoteDataSet dataSet = new VoteDataSet();
            try
            {
                // The table name given here makes the fetched rows land in the dataset's
                // Vote_UserTB table, where typed row access expects them.
                OledbHelper.FillDataset(ApplicationConfiguration.ConnectionString, CommandType.Text, sqlSel, dataSet, new string[] { "Vote_UserTB" });
                return dataSet;
            }
            catch (Exception e)
            {
                SystemEvent.WriteEvent(EventLevelCode.Error, EventSourceCode.DataAccess, e, "读取用户数据集[DataSet]出错");
                return null;
            }
        }

        //===============================================================================================
        // 插入投票信息
        //===============================================================================================
        /// <summary>
        /// 插入投票信息
        /// </summary>
        public int InsertVote(
            VoteDataSet.Vote_VoteTBRow oVoteTBRow)
        {
            // 生成insert sql语句
            string sqlInsert = "INSERT INTO Vote_VoteTB( [Title], [Style], [UserID], StartDateTime, EndDateTime, [State],Template,[Limit],[Rows]) " +
             "VALUES (@Title, @Style, @UserID, @StartDateTime, @EndDateTime, @State,@Template,@Limit,@Rows)";

            // 生成sql语句参数数组
            OleDbParameter[] arrParams = new OleDbParameter[9];
            // The nine parameters follow the column order of the INSERT, so moving a column means
            // moving its parameter to the same position.
            arrParams[0] = new OleDbParameter("@Title", oVoteTBRow.Title);
            arrParams[1] = new OleDbParameter("@Style", oVoteTBRow.Style);
            arrParams[2] = new OleDbParameter("@UserID", oVoteTBRow.UserID);
            // Both dates are sent as culture-dependent text, like CreateDateTime in InsertUser.
            arrParams[3] = new OleDbParameter("@StartDateTime", oVoteTBRow.StartDateTime.ToString());
            arrParams[4] = new OleDbParameter("@EndDateTime", oVoteTBRow.EndDateTime.ToString());
            arrParams[5] = new OleDbParameter("@State", oVoteTBRow.State);
            arrParams[6] = new OleDbParameter("@Template", oVoteTBRow.Template);
            arrParams[7] = new OleDbParameter("@Limit", oVoteTBRow.Limit);
            arrParams[8] = new OleDbParameter("@Rows", oVoteTBRow.Rows);

            //===========================================
            //返回受影响的行数
            //===========================================
            try
            {
                // Returns 1 for a stored vote and 0 after a logged exception.
                return OledbHelper.ExecuteNonQuery(ApplicationConfiguration.ConnectionString, CommandType.Text, sqlInsert, arrParams);
            }
            catch (Exception e)
            {
                SystemEvent.WriteEvent(EventLevelCode.Error, EventSourceCode.DataAccess, e, "新增投票出错");
                return 0;
            }
        }

        //===============================================================================================
        // 更新投票信息
        //===============================================================================================
        /// <summary>
        /// 修改投票信息
        /// </summary>
        public int UpdateVote(
            VoteDataSet.Vote_VoteTBRow oVoteTBRow)
        {
            // 生成update sql语句
            string sqlUpdate =
                "UPDATE Vote_VoteTB SET [Title]=@Title,[Style]=@Style,[State]=@State,StartDateTime=@StartDateTime,EndDateTime=@EndDateTime,[Limit]=@Limit " +
                "WHERE (VoteID=@VoteID)";
            // Only six columns are rewritten. UserID, Template and Rows in the row are ignored, so
            // those stored values stay as they were.
            OleDbParameter[] arrParams = new OleDbParameter[7];
            arrParams[0] = new OleDbParameter("@Title", oVoteTBRow.Title);
            arrParams[1] = new OleDbParameter("@Style", oVoteTBRow.Style);
            arrParams[2] = new OleDbParameter("@State", oVoteTBRow.State);
            arrParams[3] = new OleDbParameter("@StartDateTime", oVoteTBRow.StartDateTime.ToString());
            arrParams[4] = new OleDbParameter("@EndDateTime", oVoteTBRow.EndDateTime.ToString());
            arrParams[5] = new OleDbParameter("@Limit", oVoteTBRow.Limit);
            // VoteID is added last because its placeholder comes last, in the WHERE clause, and
            // binding is positional.
            arrParams[6] = new OleDbParameter("@VoteID", oVoteTBRow.VoteID);

            //===========================================
            // 返回受影响的行数
            //===========================================
            int rowsAffected = 0;
            try
            {
                // A row that has no matching VoteID gives 0, the same value as a caught error.
                rowsAffected = OledbHelper.ExecuteNonQuery(ApplicationConfiguration.ConnectionString, CommandType.Text, sqlUpdate, arrParams);
            }
            catch (Exception e)
            {
                SystemEvent.WriteEvent(EventLevelCode.Error, EventSourceCode.DataAccess, e, "修改投票出错");
                rowsAffected = 0;
            }
            return rowsAffected;
        }

        //===============================================================================================
        // 删除投票信息
        //===============================================================================================
        /// <summary>
        /// 删除投票信息
        /// </summary>
        public int RemoveVote(string pStrID)
        {
            OleDbParameter[] arrParams;
            // Uses the same ID-list rules as RemoveUser. The statement deletes from Vote_VoteTB
            // only; it touches no rows in Vote_ItemsTB or Vote_VoteLogTB.
            string whereClause = BuildIDCondition("VoteID", pStrID, out arrParams);
            if (whereClause == null)
                return 0;

            // 生成delete sql语句
            string sqlDelete = "Delete from Vote_VoteTB" + whereClause;

            //===========================================
            //返回受影响的行数
            //===========================================

            int rowsAffected = 0;

            try
            {
                // Returns the number of votes actually removed, which can be fewer than the IDs
                // listed.
                rowsAffected = OledbHelper.ExecuteNonQuery(ApplicationConfiguration.ConnectionString, CommandType.Text, sqlDelete, arrParams);
            }
            catch (Exception e)
            {
                SystemEvent.WriteEvent(EventLevelCode.Error, EventSourceCode.DataAccess, e, "删除投票出错");
                rowsAffected = 0;
            }
            return rowsAffected;
        }

        //===============================================================================================
        // 以IDataReader集合形式显示投票一览表信息
        //===============================================================================================
        /// <summary>
        /// 读取投票数据集[IDataReader]
        /// </summary>
        public IDataReader GetVoteDataReader(int pPageSize, string pSearchCondition)
        {
            // Uses the same pPageSize and pSearchCondition rules as the user queries, applied to
            // Vote_VoteTB.
            string sqlSel = "";
            if (pSearchCondition == null || pSearchCondition.Length == 0)
            {
                if (pPageSize == -1)    // 全部纪录
                    sqlSel = "Select * from Vote_VoteTB";
                else                    // 指定行数
                    sqlSel = "Select Top " + pPageSize.ToString() + " * from Vote_VoteTB";
            }
            else
            {
                if (pPageSize == -1)    // 全部纪录
                    sqlSel = "Select * from Vote_VoteTB where " + pSearchCondition;
                else                    // 指定行数
                    sqlSel = "Select Top " + pPageSize.ToString() + " * from Vote_VoteTB where " + pSearchCondition;
            }
            try
            {
                // Returns null on failure, so callers must check before reading.
                return OledbHelper.ExecuteReader(ApplicationConfiguration.ConnectionString, CommandType.Text, sqlSel);
            }
            catch (Exception e)
            {
                SystemEvent.WriteEvent(EventLevelCode.Error, EventSourceCode.DataAccess, e, "读取投票数据集[IDataReader]出错");
                return null;
            }
        }

        //===============================================================================================
        // 以DataSet集合形式显示投票一览表信息
        //===============================================================================================
        /// <summary>
        /// 读取投票数据集[DataSet]
        /// </summary>
        public VoteDataSet FillVoteDataSet(int pPageSize, string pSearchCondition)
        {
            // Builds the Vote_VoteTB query in the same four forms as GetVoteDataReader.
            string sqlSel = "";
            if (pSearchCondition == null || pSearchCondition.Length == 0)
            {
                if (pPageSize == -1)    // 全部纪录
                    sqlSel = "Select * from Vote_VoteTB";
                else                    // 指定行数
                    sqlSel = "Select Top " + pPageSize.ToString() + " * from Vote_VoteTB";
            }
            else
            {
                if (pPageSize == -1)    // 全部纪录
                    sqlSel = "Select * from Vote_VoteTB where " + pSearchCondition;
                else                    // 指定行数
                    sqlSel = "Select Top " + pPageSize.ToString() + " * from Vote_VoteTB where " + pSearchCondition;
            }
            // The fill targets the Vote_VoteTB table of a new VoteDataSet. Any other table in the
            // returned set stays empty.
            VoteDataSet dataSet = new VoteDataSet();
            try
            {
                OledbHelper.FillDataset(ApplicationConfiguration.ConnectionString, CommandType.Text, sqlSel, dataSet, new string[] { "Vote_VoteTB" });
                return dataSet;
            }
            catch (Exception e)
            {
                SystemEvent.WriteEvent(EventLevelCode.Error, EventSourceCode.DataAccess, e, "读取投票数据集[DataSet]出错");
                return null;
            }
        }

        //===============================================================================================
        // 插入投票项信息
        //===============================================================================================
        /// <summary>
        /// 插入投票项信息
        /// </summary>
        public int InsertItem(
            VoteDataSet.Vote_ItemsTBRow oItemTBRow)
        {
            // 生成insert sql语句
            string sqlInsert = "INSERT INTO Vote_ItemsTB(VoteID,VoteItemContent,[Count],SortIndex,[Color],Remark) " +
             "VALUES (@VoteID,@VoteItemContent, @Count,@SortIndex, @Color,@Remark)";

            // 生成sql语句参数数组
            OleDbParameter[] arrParams = new OleDbParameter[6];
            // The six parameters follow the column order of the INSERT. Count is taken from the
            // row, so a new item starts with whatever tally the caller sets.
            arrParams[0] = new OleDbParameter("@VoteID", oItemTBRow.VoteID);
            arrParams[1] = new OleDbParameter("@VoteItemContent", oItemTBRow.VoteItemContent);
            arrParams[2] = new OleDbParameter("@Count", oItemTBRow.Count);
            arrParams[3] = new OleDbParameter("@SortIndex", oItemTBRow.SortIndex);
            arrParams[4] = new OleDbParameter("@Color", oItemTBRow.Color);
            arrParams[5] = new OleDbParameter("@Remark", oItemTBRow.Remark);

            //===========================================
            //返回受影响的行数
            //===========================================
            try
            {
                // Returns 1 when the item is stored and 0 after a logged exception.
                return OledbHelper.ExecuteNonQuery(ApplicationConfiguration.ConnectionString, CommandType.Text, sqlInsert, arrParams);
            }
            catch (Exception e)
            {
                SystemEvent.WriteEvent(EventLevelCode.Error, EventSourceCode.DataAccess, e, "新增投票项出错");
                return 0;
            }
        }

        //===============================================================================================
        // 更新投票项信息
        //===============================================================================================
        /// <summary>
        /// 修改投票项信息
        /// </summary>
        public int UpdateItem(
            int pVoteItemID,
            string pVoteItemContent,
            int pCount,
            string pRemark)
        {
            // 生成update sql语句
            string sqlUpdate =
                "UPDATE Vote_ItemsTB SET VoteItemContent = @VoteItemContent, Count = @Count,  Remark = @Remark " +
                "WHERE (VoteItemID = @VoteItemID)";
            // Count is set directly to pCount, which replaces the stored tally; use
            // UpdateItemCount to add votes. SortIndex, Color and VoteID are left unchanged.
            OleDbParameter[] arrParams = new OleDbParameter[4];
            arrParams[0] = new OleDbParameter("@VoteItemContent", pVoteItemContent);
            arrParams[1] = new OleDbParameter("@Count", pCount);
            arrParams[2] = new OleDbParameter("@Remark", pRemark);
            // VoteItemID comes last to match the WHERE placeholder's position.
            arrParams[3] = new OleDbParameter("@VoteItemID", pVoteItemID);

            //===========================================
            // 返回受影响的行数
            //===========================================
            int rowsAffected = 0;
            try
            {
                // Returns 0 when no item has that ID, as well as after a caught error.
                rowsAffected = OledbHelper.ExecuteNonQuery(ApplicationConfiguration.ConnectionString, CommandType.Text, sqlUpdate, arrParams);
            }
            catch (Exception e)
            {
                SystemEvent.WriteEvent(EventLevelCode.Error, EventSourceCode.BusinessRules, e, "修改投票项出错");
                rowsAffected = 0;
            }
            return rowsAffected;
        }

        //===============================================================================================
        // 投票项票数加一
        //===============================================================================================
        /// <summary>
        /// 投票项票数加一
        /// </summary>
        public int UpdateItemCount(string pStrID)
        {
            OleDbParameter[] arrParams;
            // Example: "4,9" adds one vote to items 4 and 9 in one statement. A repeated ID such
            // as "4,4" still adds only one, because OR matches each row once.
            string whereClause = BuildIDCondition("VoteItemID", pStrID, out arrParams);
            if (whereClause == null)
                return 0;

            // 生成update sql语句
            string sqlUpdate = "UPDATE Vote_ItemsTB SET [Count] = [Count] + 1"
                + whereClause;
            //===========================================
            // 返回受影响的行数
            //===========================================
            int rowsAffected = 0;
            try
            {
                // The result is the number of items incremented; it can be less than the number of
                // IDs listed.
                rowsAffected = OledbHelper.ExecuteNonQuery(ApplicationConfiguration.ConnectionString, CommandType.Text, sqlUpdate, arrParams);
            }
            catch (Exception e)
            {
                SystemEvent.WriteEvent(EventLevelCode.Error, EventSourceCode.BusinessRules, e, "投票出错");
                rowsAffected = 0;
            }
            return rowsAffected;
        }

        //===============================================================================================
        // 删除投票项信息
        //===============================================================================================
        /// <summary>
        /// 删除投票项信息
        /// </summary>
        public int RemoveItem(string pStrID)
        {
            OleDbParameter[] arrParams;
            // Uses the same ID-list rules as the other deletes. A rejected list returns 0 without
            // contacting the database.
            string whereClause = BuildIDCondition("VoteItemID", pStrID, out arrParams);
            if (whereClause == null)
                return 0;

            // 生成delete sql语句
            string sqlDelete = "Delete from Vote_ItemsTB" + whereClause;

            //===========================================
            //返回受影响的行数
            //===========================================

            int rowsAffected = 0;

            try
            {
                // Returns the count of items actually deleted.
                rowsAffected = OledbHelper.ExecuteNonQuery(ApplicationConfiguration.ConnectionString, CommandType.Text, sqlDelete, arrParams);
            }
            catch (Exception e)
            {
                SystemEvent.WriteEvent(EventLevelCode.Error, EventSourceCode.DataAccess, e, "删除投票项出错");
                rowsAffected = 0;
            }
            return rowsAffected;
        }

        //===============================================================================================
        // 以IDataReader集合形式显示投票项一览表信息
        //===============================================================================================
        /// <summary>
        /// 读取投票项数据集[IDataReader]
        /// </summary>
        public IDataReader GetVoteItemDataReader(int pPageSize, string pSearchCondition)
        {
            // Uses the same pPageSize and pSearchCondition rules as the other readers, applied to
            // Vote_ItemsTB.
            string sqlSel = "";
            if (pSearchCondition == null || pSearchCondition.Length == 0)
            {
                if (pPageSize == -1)    // 全部纪录
                    sqlSel = "Select * from Vote_ItemsTB";
                else                    // 指定行数
                    sqlSel = "Select Top " + pPageSize.ToString() + " * from Vote_ItemsTB";
            }
            else
            {
                if (pPageSize == -1)    // 全部纪录
                    sqlSel = "Select * from Vote_ItemsTB where " + pSearchCondition;
                else                    // 指定行数
                    sqlSel = "Select Top " + pPageSize.ToString() + " * from Vote_ItemsTB where " + pSearchCondition;
            }
            try
            {
                // Returns null on failure, which callers must check before reading.
                return OledbHelper.ExecuteReader(ApplicationConfiguration.ConnectionString, CommandType.Text, sqlSel);
            }
            catch (Exception e)
            {
                SystemEvent.WriteEvent(EventLevelCode.Error, EventSourceCode.DataAccess, e, "读取投票项数据集[IDataReader]出错");
                return null;
            }
        }

        //===============================================================================================
        // 以DataSet集合形式显示投票项一览表信息
        //===============================================================================================
        /// <summary>
        /// 读取投票项数据集[DataSet]
        /// </summary>
        public VoteDataSet FillVoteItemDataSet(int pPageSize, string pSearchCondition)
        {
            // Builds the Vote_ItemsTB query in the same four forms as GetVoteItemDataReader.
            string sqlSel = "";
            if (pSearchCondition == null || pSearchCondition.Length == 0)
            {
                if (pPageSize == -1)    // 全部纪录
                    sqlSel = "Select * from Vote_ItemsTB";
                else                    // 指定行数
                    sqlSel = "Select Top " + pPageSize.ToString() + " * from Vote_ItemsTB";
            }
            else
            {
                if (pPageSize == -1)    // 全部纪录
                    sqlSel = "Select * from Vote_ItemsTB where " + pSearchCondition;
                else                    // 指定行数
                    sqlSel = "Select Top " + pPageSize.ToString() + " * from Vote_ItemsTB where " + pSearchCondition;
            }
            // The rows are placed in the dataset's Vote_ItemsTB table, and null replaces the set
            // when the fill throws.
            VoteDataSet dataSet = new VoteDataSet();
            try
            {
                OledbHelper.FillDataset(ApplicationConfiguration.ConnectionString, CommandType.Text, sqlSel, dataSet, new string[] { "Vote_ItemsTB" });
                return dataSet;
            }
            catch (Exception e)
            {
                SystemEvent.WriteEvent(EventLevelCode.Error, EventSourceCode.DataAccess, e, "读取投票项数据集[DataSet]出错");
                return null;
            }
        }

        //===============================================================================================
        // 插入投票纪录信息
        //===============================================================================================
        /// <summary>
        /// 插入投票纪录信息
        /// </summary>
        public int InsertVoteLog(
            VoteDataSet.Vote_VoteLogTBRow oVoteLogTBRow)
        {
            // 生成insert sql语句
            string sqlInsert = "INSERT INTO Vote_VoteLogTB( [VoteID], [Account], [IP],Remark ) " +
             "VALUES (@VoteID, @Account, @IP, @Remark)";

            // 生成sql语句参数数组
            OleDbParameter[] arrParams = new OleDbParameter[4];
            // The parameter order matches the INSERT column order. The log row supplies the vote
            // ID, account, IP and remark for one recorded vote.
            arrParams[0] = new OleDbParameter("@VoteID", oVoteLogTBRow.VoteID);
            arrParams[1] = new OleDbParameter("@Account", oVoteLogTBRow.Account);
            arrParams[2] = new OleDbParameter("@IP", oVoteLogTBRow.IP);
            arrParams[3] = new OleDbParameter("@Remark", oVoteLogTBRow.Remark);

            //===========================================
            //返回受影响的行数
            //===========================================
            try
            {
                // Returns 1 when the log record is stored and 0 after a logged exception.
                return OledbHelper.ExecuteNonQuery(ApplicationConfiguration.ConnectionString, CommandType.Text, sqlInsert, arrParams);
            }
            catch (Exception e)
            {
                SystemEvent.WriteEvent(EventLevelCode.Error, EventSourceCode.DataAccess, e, "新增投票纪录出错");
                return 0;
            }
        }

        //===============================================================================================
        // 以IDataReader集合形式显示投票纪录一览表信息
        //===============================================================================================
        /// <summary>
        /// 读取投票记录数据集[IDataReader]
        /// </summary>
        public IDataReader GetVoteLogDataReader(int pPageSize, string pSearchCondition)
        {
            // Uses the same pPageSize and pSearchCondition rules as the other readers, applied to
            // Vote_VoteLogTB.
            string sqlSel = "";
            if (pSearchCondition == null || pSearchCondition.Length == 0)
            {
                if (pPageSize == -1)    // 全部纪录
                    sqlSel = "Select * from Vote_VoteLogTB";
                else                    // 指定行数
                    sqlSel = "Select Top " + pPageSize.ToString() + " * from Vote_VoteLogTB";
            }
            else
            {
                if (pPageSize == -1)    // 全部纪录
                    sqlSel = "Select * from Vote_VoteLogTB where " + pSearchCondition;
                else                    // 指定行数
                    sqlSel = "Select Top " + pPageSize.ToString() + " * from Vote_VoteLogTB where " + pSearchCondition;
            }
            try
            {
                // Returns null on failure, so callers must test the reader before use.
                return OledbHelper.ExecuteReader(ApplicationConfiguration.ConnectionString, CommandType.Text, sqlSel);
            }
            catch (Exception e)
            {
                SystemEvent.WriteEvent(EventLevelCode.Error, EventSourceCode.DataAccess, e, "读取投票记录数据集[IDataReader]出错");
                return null;
            }
        }
    }
}
