/*
 * Business layer between the pages and the Vote data class, covering users, votes, vote items and
 * vote logs. Each write method checks its arguments inside a try block. A bad argument is written
 * to the event log through SystemEvent and comes back as false, not as an exception. Valid values
 * go to Vote, usually in a typed VoteDataSet row, and the method returns true only when Vote
 * reports a non-zero count. Read methods pass the page size and search condition straight through,
 * and CurrentUser is rebuilt from the session on every read.
 */
using System;
using System.Data ;
using DataEntity;
using DataAccess;
using SystemFramework;

namespace BusinessRule
{
	/// <summary>
	/// 投票系统业务逻辑
	/// 用户为:匿名用户>用户>管理员
	/// 匿名用户为现场观众
	/// 用户为社区用户
	/// </summary>
	public class VoteRule
	{
		/// <summary>
		/// Shared by every method of this instance; all database work goes through this one object.
		/// </summary>
		private Vote oVote = new Vote();

		#region 登录
		/// <summary>
		/// UserInfo is a struct, so LoginRule can assign its fields in place. Until LoginRule runs,
		/// it holds UserID 0 and a null name and power.
		/// </summary>
		private UserInfo _CurrentUser;
		public UserInfo CurrentUser
		{
			get
			{
				// Every read re-runs LoginRule against the session and the database, so a value
				// assigned through the setter is replaced by the session's user on the next read.
				LoginRule();
				return _CurrentUser;
			}
			set {_CurrentUser=value;}
		}
		/// <summary>
		/// 用户是否合法登录的判断逻辑
		/// </summary>
		public void LoginRule()
		{
			// A missing or empty session UserName means an anonymous visitor, which the else
			// branch handles.
			if(SysVariable.CurrentContext.Session["UserName"]!=null&&SysVariable.CurrentContext.Session["UserName"].ToString()!="")
			{
				// Single quotes in the session name are doubled before it is embedded in the
				// condition, so a'b becomes a''b. A page size of 1 is passed because only the
				// matching user is wanted.
				IDataReader drUser=GetUserDataReaderRule(1,"UserName='"+SysVariable.CurrentContext.Session["UserName"].ToString().Replace("'","''")+"'");
				// When no row matches, the fields keep whatever they held before, which on a fresh
				// instance is the default struct.
				if (drUser.Read())
				{
					_CurrentUser.UserID	= 	SysFunction.IntParse(drUser["UserID"]);
					_CurrentUser.UserName	=	drUser["UserName"].ToString();
					_CurrentUser.Power	=	drUser["Power"].ToString();
				}
				drUser.Close();
			}
			else
			{
				// These fixed values are what callers see for anyone who is not logged in.
				_CurrentUser.UserID		= 0;
				_CurrentUser.UserName	= "匿名用户";
				_CurrentUser.Power		= "NO";
			}

		}
		#endregion

		#region 用户信息
		/// <summary>
		/// 新增用户
		/// </summary>
		/// <param name="pUserName">用户名</param>
		/// <param name="pPassword">密码</param>
		/// <param name="pPower">权限</param>
		/// <returns>真假</returns>
		public Boolean InsertUserRule(String pUserName,String pPassword,String pPower)
		{
			// Every write method uses this check pattern. A failed check throws, the catch writes
			// a Middle-level event and the method returns false, so a bad argument reaches the
			// caller as false rather than as an exception.
			try
			{
				//传入参数有效性检查
				if(pUserName==null || pUserName.Length==0)
					throw new ArgumentNullException("pUserName");
				// Only the name and password are checked; pPower is stored as given.
				if(pPassword==null || pPassword.Length==0)
					throw new ArgumentNullException("pPassword");
			}
			catch(Exception e)
			{
				SystemEvent.WriteEvent(EventLevelCode.Middle,EventSourceCode.GameButton,e,"新增用户出错");

				return false;
			}
			
			VoteDataSet oVoteDataSet	=	new VoteDataSet();
			VoteDataSet.Vote_UserTBRow newUserRow	=	oVoteDataSet.Vote_UserTB.NewVote_UserTBRow();

			newUserRow.UserName			=	pUserName;			//用户名
			// HashPassword draws a fresh random salt, so inserting the same password twice stores
			// two different strings. SysFunction.CheckPassword is what matches a login against
			// this value.
			newUserRow.Password			=	SysFunction.HashPassword(pPassword);	//密码（加盐散列）
			newUserRow.Power			=	pPower;				//权限
			// The creation time comes from the web server's local clock.
			newUserRow.CreateDateTime	=	System.DateTime.Now;//创建日期

			int count	= 	oVote.InsertUser(newUserRow);

			if (count==0)
				return false;
			else
				return true;
		}

		/// <summary>
		/// 删除用户
		/// </summary>
		/// <param name="pStrID">用户ID</param>
		public Boolean RemoveUserRule(String pStrID)
		{
			try
			{
				//传入参数有效性检查
				if(pStrID==null || pStrID.Length==0)
					throw new ArgumentNullException("pStrID");
			}
			catch(Exception e)
			{
				SystemEvent.WriteEvent(EventLevelCode.Middle,EventSourceCode.GameButton,e,"删除用户出错");

				return false;
			}

			// pStrID is handed to Vote.RemoveUser unchanged; its format is whatever that method
			// expects.
			int count	= 	oVote.RemoveUser(pStrID);

			if (count==0)
				return false;
			else
				return true;
		}

		/// <summary>
		/// 获取所有用户的记录集
		/// </summary>
		/// <param name="pSearchCondition">搜索条件</param>
		/// <param name="pPageSize">每页的记录个数</param>
		/// <returns>满足条件的DataReader</returns>
		public IDataReader GetUserDataReaderRule(Int32 pPageSize,String pSearchCondition)
		{
			// pSearchCondition is passed on unchanged, so the caller must quote any user text
			// inside it, as LoginRule does.
			return oVote.GetUserDataReader(pPageSize,pSearchCondition);
		}

		/// <summary>
		/// 获取所有用户的记录集
		/// </summary>
		/// <param name="pSearchCondition">搜索条件</param>
		/// <param name="pPageSize">每页的记录个数</param>
		/// <returns>满足条件的DataSet</returns>
		public VoteDataSet FillUserDataSetRule(Int32 pPageSize,String pSearchCondition)
		{
			return oVote.FillUserDataSet(pPageSize,pSearchCondition);
		}
		#endregion
		#region 投票信息
		/// <summary>
		/// 新增投票
		/// </summary>
		/// <param name="pTitle">投票标题</param>
		/// <param name="pStyle">投票样式</param>
		/// <param name="pUserID">创建用户</param>
		/// <param name="pStartDateTime">起始时间</param>
		/// <param name="pEndDateTime">结束时间</param>
		/// <param name="pState">状态</param>
		/// <param name="pLimit">限制</param>
		/// <returns>真假</returns>
		public Boolean InsertVoteRule(String pTitle,String pStyle,Int32 pUserID,
			DateTime pStartDateTime,DateTime pEndDateTime,String pState,Int32 pLimit)
		{
			// Title and style must be non-empty. User ID, dates, state and limit are not checked
			// here, so an end time before the start time is accepted.
			try
			{
				//传入参数有效性检查
				if(pTitle==null || pTitle.Length==0)
					throw new ArgumentNullException("pTitle");
				if(pStyle==null || pStyle.Length==0)
					throw new ArgumentNullException("pStyle");
			}
			catch(Exception e)
			{
				SystemEvent.WriteEvent(EventLevelCode.Middle,EventSourceCode.GameButton,e,"新增投票出错");

				return false;
			}
			
			VoteDataSet oVoteDataSet	=	new VoteDataSet();
			VoteDataSet.Vote_VoteTBRow newVoteRow	=	oVoteDataSet.Vote_VoteTB.NewVote_VoteTBRow();

			newVoteRow.Title			=	pTitle;				//投票题目
			newVoteRow.Style			=	pStyle;				//投票样式
			newVoteRow.UserID			=	pUserID;			//创建用户
			newVoteRow.StartDateTime	=	pStartDateTime;		//开始时间
			newVoteRow.EndDateTime		=	pEndDateTime;		//结束时间
			// Every new vote gets this fixed template name and starts with 0 in Rows.
			newVoteRow.Template			=	"星河";				//模板名
			newVoteRow.State			=	pState;				//状态
			newVoteRow.Limit			=	pLimit;				//限制
			newVoteRow.Rows				=	0;					//投票项总数

			int count	= 	oVote.InsertVote(newVoteRow);

			if (count==0)
				return false;
			else
				return true;
		}

		/// <summary>
		/// 更新投票
		/// </summary>
		/// <param name="pVoteID">投票ID</param>
		/// <param name="pTitle">投票标题</param>
		/// <param name="pStyle">投票样式</param>
		/// <param name="pUserID">创建用户</param>
		/// <param name="pStartDateTime">起始时间</param>
		/// <param name="pEndDateTime">结束时间</param>
		/// <param name="pState">状态</param>
		/// <param name="pLimit">限制</param>
		/// <returns>真假</returns>
		public Boolean UpdateVoteRule(Int32 pVoteID,String pTitle,String pStyle,Int32 pUserID,
			DateTime pStartDateTime,DateTime pEndDateTime,String pState,Int32 pLimit)
		{
			try
			{
				//传入参数有效性检查
				if(pTitle==null || pTitle.Length==0)
					throw new ArgumentNullException("pTitle");
				if(pStyle==null || pStyle.Length==0)
					throw new ArgumentNullException("pStyle");
			}
			catch(Exception e)
			{
				SystemEvent.WriteEvent(EventLevelCode.Middle,EventSourceCode.GameButton,e,"更新投票出错");

				return false;
			}
			
			// The row only carries the values passed to Vote.UpdateVote and is not added to its
			// table here.
			VoteDataSet oVoteDataSet	=	new VoteDataSet();
			VoteDataSet.Vote_VoteTBRow newVoteRow	=	oVoteDataSet.Vote_VoteTB.NewVote_VoteTBRow();

			// Template and Rows are not assigned, unlike in InsertVoteRule, so this update carries
			// neither.
			newVoteRow.VoteID			=	pVoteID;			//投票ID
			newVoteRow.Title			=	pTitle;				//投票题目
			newVoteRow.Style			=	pStyle;				//投票样式
			newVoteRow.UserID			=	pUserID;			//创建用户
			newVoteRow.StartDateTime	=	pStartDateTime;		//开始时间
			newVoteRow.EndDateTime		=	pEndDateTime;		//结束时间
			newVoteRow.State			=	pState;				//状态
			newVoteRow.Limit			=	pLimit;				//限制

			int count	= 	oVote.UpdateVote(newVoteRow);

			if (count==0)
				return false;
			else
				return true;
		}
		
		/// <summary>
		/// 删除投票
		/// </summary>
		/// <param name="pStrID">投票ID</param>
		public Boolean RemoveVoteRule(String pStrID)
		{
			try
			{
				//传入参数有效性检查
				if(pStrID==null || pStrID.Length==0)
					throw new ArgumentNullException("pStrID");
			}
			catch(Exception e)
			{
				SystemEvent.WriteEvent(EventLevelCode.Middle,EventSourceCode.GameButton,e,"删除投票出错");

				return false;
			}

			int count	= 	oVote.RemoveVote(pStrID);

			if (count==0)
				return false;
			else
				return true;
		}
		
		/// <summary>
		/// 更新投票数
		/// </summary>
		/// <param name="pStrID">投票项ID</param>
		public Boolean UpdateItemCountRule(String pStrID)
		{
			// This method only rejects a null or empty ID; how the count changes is decided by
			// Vote.UpdateItemCount.
			try
			{
				//传入参数有效性检查
				if(pStrID==null || pStrID.Length==0)
					throw new ArgumentNullException("pStrID");
			}
			catch(Exception e)
			{
				SystemEvent.WriteEvent(EventLevelCode.Middle,EventSourceCode.GameButton,e,"投票出错[更新投票数]");

				return false;
			}

			int count	= 	oVote.UpdateItemCount(pStrID);

			if (count==0)
				return false;
			else
				return true;
		}

		/// <summary>
		/// 获取所有投票的记录集
		/// </summary>
		/// <param name="pSearchCondition">搜索条件</param>
		/// <param name="pPageSize">每页的记录个数</param>
		/// <returns>满足条件的DataReader</returns>
		public IDataReader GetVoteDataReaderRule(Int32 pPageSize,String pSearchCondition)
		{
			return oVote.GetVoteDataReader(pPageSize,pSearchCondition);
		}

		/// <summary>
		/// 获取所有投票的记录集
		/// </summary>
		/// <param name="pSearchCondition">搜索条件</param>
		/// <param name="pPageSize">每页的记录个数</param>
		/// <returns>满足条件的DataSet</returns>
		public VoteDataSet FillVoteDataSetRule(Int32 pPageSize,String pSearchCondition)
		{
			return oVote.FillVoteDataSet(pPageSize,pSearchCondition);
		}
		#endregion
		#region 投票项信息
		/// <summary>
		/// 新增投票项
		/// </summary>
		/// <param name="pVoteID">投票ID</param>
		/// <param name="pVoteItemContent">投票项内容</param>
		/// <param name="pSortIndex">序号</param>
		/// <returns>真假</returns>
		public Boolean InsertVoteItemRule(Int32 pVoteID,String pVoteItemContent,Int32 pSortIndex)
		{
			try
			{
				//传入参数有效性检查
				if(pVoteItemContent==null || pVoteItemContent.Length==0)
					throw new ArgumentNullException("pVoteItemContent");
				// A vote ID of 0 counts as missing and is rejected.
				if(pVoteID==0)
					throw new ArgumentNullException("pVoteID");
			}
			catch(Exception e)
			{
				SystemEvent.WriteEvent(EventLevelCode.Middle,EventSourceCode.GameButton,e,"新增投票项出错");

				return false;
			}
			
			VoteDataSet oVoteDataSet	=	new VoteDataSet();
			VoteDataSet.Vote_ItemsTBRow newVoteItemRow	=	oVoteDataSet.Vote_ItemsTB.NewVote_ItemsTBRow();

			newVoteItemRow.VoteID			= 	pVoteID;			//投票ID
			newVoteItemRow.VoteItemContent	= 	pVoteItemContent;	//投票内容
			// New items start at zero votes, with a fixed colour and a placeholder remark.
			newVoteItemRow.Count			= 	0;					//票数
			newVoteItemRow.SortIndex		= 	pSortIndex;			//序号
			newVoteItemRow.Color			= 	"Red";				//颜色
			newVoteItemRow.Remark			=	"投票项备注";		//备注

			int count	= 	oVote.InsertItem(newVoteItemRow);

			if (count==0)
				return false;
			else
				return true;
		}

		/// <summary>
		/// 更新投票项
		/// </summary>
		/// <param name="pVoteItemID">投票项ID</param>
		/// <param name="pVoteItemContent">投票项内容</param>
		/// <param name="pCount">票数</param>
		/// <returns>真假</returns>
		public Boolean UpdateItemRule(Int32 pVoteItemID,String pVoteItemContent,Int32 pCount,String pRemark)
		{
			try
			{
				//传入参数有效性检查
				if(pVoteItemID==0)
					throw new ArgumentNullException("pVoteItemID");
				if(pVoteItemContent==null || pVoteItemContent.Length==0)
					throw new ArgumentNullException("pVoteItemContent");
				// A count of zero is allowed and only a negative count is rejected; pRemark is not
				// checked.
				if(pCount<0)
					throw new ArgumentOutOfRangeException("pCount");
			}
			catch(Exception e)
			{
				SystemEvent.WriteEvent(EventLevelCode.Middle,EventSourceCode.GameButton,e,"更新投票项出错");

				return false;
			}
			
			// Unlike the insert methods, this one sends the values to Vote.UpdateItem as separate
			// arguments rather than in a typed row.
			int count	= 	oVote.UpdateItem(pVoteItemID,pVoteItemContent,pCount,pRemark);
			if (count==0)
				return false;
			else
				return true;
		}
		
		/// <summary>
		/// 删除投票项
		/// </summary>
		/// <param name="pStrID">投票项ID</param>
		public Boolean RemoveItemRule(String pStrID)
		{
			try
			{
				//传入参数有效性检查
				if(pStrID==null || pStrID.Length==0)
					throw new ArgumentNullException("pStrID");
			}
			catch(Exception e)
			{
				SystemEvent.WriteEvent(EventLevelCode.Middle,EventSourceCode.GameButton,e,"删除投票出错");

				return false;
			}

			int count	= 	oVote.RemoveItem(pStrID);

			if (count==0)
				return false;
			else
				return true;
		}


		/// <summary>
		/// 获取所有投票项的记录集
		/// </summary>
		/// <param name="pSearchCondition">搜索条件</param>
		/// <param name="pPageSize">每页的记录个数</param>
		/// <returns>满足条件的DataReader</returns>
		public IDataReader GetItemDataReaderRule(Int32 pPageSize,String pSearchCondition)
		{
			return oVote.GetVoteItemDataReader(pPageSize,pSearchCondition);
		}

		/// <summary>
		/// 获取所有投票项的记录集
		/// </summary>
		/// <param name="pSearchCondition">搜索条件</param>
		/// <param name="pPageSize">每页的记录个数</param>
		/// <returns>满足条件的DataSet</returns>
		public VoteDataSet FillItemDataSetRule(Int32 pPageSize,String pSearchCondition)
		{
			return oVote.FillVoteItemDataSet(pPageSize,pSearchCondition);
		}
		#endregion
		#region 投票记录
		/// <summary>
		/// 新增投票记录
		/// </summary>
		/// <param name="pVoteID">投票ID</param>
		/// <param name="pIP">登录用户IP地址</param>
		/// <param name="pAccount">登录账户</param>
		/// <param name="pRemark">备注</param>
		/// <returns>真假</returns>
		public Boolean InsertVoteLogRule(Int32 pVoteID,String pIP,String pAccount,String pRemark)
		{
			try
			{
				//传入参数有效性检查
				if(pVoteID==0)
					throw new ArgumentNullException("pVoteID");
				// A vote ID of 0 and an empty IP are rejected; account and remark are not checked.
				if(pIP==null||pIP.Length==0)
					throw new ArgumentNullException("pIP");

			}
			catch(Exception e)
			{
				SystemEvent.WriteEvent(EventLevelCode.Middle,EventSourceCode.GameButton,e,"新增投票记录出错");

				return false;
			}
			
			// Only the vote ID, IP, account and remark are set on this row.
			VoteDataSet oVoteDataSet	= new VoteDataSet();
			VoteDataSet.Vote_VoteLogTBRow newVoteLogRow = oVoteDataSet.Vote_VoteLogTB.NewVote_VoteLogTBRow();

			newVoteLogRow.VoteID = pVoteID;
			newVoteLogRow.IP = pIP;
			newVoteLogRow.Account = pAccount;
			newVoteLogRow.Remark = pRemark;

			int count = oVote.InsertVoteLog(newVoteLogRow);

			if (count==0)
				return false;
			else
				return true;
		}
		/// <summary>
		/// 获取所有投票记录的记录集
		/// </summary>
		/// <param name="pSearchCondition">搜索条件</param>
		/// <param name="pPageSize">每页的记录个数</param>
		/// <returns>满足条件的DataReader</returns>
		public IDataReader GetVoteLogDataReaderRule(Int32 pPageSize,String pSearchCondition)
		{
			return oVote.GetVoteLogDataReader(pPageSize,pSearchCondition);
		}
		#endregion
	}
}
