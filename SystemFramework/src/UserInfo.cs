/*
 * Value type holding the signed-in user's ID, name and permission string.
 */
namespace SystemFramework
{
	/// <summary>
	/// 当前用户信息
	/// </summary>
	public struct UserInfo
	{
		public int UserID;
		public string UserName;
		public string Power;
	}
}
