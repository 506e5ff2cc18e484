namespace SystemFramework
{
	/// <summary>
	/// 系统事件级别
	/// </summary>
	public enum EventLevelCode
	{
		Error,
		Middle
	}

	/// <summary>
	/// 系统事件来源
	/// </summary>
	public enum EventSourceCode
	{
		DataAccess,
		BusinessRules,
		GameButton,
		Web
	}

	/// <summary>
	/// 页面状态
	/// </summary>
	public enum PageStateCode
	{
		None
	}

	/// <summary>
	/// 投票状态
	/// </summary>
	public enum StateCode
	{
		Published
	}
}
