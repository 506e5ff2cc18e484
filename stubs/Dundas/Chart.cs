// 替身（stand-in）：Dundas 图表 Web 控件（商业控件，无法获得）。
// 不做图形渲染：只写页面调用的成员，把标题和每个数据点输出为 HTML 表格
// （名称、票数、百分比、替换 #INDEX 后的链接、替换 #VALX/#VALY/#PERCENT 后的提示，
// 自定义属性含 Exploded=true 的点加上标记）。
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Dundas.Charting.WebControl
{
	/// <summary>
	/// 图表类型
	/// </summary>
	public enum SeriesChartType
	{
		Pie
	}

	/// <summary>
	/// 数据点
	/// </summary>
	public class DataPoint
	{
		public string CustomAttributes = "";
		internal string XValue;
		internal double YValue;
	}

	/// <summary>
	/// 数据点集合
	/// </summary>
	public class DataPointCollection
	{
		private readonly List<DataPoint> _Points = new List<DataPoint>();

		/// <summary>
		/// 按顺序绑定 X（名称）与 Y（数值）
		/// </summary>
		public void DataBindXY(IEnumerable xValues, IEnumerable yValues)
		{
			_Points.Clear();
			IEnumerator y = yValues.GetEnumerator();
			foreach (object x in xValues)
			{
				y.MoveNext();
				DataPoint point = new DataPoint();
				point.XValue = Convert.ToString(x);
				point.YValue = Convert.ToDouble(y.Current);
				_Points.Add(point);
			}
		}

		public int Count
		{
			get {return _Points.Count;}
		}

		public DataPoint this[int index]
		{
			get {return _Points[index];}
		}
	}

	/// <summary>
	/// 数据系列
	/// </summary>
	public class Series
	{
		public string ToolTip = "";
		public string LegendToolTip = "";
		public string Href = "";
		public string LegendHref = "";
		public SeriesChartType Type;
		public int ShadowOffset;
		public Color BorderColor;
		public string CustomAttributes = "";
		public readonly DataPointCollection Points = new DataPointCollection();
	}

	/// <summary>
	/// 系列集合
	/// </summary>
	public class SeriesCollection : List<Series>
	{
		/// <summary>
		/// This stub ignores the name, unlike Dundas, where Add gives the new series that name.
		/// </summary>
		public Series Add(string name)
		{
			Series series = new Series();
			Add(series);
			return series;
		}
	}

	/// <summary>
	/// 图表控件：以 HTML 表格输出标题与各数据点
	/// </summary>
	public class Chart : System.Web.UI.WebControls.WebControl
	{
		private readonly SeriesCollection _Series = new SeriesCollection();
		public string Title = "";

		public SeriesCollection Series
		{
			get {return _Series;}
		}

		protected override void Render(HtmlTextWriter writer)
		{
			writer.Write("<table id=\"" + ClientID + "\"><caption>" + HttpUtility.HtmlEncode(Title) + "</caption>");
			foreach (Series series in _Series)
			{
				double total = 0;
				for (int i = 0; i < series.Points.Count; i++)
					total += series.Points[i].YValue;
				for (int i = 0; i < series.Points.Count; i++)
				{
					DataPoint point = series.Points[i];
					string percent = (total == 0 ? 0 : point.YValue / total).ToString("P1");
					string toolTip = series.ToolTip.Replace("#VALX", point.XValue).Replace("#VALY", point.YValue.ToString()).Replace("#PERCENT", percent);
					string mark = point.CustomAttributes.IndexOf("Exploded=true") != -1 ? " ★" : "";
					writer.Write("<tr title=\"" + HttpUtility.HtmlAttributeEncode(toolTip) + "\"><td><a href=\""
						+ HttpUtility.HtmlAttributeEncode(series.Href.Replace("#INDEX", i.ToString())) + "\">"
						+ HttpUtility.HtmlEncode(point.XValue) + "</a>" + mark + "</td><td>" + point.YValue + "</td><td>" + percent + "</td></tr>");
				}
			}
			writer.Write("</table>");
		}
	}
}
