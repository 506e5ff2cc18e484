/*
 * Drives the voting website end to end over HTTP. Each test signs in with a Browser rooted at the
 * collection fixture's BaseUrl, fetches management and public pages, and posts their forms as
 * alternating field name and value arguments. Helpers cover the shared steps: signing in, creating
 * a vote and its items and reading back its ID, casting votes by finding option inputs through
 * their label text, and replaying an admin page's delete button from a browser that never signed
 * in. Assertions check the alert text, the final URL and the HTML of the last response.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
	/// <summary>
	/// 经 HTTP 逐个完成网站的各项工作
	/// </summary>
	[Collection("Site")]
	public class SiteTests
	{
		/// <summary>
		/// Only BaseUrl is read from the fixture; every Browser created here starts from it.
		/// </summary>
		SiteFixture _Site;

		public SiteTests(SiteFixture pSite)
		{
			_Site = pSite;
		}

		#region 辅助
		/// <summary>
		/// Posting ImageButton1.x and ImageButton1.y is how an ASP.NET image-button click arrives
		/// in a postback, so the login handler runs. The browser is returned whether or not the
		/// login succeeded, so callers check Alerts or Url.
		/// </summary>
		private Browser SignIn(string pUserName = "admin", string pPassword = "admin")
		{
			Browser browser = new Browser(_Site.BaseUrl);
			// Fetching the login page first gives Post a page to post back to.
			browser.Get("/Manage/Login/Login.aspx");
			browser.Post("UserNameTextBox", pUserName, "PasswordTextBox", pPassword, "ImageButton1.x", "1", "ImageButton1.y", "1");
			return browser;
		}

		/// <summary>
		/// Creates a vote with an end time far ahead and finds its ID by matching the title cell in
		/// the vote list. For example, a row &lt;td&gt;12&lt;/td&gt;&lt;td&gt;午饭&lt;/td&gt; yields
		/// "12". It then opens that vote's item page, adds each item and asserts each success
		/// alert.
		/// </summary>
		private string CreateVote(Browser pBrowser, string pTitle, string pStyle, bool pLimit, params string[] pItems)
		{
			pBrowser.Get("/Manage/Vote/NewVote.aspx");
			// A ticked checkbox posts "on"; null is passed for the unticked case.
			pBrowser.Post("TitleTextBox", pTitle, "Style", pStyle, "IsLimitCheckBox", pLimit ? "on" : null, "txtEndDateTime", "01/01/2100 08:00:00", "btnSave", "保存");
			Assert.Equal("新增投票成功!", pBrowser.Alerts);
			pBrowser.Get("/Manage/Vote/VoteList.aspx");
			// Regex.Match takes the first matching row, so titles must be unique on the list page
			// for the ID to be right.
			string VoteID = Regex.Match(pBrowser.Html, "<td>(\\d+)</td><td>" + pTitle + "</td>").Groups[1].Value;
			pBrowser.Get("/Manage/Vote/VoteItems.aspx?VoteID=" + VoteID);
			// Each post goes back to the item page that was last returned, so all items land on
			// the same vote.
			foreach (string item in pItems)
			{
				pBrowser.Post("ItemTextBox", item, "btnSave", "新增");
				Assert.Equal("新增投票项成功!", pBrowser.Alerts);
			}
			return VoteID;
		}

		/// <summary>
		/// Opens pPage and, for each item, posts the name and numeric value of its input together
		/// with the vote button. It then requires the alert to equal pAlerts. With no items, only
		/// btnVote is posted.
		/// </summary>
		private void Vote(Browser pBrowser, string pPage, string pAlerts, params string[] pItems)
		{
			pBrowser.Get(pPage);
			List<string> fields = new List<string> { "btnVote", "投票" };
			foreach (string item in pItems)
			{
				// Matches markup shaped like name="X" value="3" ...><label ...>item<. If no input
				// matches, Groups[1] and Groups[2] are empty strings and are posted as such.
				Match m = Regex.Match(pBrowser.Html, "name=\"([^\"]+)\" value=\"(\\d+)\"[^>]*><label[^>]*>" + item + "<");
				fields.Add(m.Groups[1].Value);
				fields.Add(m.Groups[2].Value);
			}
			pBrowser.Post(fields.ToArray());
			Assert.Equal(pAlerts, pBrowser.Alerts);
		}

		/// <summary>
		/// 访客回发管理员页面中的删除按钮
		/// </summary>
		private void DeleteAsVisitor(Browser pAdmin, string pPage, string pText, string pPattern)
		{
			// The admin loads the page so its HTML carries real delete buttons. A fresh, unsigned
			// browser then takes over that URL and HTML and posts the button NameAfter finds, so
			// the postback arrives without an admin session.
			pAdmin.Get(pPage);
			Browser visitor = new Browser(_Site.BaseUrl);
			visitor.Url = pAdmin.Url;
			visitor.Html = pAdmin.Html;
			visitor.Post(pAdmin.NameAfter(pText, pPattern), "删除");
		}
		#endregion
		[Fact]
		public void SignInLandsOnManagementHome()
		{
			// A wrong password leaves the error alert. The correct one ends on the vote management
			// folder with no alert.
			Browser browser = SignIn("admin", "wrong");
			Assert.Equal("对不起,您输入的用户名或密码有误!", browser.Alerts);
			browser = SignIn();
			Assert.Equal("/Manage/Vote/", browser.Url);
			Assert.Equal("", browser.Alerts);
			Assert.Contains("VoteList.aspx", browser.Html);
		}

		[Fact]
		public void ManagementPagesSendVisitorToLogin()
		{
			Browser admin = SignIn();
			string VoteID = CreateVote(admin, "访客", "Radio", false, "甲");
			Browser browser = new Browser(_Site.BaseUrl);
			// Each management page, opened without signing in, must alert the lack of permission,
			// redirect to the login page, and show neither the vote's title, nor its item, nor the
			// (Admin) marker.
			foreach (string page in new string[] { "Default", "index", "AddUser", "UserList", "NewVote", "VoteList", "VoteItems" })
			{
				browser.Get("/Manage/Vote/" + page + ".aspx?VoteID=" + VoteID);
				Assert.StartsWith("您没有权限", browser.Alerts);
				Assert.Contains("window.location.href='../Login/Login.aspx'", browser.Html);
				Assert.DoesNotMatch("访客|甲|\\(Admin\\)", browser.Html);
			}

			// 访客回发的新增与删除都不执行
			browser.Get("/Manage/Vote/AddUser.aspx");
			browser.Post("UserNameTextBox", "闯入", "PasswordTextBox", "pw", "PowerDropDownList", "Admin", "btnSave", "保存");
			browser.Get("/Manage/Vote/NewVote.aspx");
			browser.Post("TitleTextBox", "闯入", "Style", "Radio", "btnSave", "保存");
			browser.Get("/Manage/Vote/VoteItems.aspx?VoteID=" + VoteID);
			browser.Post("ItemTextBox", "闯入", "btnSave", "新增");
			// The admin then confirms that none of these visitor posts took effect.
			DeleteAsVisitor(admin, "/Manage/Vote/UserList.aspx", "admin", "UserDataList\\$\\w+\\$btnAction");
			DeleteAsVisitor(admin, "/Manage/Vote/VoteList.aspx", "<td>" + VoteID + "</td>", "VoteDataGrid\\$\\w+\\$btnAction");
			DeleteAsVisitor(admin, "/Manage/Vote/VoteItems.aspx?VoteID=" + VoteID, "甲", "VoteItemsDataList\\$\\w+\\$btnAction");
			foreach (string page in new string[] { "UserList", "VoteList", "VoteItems" })
			{
				admin.Get("/Manage/Vote/" + page + ".aspx?VoteID=" + VoteID);
				Assert.DoesNotContain("闯入", admin.Html);
				// The admin user, the vote and its item all survive the visitor's deletes.
				Assert.Contains(page == "UserList" ? "admin" : page == "VoteList" ? "访客" : "甲", admin.Html);
			}
		}

		[Fact]
		public void UsersAreAddedListedAndDeleted()
		{
			Browser browser = SignIn();
			browser.Get("/Manage/Vote/AddUser.aspx");
			browser.Post("UserNameTextBox", "tom", "PasswordTextBox", "it's", "PowerDropDownList", "User", "btnSave", "保存");
			Assert.Equal("新增用户成功!", browser.Alerts);
			// Signing in as the new user with an apostrophe in the password reaches the management
			// folder, so the password was stored and matched intact.
			Assert.Equal("/Manage/Vote/", SignIn("tom", "it's").Url);
			browser.Get("/Manage/Vote/UserList.aspx");
			browser.Post(browser.NameAfter("tom", "UserDataList\\$\\w+\\$btnAction"), "删除");
			Assert.Equal("删除成功!", browser.Alerts);
			Assert.DoesNotContain("tom", browser.Html);
			Assert.Contains("admin", browser.Html);
		}

		[Fact]
		public void VotesAreCreatedListedEditedAndDeleted()
		{
			Browser browser = SignIn();
			string VoteID = CreateVote(browser, "午饭", "Radio", true);
			CreateVote(browser, "晚饭", "CheckBox", false);
			browser.Get("/Manage/Vote/VoteList.aspx");
			// The update button in the row with this ID opens NewVote.aspx for that vote, with its
			// stored title, style and limit filled in.
			browser.Post(browser.NameAfter("<td>" + VoteID + "</td>", "VoteDataGrid\\$\\w+\\$btnUpdate"), "修改");
			Assert.Equal("/Manage/Vote/NewVote.aspx?VoteID=" + VoteID, browser.Url);
			Assert.Contains("value=\"午饭\"", browser.Html);
			Assert.Matches("value=\"Radio\" checked=\"checked\"", browser.Html);
			Assert.Contains("IsLimitCheckBox\" checked=\"checked\"", browser.Html);

			// IsLimitCheckBox is left out of this post, so the limit is saved unticked.
			browser.Post("TitleTextBox", "早饭", "Style", "CheckBox", "txtEndDateTime", "01/01/2030 08:00:00", "btnSave", "保存");
			Assert.Equal("修改投票成功!", browser.Alerts);
			browser.Get("/Manage/Vote/VoteList.aspx");
			// The edited row shows the new title, the CheckBox style and the new end year, while
			// the other vote keeps its own values.
			Assert.Matches("<td>" + VoteID + "</td><td>早饭</td><td>CheckBox</td><td>[^<]*2030", browser.Html);
			Assert.Matches("<td>晚饭</td><td>CheckBox</td><td>[^<]*2100", browser.Html);

			browser.Post(browser.NameAfter("<td>" + VoteID + "</td>", "VoteDataGrid\\$\\w+\\$btnAction"), "删除");
			Assert.Equal("成功删除投票!", browser.Alerts);
			Assert.DoesNotContain("早饭", browser.Html);

			// 每页20个投票，翻到下一页
			for (int i = 0; i < 20; i++)
				CreateVote(browser, "翻页" + i, "Radio", false);
			// After 20 more votes the older 晚饭 row is off the first page. Posting the first
			// __doPostBack target naming VoteDataGrid brings it back; &#39; is the HTML-encoded
			// quote around that target.
			browser.Get("/Manage/Vote/VoteList.aspx");
			Assert.DoesNotContain("<td>晚饭</td>", browser.Html);
			browser.Post("__EVENTTARGET", Regex.Match(browser.Html, "__doPostBack\\(&#39;(VoteDataGrid[^&]+)&#39;").Groups[1].Value);
			Assert.Contains("<td>晚饭</td>", browser.Html);
		}

		[Fact]
		public void VoteItemsAreAddedRefusedAndDeleted()
		{
			Browser browser = SignIn();
			CreateVote(browser, "饮料", "Radio", false, "茶", "咖啡");
			// This reuses the item page CreateVote left open; an empty item text is refused with
			// the error alert.
			browser.Post("ItemTextBox", "", "btnSave", "新增");
			Assert.Equal("新增投票项失败,详细请查阅系统事件!", browser.Alerts);
			browser.Post(browser.NameAfter("茶", "VoteItemsDataList\\$\\w+\\$btnAction"), "删除");
			Assert.Equal("删除成功!", browser.Alerts);
			Assert.DoesNotContain("茶", browser.Html);
			Assert.Contains("咖啡", browser.Html);
		}

		[Fact]
		public void VotesAreCastFromPreviewAndPublicPage()
		{
			Browser browser = SignIn();
			string VoteID = CreateVote(browser, "周末", "Radio", true, "爬山", "看电影");
			// The limited Radio vote is first cast from the admin preview. On the public page, a
			// post with no item gives an empty alert, one item succeeds, and a repeat from the
			// same client gets the IP refusal.
			Vote(browser, "/Manage/Vote/CallVote.aspx?VoteID=" + VoteID, "投票成功!", "爬山");
			Vote(browser, "/VoteSample.aspx?VoteID=" + VoteID, "");
			Vote(browser, "/VoteSample.aspx?VoteID=" + VoteID, "投票成功!", "看电影");
			Vote(browser, "/VoteSample.aspx?VoteID=" + VoteID, "您的IP已经投过票了!", "看电影");

			string CheckBoxID = CreateVote(browser, "早点", "CheckBox", false, "包子", "豆浆");
			Vote(browser, "/Manage/Vote/CallVote.aspx?VoteID=" + CheckBoxID, "投票成功!", "包子", "豆浆");
			Vote(browser, "/VoteSample.aspx?VoteID=" + CheckBoxID, "投票成功!", "豆浆");
			browser.Get("/Manage/Vote/VoteItems.aspx?VoteID=" + CheckBoxID);
			// The total of 3 comes from two items in the preview post and one on the public page.
			Assert.Contains("TotalCountLabel\">3<", browser.Html);

			browser.Get("/Manage/Vote/NewVote.aspx?VoteID=" + CheckBoxID);
			// Saving an end time that has already passed makes the public page render the vote
			// button disabled.
			browser.Post("TitleTextBox", "早点", "Style", "CheckBox", "txtEndDateTime", "01/01/2020 08:00:00", "btnSave", "保存");
			browser.Get("/VoteSample.aspx?VoteID=" + CheckBoxID);
			Assert.Contains("value=\"投票\" disabled=\"disabled\"", browser.Html);
		}

		[Fact]
		public void ChartsShowCountsAndShares()
		{
			Browser browser = SignIn();
			string VoteID = CreateVote(browser, "颜色", "Radio", false, "红", "蓝");
			Vote(browser, "/Manage/Vote/CallVote.aspx?VoteID=" + VoteID, "投票成功!", "蓝");
			foreach (string page in new string[] { "/Manage/Vote/ChartView.aspx", "/ChartSample.aspx" })
			{
				browser.Get(page + "?VoteID=" + VoteID + "&pointIndex=1");
				Assert.Contains("颜色", browser.Html);
				// Both chart pages list each item's count and share. pointIndex=1 stars the second
				// item, 蓝. With one vote for 蓝, 红 shows 0 and 0.0%, and 蓝 shows 1 and 100.0%. "
				// ?%" allows an optional space before the sign.
				Assert.Matches("红</a></td><td>0</td><td>0.0 ?%", browser.Html);
				Assert.Matches("pointIndex=1\">蓝</a> ★</td><td>1</td><td>100.0 ?%", browser.Html);
			}
			browser.Get("/VoteSample.aspx?VoteID=" + VoteID);
			// The public page's view button leads to the public chart for the same vote.
			browser.Post("btnView", "查看结果");
			Assert.Equal("/ChartSample.aspx?VoteID=" + VoteID, browser.Url);
		}
	}
}
