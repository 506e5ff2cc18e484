/*
 * Checks InitialDataGrid.DataGridSortCommand as a header click would drive it. Sorting the same
 * column twice toggles ASC to DESC and flips the arrow in its header. Sorting another column
 * starts at ASC and restores the previous header's plain text.
 */
using System.Web.UI.WebControls;
using Web.Base;
using Xunit;

namespace Tests
{
	/// <summary>
	/// DataGrid 排序：方向切换与标题箭头
	/// </summary>
	public class InitialDataGridTests
	{
		private static string Sort(DataGrid oDataGrid, string pField, string pSortExpression)
		{
			// The field goes in as the command argument, as a clicked sort header would send it,
			// and the previous sort expression is passed in to decide the direction.
			DataGridCommandEventArgs e = new DataGridCommandEventArgs(null, oDataGrid, new CommandEventArgs("Sort", pField));
			return new InitialDataGrid().DataGridSortCommand(oDataGrid, new DataGridSortCommandEventArgs(oDataGrid, e), pSortExpression);
		}

		[Fact]
		public void SortTogglesDirectionAndMovesArrow()
		{
			DataGrid oDataGrid = new DataGrid();
			foreach (string field in new string[] { "Title", "VoteID" })
			{
				BoundColumn column = new BoundColumn();
				column.HeaderText = field;
				column.SortExpression = field;
				oDataGrid.Columns.Add(column);
			}

			string SortExpression = Sort(oDataGrid, "Title", "");
			Assert.Equal("Title ASC", SortExpression);
			Assert.Equal("Title↑", oDataGrid.Columns[0].HeaderText);

			SortExpression = Sort(oDataGrid, "Title", SortExpression);
			Assert.Equal("Title DESC", SortExpression);
			Assert.Equal("Title↓", oDataGrid.Columns[0].HeaderText);

			SortExpression = Sort(oDataGrid, "VoteID", SortExpression);
			Assert.Equal("VoteID ASC", SortExpression);
			Assert.Equal("Title", oDataGrid.Columns[0].HeaderText);
			Assert.Equal("VoteID↑", oDataGrid.Columns[1].HeaderText);
		}
	}
}
