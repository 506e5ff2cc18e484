/*
 * Voting form. On first load ShowVote reads the vote named by the VoteID request value, stores its
 * Style, and fills either the radio list or the checkbox list with its items. On postback the
 * style comes back from ViewState through VoteStyle. btnVote_Click then sends the chosen item ID,
 * or a comma-joined list of IDs, to UpdateItemCountRule and shows an alert only when that returns
 * true.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using BusinessRule;
using DataEntity;
using SystemFramework.Helper.DataAccess;
using SystemFramework;

namespace Web.Manage.Vote
{
	/// <summary>
	/// CallVote 的摘要说明。
	/// </summary>
	public class CallVote : Web.Base.PageBase
	{
		protected System.Web.UI.WebControls.RadioButtonList MyRadioButtonList;
		protected System.Web.UI.WebControls.CheckBoxList MyCheckBoxList;
		protected System.Web.UI.WebControls.Button btnVote;
		protected System.Web.UI.WebControls.Button btnView;
		//投票系统的业务逻辑组件的对象
		VoteRule oVoteRule = new VoteRule();
		private string _VoteStyle = string.Empty;

		/// <summary>
		/// Carries the vote style across the postback that records the vote; it defaults to "Radio"
		/// when nothing is set or stored.
		/// </summary>
		public string VoteStyle
		{
			get
			{
				// A value set in this request is returned and copied to ViewState, which is what
				// makes it survive to btnVote_Click.
				if(_VoteStyle != string.Empty)
				{
					ViewState["VoteStyle"] = _VoteStyle;
					return _VoteStyle;
				}
				else
				{
					if(ViewState["VoteStyle"] != null && ViewState["VoteStyle"].ToString().Length >= 1)
					{
						return ViewState["VoteStyle"].ToString();
					}
					else
					{
						return "Radio";
					}
				}
			}
			set
			{
				_VoteStyle = value;
			}
		}
		
		#region 核心函数
		private void ShowVote()
		{
			//获取VoteID
			int VoteID = SysFunction.IntParse(Request["VoteID"]); 
			//读取此投票的格式
			IDataReader drVote = oVoteRule.GetVoteDataReaderRule(1 , "VoteID=" + VoteID);
			
			// Items load only when the vote row exists; for an unknown VoteID both lists stay
			// empty.
			if(drVote.Read())
			{
				//读取此投票的内容
				IDataReader drItems = oVoteRule.GetItemDataReaderRule(20, "VoteID =" + VoteID);
				// Setting VoteStyle and reading it on the next line is what stores the style in
				// ViewState.
				VoteStyle = drVote["Style"].ToString();

				if (VoteStyle == "Radio")
				{
					while (drItems.Read())
					{
						MyRadioButtonList.Items.Add(new ListItem(drItems["VoteItemContent"].ToString() , drItems["VoteItemID"].ToString()));
					}
				}
				else if (VoteStyle == "CheckBox")
				{
					while (drItems.Read())
					{
						MyCheckBoxList.Items.Add(new ListItem(drItems["VoteItemContent"].ToString() , drItems["VoteItemID"].ToString()));
					}

				}
				drItems.Close();
			}
			drVote.Close();
		}
		#endregion

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(!IsPostBack)
			{
				ShowVote();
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
			this.btnVote.Click += new System.EventHandler(this.btnVote_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		/// <summary>
		/// 点击"投票"后发生的动作
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnVote_Click(object sender, System.EventArgs e)
		{   
			bool flag = false;
			string strVoteItemsID = "";

			if (VoteStyle == "Radio")
			{
				// With the radio style and nothing chosen, SelectedValue is an empty string, and
				// that is what gets passed.
				flag = oVoteRule.UpdateItemCountRule(MyRadioButtonList.SelectedValue);
			}
			else if (VoteStyle == "CheckBox")
			{
				foreach (ListItem myItem in MyCheckBoxList.Items)
				{
					if (myItem.Selected)
						strVoteItemsID = strVoteItemsID + myItem.Value + ",";
				}
				// With no box ticked, flag stays false and no alert is shown. Example: items 3 and
				// 7 ticked build "3,7,", which is trimmed to "3,7".
				if (strVoteItemsID.Length > 0)
				{
					//去除最后面多余的逗号","!
					strVoteItemsID = strVoteItemsID.Substring(0, strVoteItemsID.Length - 1);
					flag = oVoteRule.UpdateItemCountRule(strVoteItemsID);
				}
			}

			if (flag == true)
				this.Page.RegisterClientScriptBlock("alert", SysFunction.FormateScriptMessage("投票成功!"));

		}//End Mehtod:btnVote_Click(object sender, System.EventArgs e)
	}
}
