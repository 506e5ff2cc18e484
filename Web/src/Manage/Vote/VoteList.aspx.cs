/*
 * Admin grid of all votes, newest first. It supports paging, deleting a vote and opening a vote
 * for editing. The page index comes from the base page's PageIndex and is kept at or below the
 * grid's last page on first load. Every handler except the delete-confirm wiring repeats the Power
 * "NO" check, then rebinds or redirects.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace Web.Manage.Vote {
	public class VoteList : Web.Base.PageBase {
		protected System.Web.UI.WebControls.DataGrid VoteDataGrid;
		Web.Base.InitialDataGrid oInitialDataGrid=new Web.Base.InitialDataGrid();
		BusinessRule.VoteRule oVoteRule=new BusinessRule.VoteRule();
		#region 绑定数据
		private void BindVoteDataGrid()
		{
			// "1=1" gives the condition a true predicate, so only the ORDER BY part matters.
			SearchCondition=" 1=1 Order By VoteID DESC";
			DataSet oDataSet=oVoteRule.FillVoteDataSetRule(-1,SearchCondition);
			VoteDataGrid.DataSource=oDataSet.Tables[0].DefaultView;
			VoteDataGrid.DataBind();
			// After each bind, the delete and edit buttons are enabled on every row.
			BtnControl();
		}
		private void BtnControl()
		{
			foreach(DataGridItem MyDataGridItem in VoteDataGrid.Items)
			{
				((Button)MyDataGridItem.FindControl("btnAction")).Enabled=true;
				((Button)MyDataGridItem.FindControl("btnUpdate")).Enabled=true;//修改投票
			}
		}
		#endregion

		#region Page Load和Init事件
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Set on every request, so the page size is also in place on postbacks.
			PageSize=20;
			if(!IsPostBack)
			{
				if(CurrentUser.Power=="NO")
				{
					this.Page.RegisterClientScriptBlock("alert",SystemFramework.SysFunction.FormateScriptMessage("您没有权限查看该页面!","../Login/Login.aspx"));
					return;
				}
				oInitialDataGrid.InitialStyle(VoteDataGrid);
				VoteDataGrid.PageSize=PageSize;
				// Example: a stored PageIndex of 5 with a PageCount of 3 is lowered to 2, and the
				// stored value is lowered with it.
				if(PageIndex>VoteDataGrid.PageCount-1)
				{
					this.PageIndex=VoteDataGrid.PageCount-1;
					VoteDataGrid.CurrentPageIndex=PageIndex;
				}
				else
				{
					VoteDataGrid.CurrentPageIndex=PageIndex;
				}
				this.BindVoteDataGrid();
			}
		}

		protected override void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}
		
		private void InitializeComponent()
		{    
			this.VoteDataGrid.ItemCreated += new System.Web.UI.WebControls.DataGridItemEventHandler(this.VoteDataGrid_ItemCreated);
			this.VoteDataGrid.ItemCommand += new System.Web.UI.WebControls.DataGridCommandEventHandler(this.VoteDataGrid_ItemCommand);
			this.VoteDataGrid.PageIndexChanged += new System.Web.UI.WebControls.DataGridPageChangedEventHandler(this.VoteDataGrid_PageIndexChanged);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
		#region 页面控件触发事件
		private void VoteDataGrid_PageIndexChanged(object source, System.Web.UI.WebControls.DataGridPageChangedEventArgs e)
		{
			if(CurrentUser.Power=="NO")
				return;
			VoteDataGrid.CurrentPageIndex=e.NewPageIndex;
			this.PageIndex=e.NewPageIndex;
			this.BindVoteDataGrid();
		}
		private void VoteDataGrid_ItemCreated(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
		{
			foreach(TableCell MyTableCell in e.Item.Cells)
			{
				if(MyTableCell.Controls.Count>0)
				{
					// The confirm prompt is added to btnAction on every row already in Items, not
					// only on e.Item.
					foreach(DataGridItem MyDataGridItem in VoteDataGrid.Items)
					{
						((Button)MyDataGridItem.FindControl("btnAction")).Attributes.Add("onclick","return confirm('您真的要删除此投票么？')");
					}
				}
			}
		}
		
		private void VoteDataGrid_ItemCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
		{
			if(CurrentUser.Power=="NO")
				return;
			if(e.CommandName=="DelVote")
			{
				// The row's data key is passed as the vote to remove; after a successful delete
				// the grid is rebound and the buttons are enabled again.
				if(oVoteRule.RemoveVoteRule(this.VoteDataGrid.DataKeys[e.Item.ItemIndex].ToString()))
				{
					this.Page.RegisterStartupScript("alert","<script language=javascript>alert('成功删除投票!');</script>");
					this.BindVoteDataGrid();
				}
				else
				{	
					this.Page.RegisterStartupScript("alert","<script language=javascript>alert('删除投票失败!');</script>");
				}

			}
			else if(e.CommandName=="UpdateVote")
			{
                // Editing is handled by NewVote.aspx, which is given the row's key as VoteID.
                Response.Redirect("NewVote.aspx?VoteID="+this.VoteDataGrid.DataKeys[e.Item.ItemIndex].ToString());
			}
		}
		#endregion
	}
}
