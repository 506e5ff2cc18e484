/*
 * Form that creates or edits a vote, depending on whether the query string carries a VoteID. On
 * first load ShowOldData fills the title, end date, style buttons and limit box from the stored
 * vote, or proposes an end date a year ahead for a new one. btnSave_Click then calls UpdateData or
 * InsertData. Both read the same fields, set the begin time to now, mark the vote Published and
 * pass the current user's ID, and the result alert leads to VoteList.aspx on success.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Web.Base;
using SystemFramework;
using SystemFramework.Helper.DataAccess;
using BusinessRule;
using DataEntity;

namespace Web.Manage.Vote
{
	/// <summary>
	/// NewVote 的摘要说明。
	/// </summary>
	public class NewVote : Web.Base.PageBase
	{
		protected System.Web.UI.WebControls.Button btnSave;
		protected System.Web.UI.WebControls.RadioButton Radio;
		protected System.Web.UI.WebControls.RadioButton CheckBox;
		protected System.Web.UI.WebControls.TextBox TitleTextBox;
		protected System.Web.UI.WebControls.CheckBox IsLimitCheckBox;
		protected System.Web.UI.WebControls.TextBox txtEndDateTime;
		
		//投票系统的业务逻辑组件的对象
		VoteRule oVoteRule = new VoteRule();
		#region 核心函数
		private void InsertData()
		{
			string Title = TitleTextBox.Text.Trim();
			int Limit = 0;
			DateTime BeginDateTime = DateTime.Now;
			DateTime EndDateTime;
			// An empty or unparsable end date becomes one year from now instead of failing the
			// save.
			if (!DateTime.TryParse(txtEndDateTime.Text, out EndDateTime))
				EndDateTime = DateTime.Now.AddYears(1);
			string State = StateCode.Published.ToString();
			string Style = "";
			// Any state other than the Radio button checked is saved as "CheckBox".
			if (Radio.Checked) Style = "Radio"; else Style = "CheckBox";
			// Limit is stored as 1 or 0, and ShowOldData reads it back by comparing its text with
			// "1".
			if (IsLimitCheckBox.Checked) Limit = 1; else Limit = 0;

			if (oVoteRule.InsertVoteRule(Title, Style, CurrentUser.UserID, BeginDateTime, EndDateTime, State, Limit) == true)
				this.Page.RegisterClientScriptBlock("alert", SysFunction.FormateScriptMessage("新增投票成功!", "VoteList.aspx"));
			else
				this.Page.RegisterClientScriptBlock("alert", SysFunction.FormateScriptMessage("新增投票失败,详细请查阅系统事件!"));
		}

		private void UpdateData()
		{
			// The ID comes from the query string, which is the source btnSave_Click tests.
			int VoteID = SysFunction.IntParse(Request.QueryString["VoteID"]);
			string Title = TitleTextBox.Text.Trim();
			int Limit = 0;
			// Editing also moves the begin time to the moment of saving and sets the state back to
			// Published.
			DateTime BeginDateTime = DateTime.Now;
			DateTime EndDateTime;
			if (!DateTime.TryParse(txtEndDateTime.Text, out EndDateTime))
				EndDateTime = DateTime.Now.AddYears(1);
			string State = StateCode.Published.ToString();
			string Style = "";
			if (Radio.Checked) Style = "Radio"; else Style = "CheckBox";
			if (IsLimitCheckBox.Checked) Limit = 1; else Limit = 0;

			if (oVoteRule.UpdateVoteRule(VoteID, Title, Style, CurrentUser.UserID, BeginDateTime, EndDateTime, State, Limit) == true)
				this.Page.RegisterClientScriptBlock("alert", SysFunction.FormateScriptMessage("修改投票成功!" , "VoteList.aspx"));
			else
				this.Page.RegisterClientScriptBlock("alert", SysFunction.FormateScriptMessage("修改投票失败,详细请查阅系统事件!"));

		}

		/// <summary>
		/// 点击投票项目修改按钮以后，显示投票修改项目
		/// </summary>
		private void ShowOldData()
		{
			if (Request["VoteID"] != null && Request.QueryString["VoteID"].Length >= 1)
			{
				//防止SQL攻击
				string VoteID = SQLStrBuilder.SQLFilter(Request.QueryString["VoteID"]);
				// VoteID is joined into the condition as text after passing through SQLFilter.
				IDataReader dr = oVoteRule.GetVoteDataReaderRule(1 , " VoteID=" + VoteID);

				// With no matching row, the fields keep their defaults from the page markup.
				while(dr.Read())
				{
					TitleTextBox.Text = dr["Title"].ToString();
					// The end date is shown in the current culture's default DateTime text, which
					// DateTime.TryParse reads back on save.
					txtEndDateTime.Text = dr["EndDateTime"].ToString();

					if (dr["Style"].ToString() == "Radio")
					{
						CheckBox.Checked = false;
						Radio.Checked = true;
					}
					else
					{
						CheckBox.Checked = true;
						Radio.Checked = false;
					}
					if (dr["Limit"].ToString() == "1")
						IsLimitCheckBox.Checked = true;
					else
						IsLimitCheckBox.Checked = false;
				}
				dr.Close();
			}
			else
			{
				//动态赋值当前时间
				txtEndDateTime.Text = DateTime.Now.AddYears(1).ToString();
			}

		}
		#endregion

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(!IsPostBack)
			{
				// Existing data loads only on the first request, so a postback keeps the user's
				// edits.
				if(CurrentUser.Power == "NO")
					this.Page.RegisterClientScriptBlock("alert", SysFunction.FormateScriptMessage("您没有权限查看该页面!", "../Login/Login.aspx"));
				else
					ShowOldData();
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

		/// <summary>
		/// 新增或修改投票信息！
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnSave_Click(object sender, System.EventArgs e)
		{
			// Power is checked again because the load-time check only queues an alert.
			if (CurrentUser.Power == "NO")
				return;
			// The same VoteID test as in ShowOldData decides between editing and inserting.
			if (Request["VoteID"] != null && Request.QueryString["VoteID"].Length >= 1)
				UpdateData();
			else
				InsertData();
		}
	}
}
