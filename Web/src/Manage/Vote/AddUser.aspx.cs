/*
 * Form that creates a user account. Page_Load queues a warning that leads to the login page when
 * the current user's Power is "NO". btnSave_Click repeats that check, then InsertData passes the
 * trimmed name, the trimmed password and the selected power to InsertUserRule. It shows a success
 * alert that leads to UserList.aspx, or a failure alert.
 */
using System;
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
	/// AddUser 的摘要说明。
	/// </summary>
	public class AddUser : Web.Base.PageBase
	{
		protected System.Web.UI.WebControls.TextBox UserNameTextBox;
		protected System.Web.UI.WebControls.TextBox PasswordTextBox;
		protected System.Web.UI.WebControls.DropDownList PowerDropDownList;
		protected System.Web.UI.WebControls.Button btnSave;
	
		//投票系统的业务逻辑组件的对象
		VoteRule oVoteRule = new VoteRule();

		#region 核心函数
		private void InsertData()
		{
			string UserName = "";
			string Password = "";
			string Power = this.PowerDropDownList.SelectedValue;

			UserName = UserNameTextBox.Text.Trim();
			// Trimming drops leading and trailing spaces from the password before it reaches
			// InsertUserRule.
			Password = PasswordTextBox.Text.Trim();
			if (oVoteRule.InsertUserRule(UserName, Password, Power) == true)
				this.Page.RegisterClientScriptBlock("alert", SysFunction.FormateScriptMessage("新增用户成功!" , "UserList.aspx"));
			else
				this.Page.RegisterClientScriptBlock("alert", SysFunction.FormateScriptMessage("新增用户失败!"));
		}
		#endregion

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(!IsPostBack)
			{ 
				// This only queues a script block and the form still renders, so btnSave_Click
				// checks Power again.
				if (CurrentUser.Power == "NO")
					this.Page.RegisterClientScriptBlock("alert", SysFunction.FormateScriptMessage("您没有权限操作!", "../Login/Login.aspx"));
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
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void btnSave_Click(object sender, System.EventArgs e)
		{
			// Without this check a postback could still reach InsertData.
			if (CurrentUser.Power == "NO")
				return;
			InsertData();
		}
	}
}
