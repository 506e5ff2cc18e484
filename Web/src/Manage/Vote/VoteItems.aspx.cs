/*
 * Admin page for the items of one vote, chosen by the VoteID query string. It lists the items,
 * adds new ones and deletes them. On first load, and only for users whose Power is not "NO", the
 * item list is bound, which sums the item counts into VoteCount. The header is filled afterwards
 * and shows that sum, so the two calls must stay in this order. Saving or deleting an item rebinds
 * the list.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace Web.Manage.Vote {
	public partial class VoteItems : Web.Base.PageBase {
		protected System.Web.UI.WebControls.DataList VoteItemsDataList;
		protected System.Web.UI.WebControls.Panel BodyPanel;
		protected System.Web.UI.WebControls.Button btnSave;
		protected System.Web.UI.WebControls.TextBox ItemTextBox;
		protected System.Web.UI.WebControls.Label VoteIDLabel;
		protected System.Web.UI.WebControls.Label TotalCountLabel;
		protected System.Web.UI.WebControls.Label TitleLabel;
		protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
		protected System.Web.UI.WebControls.ValidationSummary ValidationSummary1;
		int _VoteCount=0;
		BusinessRule.VoteRule oVoteRule = new BusinessRule.VoteRule();

		public int VoteID 
		{
			get{return SystemFramework.SysFunction.IntParse(Request.QueryString["VoteID"]);}
		}
		/// <summary>
		/// The getter returns the field when it is non-zero and copies it into ViewState at that
		/// moment; otherwise it falls back to ViewState, then to 0. The setter only writes the
		/// field. Example: for counts 3 and 5, the first += reads 0 and sets 3, and the second
		/// reads 3 (storing 3 in ViewState) and sets 8. ViewState holds 8 only after the next read,
		/// in ShowVoteInfo.
		/// </summary>
		public int VoteCount 
		{
			get
			{
				if(_VoteCount!=0)
				{
					ViewState["VoteCount"]=_VoteCount;
					return _VoteCount;
				}
				else if(ViewState["VoteCount"]!=null && (int)ViewState["VoteCount"]!=0)
					return (int)ViewState["VoteCount"];
				else
					return 0;
			}
			set
			{
				_VoteCount=value;
			}
		}
		#region 插入新投票项
		private void InsertData()
		{
			string Content=ItemTextBox.Text.Trim();
			// On success the text box is cleared and the list is rebound so the new item shows. On
			// failure the text box keeps its text.
			if(oVoteRule.InsertVoteItemRule(VoteID,Content,1))
			{
				this.Page.RegisterClientScriptBlock("alert",SystemFramework.SysFunction.FormateScriptMessage("新增投票项成功!"));
				
				ItemTextBox.Text=string.Empty;
				this.BindVoteItemsDataList();
			}
			else
			{
				this.Page.RegisterClientScriptBlock("alert",SystemFramework.SysFunction.FormateScriptMessage("新增投票项失败,详细请查阅系统事件!"));
			}
		}
		#endregion
		#region 显示投票基本内容
		private void ShowVoteInfo()
		{
			SearchCondition=" VoteID="+VoteID;
			IDataReader oIDataReader=oVoteRule.GetVoteDataReaderRule(1,SearchCondition);
			// Labels are set once for each matching row; if no row matches, they keep their markup
			// values.
			while(oIDataReader.Read())
			{
				VoteIDLabel.Text=VoteID.ToString();
				TitleLabel.Text=oIDataReader["Title"].ToString()+"&nbsp;<a href= ChartView.aspx?VoteID="+VoteID.ToString()+"><font color=red>查看饼图</font></a>";
				TotalCountLabel.Text=VoteCount.ToString();
			}
			oIDataReader.Close();
		}
		#endregion
		#region 绑定数据
		private void BindVoteItemsDataList()
		{
			PageSize=20;
			// The ORDER BY clause travels inside the condition string, so items are listed by
			// VoteItemID and then by SortIndex.
			SearchCondition=" VoteID = "+VoteID+" ORDER BY VoteItemID,SortIndex ASC";
			DataSet oDataSet=oVoteRule.FillItemDataSetRule(PageSize,SearchCondition);
			VoteItemsDataList.DataKeyField="VoteItemID";
			VoteItemsDataList.DataSource=oDataSet.Tables["Vote_ItemsTB"].DefaultView;
			for(int i=0;i<oDataSet.Tables["Vote_ItemsTB"].Rows.Count;i++)
			{
				// Unboxing with (int) requires the Count column to hold an int; any other type, or
				// DBNull, throws here.
				VoteCount+=(int)oDataSet.Tables["Vote_ItemsTB"].Rows[i]["Count"];
			}
			VoteItemsDataList.DataBind();
		}
		#endregion

		#region 页面Load和Init事件
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!IsPostBack)
			{
				// Users with Power "NO" get an alert script that sends them to the login page, and
				// nothing is bound.
				if(CurrentUser.Power=="NO")
				{
					this.Page.RegisterClientScriptBlock("alert",SystemFramework.SysFunction.FormateScriptMessage("您没有权限查看该页面!","../Login/Login.aspx"));
					return;
				}
				BindVoteItemsDataList();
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
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			this.VoteItemsDataList.ItemCreated += new System.Web.UI.WebControls.DataListItemEventHandler(this.VoteItemsDataList_ItemCreated);
			this.VoteItemsDataList.ItemCommand += new System.Web.UI.WebControls.DataListCommandEventHandler(this.VoteItemsDataList_ItemCommand);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
		#region 页面控件触发事件
		private void btnSave_Click(object sender, System.EventArgs e)
		{
			// Page_Load checks permission only on first load, so postback handlers repeat the
			// check.
			if(CurrentUser.Power=="NO")
				return;
			this.InsertData();
		}
		private void VoteItemsDataList_ItemCommand(object source, System.Web.UI.WebControls.DataListCommandEventArgs e)
		{
			if(CurrentUser.Power=="NO")
				return;
			if(e.CommandName=="DelItem")
			{
				// DataKeys holds VoteItemID for each row because the bind sets DataKeyField, and
				// ItemIndex selects the clicked row's key.
				if(oVoteRule.RemoveItemRule(this.VoteItemsDataList.DataKeys[e.Item.ItemIndex].ToString()))
				{
					this.Page.RegisterStartupScript("alert","<script language=javascript>alert('删除成功!');</script>");
					this.BindVoteItemsDataList();
				}
				else
				{	
					this.Page.RegisterStartupScript("alert","<script language=javascript>alert('删除失败,请查阅系统事件!');</script>");
				}
			}
		}
		private void VoteItemsDataList_ItemCreated(object sender, System.Web.UI.WebControls.DataListItemEventArgs e)
		{
			//绑定本项删除按钮的事件
			Button btnAction=(Button)e.Item.FindControl("btnAction");
			// If confirm returns false, the click is cancelled in the browser and no delete
			// command is posted.
			if(btnAction!=null)
				btnAction.Attributes.Add("onclick","return confirm('您真的要删除此投票项吗？')");
		}
		#endregion
	}
}
