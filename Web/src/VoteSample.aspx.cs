/*
 * Public voting page. On first load it reads the vote record (limit, style, id and end time),
 * disables voting once the end time has passed, and fills either the radio list or the checkbox
 * list with the vote's items. The vote button applies the repeat-vote rule chosen by VoteLimit,
 * increments the selected items, logs the voter's IP and sets a cookie. The properties keep their
 * values in ViewState, so Vote on a postback still sees what ShowVoteInfo loaded.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace Web
{
	public class VoteSample : Web.Base.PageBase
	{
		protected System.Web.UI.WebControls.RadioButtonList MyRadioButtonList;
		protected System.Web.UI.WebControls.CheckBoxList MyCheckBoxList;
		protected System.Web.UI.WebControls.Button btnVote;
		protected System.Web.UI.WebControls.Button btnView;
		BusinessRule.VoteRule oVoteRule=new BusinessRule.VoteRule();
		int _VoteID=0;
		string _VoteStyle=string.Empty;
		string _EndDateTime=string.Empty;
		int _VoteLimit=0;

		/// <summary>
		/// The lookup order is the field, then ViewState, then the request's VoteID, then 0. The
		/// field reaches ViewState only when this getter is read while the field is set.
		/// </summary>
		public int VoteID
		{
			get
			{
				if(_VoteID!=0)
				{
					ViewState["VoteID"]=_VoteID;
					return _VoteID;
				}
				else if(ViewState["VoteID"]!=null && SystemFramework.SysFunction.IntParse(ViewState["VoteID"])!=0)
					return SystemFramework.SysFunction.IntParse(ViewState["VoteID"]);
				else if(Request["VoteID"]!=null && Request["VoteID"].Length!=0)
					return SystemFramework.SysFunction.IntParse(Request["VoteID"]);
				else
					return 0;
			}
			set
			{
				_VoteID=value;
			}
		}
		/// <summary>
		/// Falls back to "Radio" when nothing has been loaded or stored.
		/// </summary>
		public string VoteStyle
		{
			get
			{
				if(_VoteStyle!=string.Empty)
				{
					ViewState["VoteStyle"]=_VoteStyle;
					return _VoteStyle;
				}
				else if(ViewState["VoteStyle"]!=null && ViewState["VoteStyle"].ToString().Length!=0)
					return ViewState["VoteStyle"].ToString();
				else
					return "Radio";
			}
			set
			{
				_VoteStyle=value;
			}
		}
		/// <summary>
		/// Falls back to a fixed date string, which ShowVoteInfo parses when the record supplies
		/// none.
		/// </summary>
		public string EndDateTime
		{
			get
			{
				if(_EndDateTime!=string.Empty)
				{
					ViewState["EndDateTime"]=_EndDateTime;
					return _EndDateTime;
				}
				else if(ViewState["EndDateTime"]!=null && ViewState["EndDateTime"].ToString().Length!=0)
					return ViewState["EndDateTime"].ToString();
				else
					return "2009-12-02";
			}
			set
			{
				_EndDateTime=value;
			}
		}
		/// <summary>
		/// Unlike the other setters, this one writes ViewState directly. The getter returns a
		/// stored ViewState value even when it is 0.
		/// </summary>
		public int VoteLimit
		{
			get
			{
				if(_VoteLimit!=0)
				{
					ViewState["VoteLimit"]=_VoteLimit;
					return _VoteLimit;
				}
				else if(ViewState["VoteLimit"]!=null)
					return SystemFramework.SysFunction.IntParse(ViewState["VoteLimit"]);
				else
					return 0;
			}
			set
			{
				_VoteLimit=value;
				ViewState["VoteLimit"]=_VoteLimit;
			}
		}

		#region 检查投票权限
		private bool CheckVotePower()
		{
			bool CanVote=true;
			string Address=SystemFramework.SysVariable.UserHostAddress;
			if(Address!=null)
			{
				// Single quotes are doubled because the address is placed inside a quoted SQL
				// literal below.
				Address=Address.Replace("'","''");
			}
			SearchCondition="VoteID="+VoteID+" and IP='"+Address+"'";
			IDataReader oIDataReader=oVoteRule.GetVoteLogDataReaderRule(1,SearchCondition);
			// Any log row for this vote and IP disables the button and makes the result false.
			while(oIDataReader.Read())
			{
				btnVote.Enabled=false;
				CanVote=false;
			}
			oIDataReader.Close();
			return CanVote;
		}
		#endregion

		#region 显示投票内容
		private void ShowVoteInfo()
		{
			IDataReader oIDataReader=oVoteRule.GetVoteDataReaderRule(1,"VoteID="+VoteID);
			if(oIDataReader.Read())
			{
				// The VoteID, VoteStyle and EndDateTime setters only fill fields. The reads of
				// those properties further down are what store them in ViewState for the postback.
				VoteLimit=SystemFramework.SysFunction.IntParse(oIDataReader["Limit"]);
				VoteStyle=oIDataReader["Style"].ToString();
				VoteID=SystemFramework.SysFunction.IntParse(oIDataReader["VoteID"]);
				EndDateTime=oIDataReader["EndDateTime"].ToString();
			}
			oIDataReader.Close();
			// DateTime.Parse throws if EndDateTime is not a parsable date. Past the end time, the
			// button is disabled but the items are still listed.
			if(DateTime.Now>DateTime.Parse(EndDateTime))
			{
				btnVote.Enabled=false;
			}
			if(VoteID!=0)
			{
				IDataReader ItemReader=oVoteRule.GetItemDataReaderRule(20,"VoteID ="+VoteID);
				if(VoteStyle=="Radio")
				{
					while(ItemReader.Read())
					{
						MyRadioButtonList.Items.Add(new ListItem(ItemReader["VoteItemContent"].ToString(),ItemReader["VoteItemID"].ToString()));
					}
				}
				else if(VoteStyle=="CheckBox")
				{
					while(ItemReader.Read())
					{
						MyCheckBoxList.Items.Add(new ListItem(ItemReader["VoteItemContent"].ToString(),ItemReader["VoteItemID"].ToString()));
					}
				}
				ItemReader.Close();
			}
			else
			{
				// With no VoteID, the whole page is hidden.
				this.Visible=false;
			}
		}
		#endregion

		#region 投票
		private void Vote()
		{
			// A limit of 1 checks the IP log, a limit of 2 checks the LBVoted cookie, and any
			// other value allows repeat votes.
			if(VoteLimit==1)
			{
				if(!CheckVotePower())
				{
					this.Page.RegisterStartupScript("alert",SystemFramework.SysFunction.FormateScriptMessage("您的IP已经投过票了!"));
					return;
				}
			}
			else if(VoteLimit==2 && Request.Cookies["LBVoted"]!=null && Request.Cookies["LBVoted"].Value=="true")
			{
				this.Page.RegisterStartupScript("alert",SystemFramework.SysFunction.FormateScriptMessage("您已经投过票了!"));
				return;
			}
			bool Result=false;
			string ItemIDs="";
			if(VoteStyle=="Radio")
			{
				Result=oVoteRule.UpdateItemCountRule(MyRadioButtonList.SelectedValue);
				if(Result)
					oVoteRule.InsertVoteLogRule(VoteID,SystemFramework.SysVariable.UserHostAddress,"蓝滨投票系统","蓝滨投票系统");
			}
			else if(VoteStyle=="CheckBox")
			{
				foreach(ListItem MyListItem in MyCheckBoxList.Items)
				{
					if(MyListItem.Selected)
					{
						// Example: items 4 and 7 selected give "4,7,", which is trimmed to "4,7".
						// With nothing selected, an empty string is passed on.
						ItemIDs=ItemIDs+MyListItem.Value+",";
					}
				}
				if(ItemIDs.Length>0)
				{
					ItemIDs=ItemIDs.Substring(0,ItemIDs.Length-1);
				}
				Result=oVoteRule.UpdateItemCountRule(ItemIDs);
				if(Result)
					oVoteRule.InsertVoteLogRule(VoteID,SystemFramework.SysVariable.UserHostAddress,"蓝滨投票系统","蓝滨投票系统");
			}
			if(Result)
			{
				// The cookie is set only after a successful update, and no Expires is set here.
				Response.Cookies["LBVoted"].Value="true";
				// The alert script also points the browser back to this page for the same vote.
				this.Page.RegisterStartupScript("alert",SystemFramework.SysFunction.FormateScriptMessage("投票成功!","VoteSample.aspx?VoteID="+VoteID));
			}
		}
		#endregion

		#region 页面Load和Init事件
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!IsPostBack)
			{
				ShowVoteInfo();
			}
		}

		protected override void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}
		
		private void InitializeComponent()
		{    
			this.btnVote.Click += new System.EventHandler(this.btnVote_Click);
			this.btnView.Click += new System.EventHandler(this.btnView_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		#region 页面控件触发事件
		private void btnVote_Click(object sender, System.EventArgs e)
		{
			this.Vote();
		}

		private void btnView_Click(object sender, System.EventArgs e)
		{
			// Uses the query-string VoteID rather than the VoteID property.
			Response.Redirect("ChartSample.aspx?VoteID="+Request.QueryString["VoteID"]);
		}
		#endregion
	}
}
