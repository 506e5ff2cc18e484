/*
 * Login form. The image button passes the filtered user name and the unchanged password to
 * CheckUser, which reads the matching user row and compares passwords with
 * SysFunction.CheckPassword. On a match it stores the user name in Session and redirects to
 * LoginSuccess.aspx; otherwise it queues an error alert.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using SystemFramework;
using SystemFramework.Helper.DataAccess;
using BusinessRule;
using DataEntity;

namespace Web.Manage.Login
{
	/// <summary>
	/// Login 的摘要说明。
	/// </summary>
	public class Login : Web.Base.PageBase
	{
		protected System.Web.UI.WebControls.TextBox PasswordTextBox;
		protected System.Web.UI.WebControls.TextBox UserNameTextBox;
		protected System.Web.UI.WebControls.ImageButton ImageButton1;
	
		#region 变量

		//投票系统的业务逻辑组件的对象
		VoteRule oVoteRule = new VoteRule();
		#endregion

		#region 核心函数
		private void CheckUser(string UserName, string Password)
		{
			// flag becomes 1 once any returned row's password matches.
			int flag = 0;
			IDataReader dr;

			//按用户名取出用户记录
			dr = oVoteRule.GetUserDataReaderRule(1 , "UserName='" + UserName + "'");

			//用循环的方式取出数据表中的数据,来匹配
			while(dr.Read())
			{
				if (SysFunction.CheckPassword(Password, dr["Password"].ToString()))
				{
					// The session entry set here is the only sign of login this page leaves.
					Session["UserName"] = dr["UserName"].ToString();
					flag = 1;
				}
			}
			// The reader is closed before the redirect below, which ends the request.
			dr.Close();
			
			if (flag == 0)
			{
				this.Page.RegisterStartupScript("alert","<script language=javascript>alert('对不起,您输入的用户名或密码有误!');</script>");
			}
			else
				if (flag == 1)
			{
				this.Page.RegisterStartupScript("alert","<script language=javascript>alert('登陆成功!');</script>");
				Response.Write(Session["UserName"].ToString());
				// Redirect ends the request here, so the page is not rendered after this call.
				Response.Redirect("LoginSuccess.aspx");
			}
				else
			{
				this.Page.RegisterStartupScript("alert","<script language=javascript>alert('对不起,系统错误');</script>");
			}

		}
		#endregion

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(!IsPostBack)
			{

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
			this.ImageButton1.Click += new System.Web.UI.ImageClickEventHandler(this.ImageButton1_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void ImageButton1_Click(object sender, System.Web.UI.ImageClickEventArgs e)
		{
			// Only the user name is filtered, since it alone is joined into the query condition;
			// the password goes unchanged to CheckPassword.
			CheckUser(SysFunction.SQLFilter(UserNameTextBox.Text) ,PasswordTextBox.Text);
		}
		
	}
}
