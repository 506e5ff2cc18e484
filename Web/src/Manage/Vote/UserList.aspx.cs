/*
 * Lists all users, newest first, in a DataList keyed by UserID, each row with a delete button that
 * asks for browser confirmation. The ItemCommand handler removes the user on the clicked row
 * through RemoveUserRule and rebinds the list on success. Users whose Power is "NO" get an alert
 * leading to the login page on first load, and their delete commands are ignored.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Web.Base;
using BusinessRule;
using DataEntity;
using SystemFramework;

namespace Web.Manage.Vote
{
	/// <summary>
	/// UserList 的摘要说明。
	/// </summary>
	public class UserList : Web.Base.PageBase
	{
		protected System.Web.UI.WebControls.DataList UserDataList;
		protected System.Web.UI.WebControls.Panel BodyPanel;
		
		//投票系统的业务逻辑组件的对象
		VoteRule oVoteRule = new VoteRule();

		#region 核心函数
		private void BindUserDataList()
		{
			// 1=1 lets the ORDER BY follow with no real filter; the text is also kept in
			// SearchCondition.
			SearchCondition = "1=1 ORDER BY CreateDateTime DESC";
			IDataReader dr = oVoteRule.GetUserDataReaderRule(20, SearchCondition);
			// DataKeyField is set before DataBind so that DataKeys holds each row's UserID for the
			// delete handler.
			UserDataList.DataKeyField = "UserID";
			UserDataList.DataSource = dr;
			UserDataList.DataBind();
			
			//按钮控制
			BtnControl();
			
		}
		
		/// <summary>
		/// 启用DataList中的删除按钮
		/// </summary>
		private void BtnControl()
		{
			// Runs after DataBind, because each item's button exists only once the items are
			// created.
			foreach (DataListItem item in UserDataList.Items)
			{
					((Button)item.FindControl("btnAction")).Enabled = true;
			}//End Loop
		}
		#endregion

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(!IsPostBack)
			{
				if(CurrentUser.Power == "NO")
					this.Page.RegisterClientScriptBlock("alert", SysFunction.FormateScriptMessage("您没有权限查看该页面!" , "../Login/Login.aspx"));
				else
					BindUserDataList();
			}

		}
		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器
		/// 修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.UserDataList.ItemCreated += new System.Web.UI.WebControls.DataListItemEventHandler(this.UserDataList_ItemCreated);
			this.UserDataList.ItemCommand += new System.Web.UI.WebControls.DataListCommandEventHandler(this.UserDataList_ItemCommand);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
		/// <summary>
		/// 删除项目!
		/// </summary>
		/// <param name="source"></param>
		/// <param name="e"></param>
		private void UserDataList_ItemCommand(object source, System.Web.UI.WebControls.DataListCommandEventArgs e)
		{
			if(CurrentUser.Power == "NO")
				return;
			if(e.CommandName == "DelUser")
			{
				// DataKeys is indexed by the clicked item's position, the same order as the bound
				// rows.
				if (oVoteRule.RemoveUserRule(UserDataList.DataKeys[e.Item.ItemIndex].ToString()))
				{
					this.Page.RegisterStartupScript("alert","<script language=javascript>alert('删除成功!');</script>");
					// Rebinding drops the removed user from the list and runs BtnControl again for
					// the new items.
					BindUserDataList();
				}
				else
				{
					this.Page.RegisterStartupScript("alert","<script language=javascript>alert('删除失败,请查阅系统事件!');</script>");
				}
			}
		}

		private void UserDataList_ItemCreated(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
		{   
			//绑定本项删除按钮的事件
			Button btnAction = (Button)e.Item.FindControl("btnAction");
			// Items without a btnAction control get no confirmation script.
			if (btnAction != null)
				btnAction.Attributes.Add("onclick","return confirm('您真的要删除此用户吗？')");
		}
	}
}
