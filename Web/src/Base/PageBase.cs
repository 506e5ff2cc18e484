/*
 * Base page holding paging, sorting, search and state values that must survive postbacks and links
 * between pages. Each property getter looks in three places in order. First it takes a value
 * assigned in this request, which it also copies into ViewState. Next it takes a non-default value
 * already in ViewState, and last the request parameter of the same name, with a default when none
 * apply or parsing throws. QueryString serializes the five values so another page can read them
 * back through that request fallback, and CurrentUser asks the vote rule object for the signed-in
 * user.
 */
using System;
using System.Web.UI;
using System.Web;
using System.Web.UI.WebControls;
using SystemFramework;

namespace Web.Base
{
	/// <summary>
	/// PageBase 的摘要说明。
	/// </summary>
	public class PageBase:System.Web.UI.Page
	{
		#region 变量

		/// <summary>
		/// These initial values mean "not set in this request": None, 0, -1 and null. A setter that
		/// stores the same value leaves the getter falling through to ViewState.
		/// </summary>
		private PageStateCode _PageState = PageStateCode.None;
		private int _PageSize = 0;
		private int _PageIndex = -1;
		private string _SearchCondition = null;
		private string _SortExpression = null;
		private string _QueryString = "";

		#endregion

		#region 属性
		public PageStateCode PageState
		{
			get
			{
				try
				{
					// The copy into ViewState happens only when the getter is read, so a value
					// assigned but never read before ViewState is saved is not carried to the next
					// postback.
					if(_PageState != PageStateCode.None)
					{
						ViewState["PageState"] = _PageState;
						return _PageState;
					}
					else
					{
						if(ViewState["PageState"] != null && (PageStateCode)ViewState["PageState"] != PageStateCode.None)
						{
							return (PageStateCode)ViewState["PageState"];
						}
						else
						{
							if(Request["PageState"] != null && Request["PageState"].Length >= 1)
							{
								// Enum.Parse throws on a name that is not in PageStateCode, and
								// the catch below turns that into the field value, None.
								return ((PageStateCode)Enum.Parse(typeof(PageStateCode),Request["PageState"]));
							}
							else
							{
								return _PageState;
							}
						}
					}

                }
				catch
				{
					return _PageState;
				}
			}
			set
			{
				_PageState = value;
			}
		}

		public int PageSize
		{
			get
			{
				try
				{
					if(_PageSize > 0)
					{
						ViewState["PageSize"] = _PageSize;
						return _PageSize;
					}
					else
					{
						// A stored 0 counts as absent; the cast expects ViewState to hold an int.
						if(ViewState["PageSize"] != null && (int)ViewState["PageSize"] != 0)
						{
							return (int)ViewState["PageSize"];
						}
						else
						{
							if(Request["PageSize"] != null && Request["PageSize"].Length >= 1)
							{
								return int.Parse(Request["PageSize"]); 
							}
							else
							{
								// 21 is the page size used when nothing else supplies one, and
								// also when the request value is not a number.
								return 21;
							}
						}
					}

				}
				catch
				{
					return 21;
				}
			}
			set
			{
				_PageSize = value;
			}
		}

		public int PageIndex
		{
			get
			{
				try
				{
					if(_PageIndex != -1)
					{
						ViewState["PageIndex"] = _PageIndex;
						return _PageIndex;
					}
					else
					{
						// A stored -1 counts as absent, matching the field's initial value.
						if(ViewState["PageIndex"] != null && (int)ViewState["PageIndex"] != -1)
						{
							return (int)ViewState["PageIndex"];
						}
						else
						{
							if(Request["PageIndex"] != null && Request["PageIndex"].Length >= 1)
							{
								// A missing or non-numeric request value gives page 0 through the
								// branches and catch below.
								return int.Parse(Request["PageIndex"]); 
							}
							else
							{
								return 0;
							}
						}
					}
				}
				catch
				{
					return 0;
				}
			}
			set
			{
				_PageIndex = value;
			}
		}

		public string SearchCondition
		{
			get
			{
				try
				{
					if(_SearchCondition != null)
					{
						ViewState["SearchCondition"] = _SearchCondition;
						return _SearchCondition;
					}
					else
					{
						// An empty stored string counts as absent, so "" set on one request lets
						// the request parameter win on the next postback.
						if(ViewState["SearchCondition"] != null && ViewState["SearchCondition"].ToString().Length >= 1)
						{
							return (string)ViewState["SearchCondition"];
						}
						else
						{
							if(Request["SearchCondition"] != null && Request["SearchCondition"].Length >= 1)
							{
								return Request["SearchCondition"]; 
							}
							else
							{
								return "";
							}
						}
					}

				}
				catch
				{
					return "";
				}
			}
			set
			{
				_SearchCondition = value;
			}
		}

		public string SortExpression
		{
			get
			{
				try
				{
					if(_SortExpression != null)
					{
						ViewState["SortExpression"] = _SortExpression;
						// Returning the field keeps the value assigned this request ahead of
						// ViewState and the request parameter.
						return _SortExpression;
					}
					else
					{
						if(ViewState["SortExpression"] != null && ViewState["SortExpression"].ToString().Length >= 1)
						{
							return (string)ViewState["SortExpression"];
						}
						else
						{
							if(Request["SortExpression"] != null && Request["SortExpression"].Length >= 1)
							{
								return Request["SortExpression"]; 
							}
							else
							{
								return "";
							}
						}
					}

				}
				catch
				{
					return "";
				}
			}
			set
			{
				_SortExpression = value;
			}
		}

		public string QueryString
		{
			get
			{
				// Each getter is called here, so reading QueryString also copies any values set in
				// this request into ViewState. Example: PageSize 21, PageIndex 2 and nothing else
				// set give
				// "PageState=None&PageSize=21&PageIndex=2&SearchCondition=&SortExpression=".
				_QueryString = "PageState=" + Server.UrlEncode(PageState.ToString());
				_QueryString += "&PageSize=" + Server.UrlEncode(PageSize.ToString());
				_QueryString += "&PageIndex=" + Server.UrlEncode(PageIndex.ToString());
				_QueryString += "&SearchCondition=" + Server.UrlEncode(SearchCondition);
				_QueryString += "&SortExpression=" + Server.UrlEncode(SortExpression);

				return _QueryString;
			}
		}

		/// <summary>
		/// 得到当前用户对象
		/// </summary>
		public UserInfo CurrentUser
		{
			get
			{  
				// A new rule object is created on every read, so each use of CurrentUser repeats
				// the lookup.
				BusinessRule.VoteRule oVoteRule = new BusinessRule.VoteRule();
				return oVoteRule.CurrentUser;
			}
		}
		#endregion

	}
}
