/*
 * Pie chart of vote results. ShowDundasChart loads the items of the vote given by VoteID and binds
 * their texts as X values and their counts as Y values to one series. It titles the chart with the
 * vote's title cut to 30 characters. Each slice and legend entry links back to this page with its
 * pointIndex, and when that index is in range the matching slice is drawn pulled out.
 */
using System;
using System.Data;
using System.Drawing;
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
	/// ChartView 的摘要说明。
	/// </summary>
	public class ChartView : Web.Base.PageBase
	{
		protected Dundas.Charting.WebControl.Chart LBVoteChart;

		#region 核心函数
		private void ShowDundasChart()
		{
			int VoteID = SysFunction.IntParse(Request["VoteID"]);

			Dundas.Charting.WebControl.Series VoteSeries = LBVoteChart.Series.Add("VoteSeries"); //创建一个系列

			// #VALX, #VALY, #PERCENT and #INDEX are chart keywords, replaced for each point by its
			// label, value, percentage and position.
			VoteSeries.ToolTip = "#VALX: #VALY 人"; //鼠标悬浮起来显示的信息
			VoteSeries.LegendToolTip = "#PERCENT";
			VoteSeries.Href = "ChartView.aspx?VoteID=" + VoteID + "&pointIndex=#INDEX";//导出的列表中连接
			VoteSeries.LegendHref = "ChartView.aspx?VoteID=" + VoteID + "&pointIndex=#INDEX";//饼状图的每一大细分的快速链接
			
			// Reading this property below also stores the condition in this page's ViewState.
			SearchCondition = "VoteID =" + VoteID;
			VoteRule oVoteRule = new VoteRule();
			DataSet ds = oVoteRule.FillItemDataSetRule(20, SearchCondition);
			// Item rows come from the Vote_ItemsTB table of the returned set; the two arrays stay
			// aligned by row index.
			int MemberOfItems = ds.Tables["Vote_ItemsTB"].Rows.Count;
			double[] Count = new double[MemberOfItems];
			string[] ItemContent = new string[MemberOfItems];
		
			for(int i = 0; i < MemberOfItems; i++)
			{
				Count[i] = double.Parse(ds.Tables["Vote_ItemsTB"].Rows[i]["Count"].ToString()); 
				ItemContent[i] = ds.Tables["Vote_ItemsTB"].Rows[i]["VoteItemContent"].ToString(); 
			}		
			
			// Example: two items with counts 5 and 15 give slices of 25% and 75%.
			VoteSeries.Points.DataBindXY(ItemContent, Count);
			
			if(this.Page.Request["pointIndex"] != null)
			{
				int currentPointIndex = int.Parse(this.Page.Request["pointIndex"]);
				// Indexes outside 0 to the point count minus one are ignored.
				if(currentPointIndex >= 0 && currentPointIndex < VoteSeries.Points.Count)
				{
					 Dundas.Charting.WebControl.DataPoint  dp = VoteSeries.Points[currentPointIndex];
					//定义该点被电击的效果
					 dp.CustomAttributes += "Exploded=true";
				}
			}
			
			VoteSeries.Type = Dundas.Charting.WebControl.SeriesChartType.Pie;
			VoteSeries.ShadowOffset = 4;
			VoteSeries.BorderColor = System.Drawing.Color.DarkGray;
			VoteSeries.CustomAttributes = "LabelStyle=Outside";
			
			string strTitle = "";
			IDataReader dr = oVoteRule.GetVoteDataReaderRule(1 , SearchCondition);
			// If several rows match, the last title read is used; with none, the title part stays
			// empty.
			while (dr.Read())
			{
				strTitle = dr["Title"].ToString();
			}
			dr.Close();

			LBVoteChart.Title = "[饼状图]：" + SysFunction.CutText(strTitle, 30 ,false) + "                 ★星河投票调查系统C#版1.0Beta★";

		}//End Mehtod:道奇饼状图
		#endregion

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(!IsPostBack)
			{
				ShowDundasChart();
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
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
