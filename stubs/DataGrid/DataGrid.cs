// 替身（stand-in）：Mono 6.8 的 DataGrid 回发修正。Mono 的 DataGrid.SaveViewState 在第9项另存 ControlStyle，
// LoadViewState 却把第9项当作列的状态读取，设置过样式的 DataGrid 一回发就抛出 InvalidCastException。
// ControlStyle 与控件共用 ViewState，已随第0项保存，这里只清空第9项。编译进 Web 程序集，VoteList.aspx 以 stub:DataGrid 使用。
namespace Stubs
{
	public class DataGrid : System.Web.UI.WebControls.DataGrid
	{
		protected override object SaveViewState()
		{
			object[] state = (object[])base.SaveViewState();
			state[9] = null;
			return state;
		}
	}
}
