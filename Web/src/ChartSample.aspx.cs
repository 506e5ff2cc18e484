/*
 * Draws a pie chart of one vote's results. It reads VoteID from the request, loads that vote's
 * items through VoteRule and binds item names against their counts. Each slice and legend entry
 * links back to this page with its own point index, and that index is read on the next request to
 * pull out the chosen slice. The chart title comes from the vote record. The chart is built only
 * when the page is not posted back.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Dundas.Charting.WebControl;
namespace Web
{
	public class ChartSample : Web.Base.PageBase
	{
		protected Dundas.Charting.WebControl.Chart LBVoteChart;
		
		private void ShowDundasChart()
		{
			int VoteID=SystemFramework.SysFunction.IntParse(Request["VoteID"]);
			Series series=LBVoteChart.Series.Add("VoteSeries");
			// #VALX, #VALY and #PERCENT are chart keywords that are replaced for each point with
			// its name, its count and its share of the total.
			series.ToolTip="#VALX: #VALY 人";
			series.LegendToolTip="#PERCENT";
			// #INDEX becomes the point's zero-based index, so clicking a slice reloads the page
			// with the same VoteID and a pointIndex that the block below reads.
			series.Href="ChartSample.aspx?VoteID="+VoteID+"&pointIndex=#INDEX";
			series.LegendHref="ChartSample.aspx?VoteID="+VoteID+"&pointIndex=#INDEX";
			
			SearchCondition="VoteID ="+VoteID;
			BusinessRule.VoteRule oVoteRule=new BusinessRule.VoteRule();
			
            //投票项数据源
			DataSet oDataSet=oVoteRule.FillItemDataSetRule(20,SearchCondition);
			int RowCount=oDataSet.Tables["Vote_ItemsTB"].Rows.Count;
			double[] Votearray=new double[RowCount];//饼型节点
			String[] Namearray=new String[RowCount];//饼型节点对应名称
			for(int i=0;i<RowCount;i++)//取数
			{
				// Both arrays are filled from the same row i, so each name stays paired with its
				// count when they are bound together.
				Votearray[i]=double.Parse(oDataSet.Tables["Vote_ItemsTB"].Rows[i]["Count"].ToString());
				Namearray[i]=oDataSet.Tables["Vote_ItemsTB"].Rows[i]["VoteItemContent"].ToString();
			}
			series.Points.DataBindXY(Namearray,Votearray);//绑定数据到饼型序列节点

			if(this.Page.Request["pointIndex"]!=null)
			{
				int MyPointIndex=int.Parse(this.Page.Request["pointIndex"]);
				// The range check means an index outside 0 to Count-1 explodes nothing.
				if(MyPointIndex>=0 && MyPointIndex<series.Points.Count)
				{
					DataPoint point=series.Points[MyPointIndex];
					point.CustomAttributes+="Exploded=true";
				}
			}
            series.Type = SeriesChartType.Pie;//样式-饼型



            series.ShadowOffset = 4;
			series.BorderColor = Color.DarkGray;
            series.CustomAttributes = "LabelStyle=Outside";//饼型序列上的标签样式
			
			string Title="";
			IDataReader reader=oVoteRule.GetVoteDataReaderRule(1,SearchCondition);
			while (reader.Read()) Title=reader["Title"].ToString();
			reader.Close();

			LBVoteChart.Title="[饼状图]："+SystemFramework.SysFunction.CutText(Title,30,false)+"                 ★蓝滨投票调查系统C#版1.0Beta★";
		}
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Slice links are plain GET requests, so they pass this check and rebuild the chart
			// with the chosen slice pulled out.
			if(!IsPostBack)
			{
				ShowDundasChart();
			}
		}

		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
	}
}
