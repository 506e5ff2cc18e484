/*
 * Applies one shared look to DataGrid controls and handles toggling of the column sort.
 * DataGridSortCommand flips the stored expression between "field ASC" and "field DESC". It then
 * calls DataGridHeaderTextChange, which strips old arrows from every header and marks the sorted
 * column with ↓ or ↑. The caller must keep the returned expression and pass it back in on the next
 * sort event.
 */
using System;
using System.Web.UI.WebControls;

namespace Web.Base
{
	/// <summary>
	/// DataGrid 的统一样式及排序辅助。
	/// </summary>
	public class InitialDataGrid
	{
		public InitialDataGrid()
		{
		}

		/// <summary>
		/// 设置DataGrid的统一样式
		/// </summary>
		public void InitialStyle(DataGrid oDataGrid)
		{
			oDataGrid.CellPadding = 2;
			oDataGrid.CellSpacing = 1;
			oDataGrid.CssClass = "Table_03";
			oDataGrid.HeaderStyle.CssClass = "Td_02";
			oDataGrid.ItemStyle.CssClass = "Td_15";
			oDataGrid.AlternatingItemStyle.CssClass = "Td_07";
			oDataGrid.PagerStyle.CssClass = "Td_06";
			oDataGrid.GridLines = GridLines.None;
			oDataGrid.PagerStyle.Font.Bold = true;
		}

		/// <summary>
		/// 切换排序方向，并返回新的排序表达式
		/// </summary>
		public string DataGridSortCommand(object source, DataGridSortCommandEventArgs e, string SortExpression)
		{
			// Only an exact match with "field ASC" flips to descending; a new field, an empty
			// string or "field DESC" all give ascending. Example: stored "Name ASC" plus a click
			// on Name gives "Name DESC", while a click on Title gives "Title ASC".
			if (SortExpression == e.SortExpression + " ASC")
			{
				SortExpression = e.SortExpression + " DESC";
			}
			else
			{
				SortExpression = e.SortExpression + " ASC";
			}

			DataGridHeaderTextChange((DataGrid)source, SortExpression);
			return SortExpression;
		}

		/// <summary>
		/// 在排序列的标题后加上排序方向的箭头
		/// </summary>
		public void DataGridHeaderTextChange(DataGrid oDataGrid, string SortExpression)
		{
			// Recovers the bare field by removing spaces and the direction words, so "Name DESC"
			// becomes "Name".
			string SortField = SortExpression.Replace(" ", "").Replace("DESC", "").Replace("ASC", "");

			foreach (DataGridColumn column in oDataGrid.Columns)
			{
				column.HeaderText = column.HeaderText.Replace("↓", "");
				column.HeaderText = column.HeaderText.Replace("↑", "");

				// Columns with an empty SortExpression never get an arrow.
				if (SortField == column.SortExpression && column.SortExpression != "")
				{
					if (SortExpression.IndexOf("DESC") != -1)
						column.HeaderText = column.HeaderText + "↓";
					else
						column.HeaderText = column.HeaderText + "↑";
				}
			}
		}
	}
}
