/*
 * Test fixture that starts the site with the repository's start script, on a free loopback port,
 * in a temporary copy of Web/src whose database file has been removed. It then polls the login
 * page until the site answers. Browser drives pages like a client, keeping cookies and sending
 * back the hidden ASP.NET form fields, and SiteCollection shares one running site across every
 * test class in the Site collection.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

namespace Tests
{
	/// <summary>
	/// 用 README 的启动脚本在网站副本（新数据库）上启动网站，测试结束时以 SIGTERM 停止
	/// </summary>
	public class SiteFixture : IDisposable
	{
		Process _Site;
		string _WebRoot = Path.Combine(Path.GetTempPath(), "VoteSite" + Guid.NewGuid().ToString("N"));
		public string BaseUrl;

		public SiteFixture()
		{
			// The repository root is taken as four directories above the test binary directory.
			string root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../.."));
			CopyDirectory(Path.Combine(root, "Web/src"), _WebRoot);
			// Removes the copied database file so the run does not reuse its data.
			File.Delete(Path.Combine(_WebRoot, "App_Data/Vote.db"));
			// Binding to port 0 makes the system pick a free port, which is read and released
			// before the site is told to use it.
			TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			int port = ((IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();
			BaseUrl = "http://127.0.0.1:" + port;

			ProcessStartInfo info = new ProcessStartInfo("bash", Path.Combine(root, "start"));
			info.UseShellExecute = false;
			info.EnvironmentVariables["PORT"] = port.ToString();
			info.EnvironmentVariables["WEB_ROOT"] = _WebRoot;
			_Site = Process.Start(info);
			// Polls once a second. When i reaches 60 the exception filter stops matching, so the
			// next failure escapes and the fixture fails after roughly a minute.
			for (int i = 0; ; i++)
			{
				try
				{
					new Browser(BaseUrl).Get("/Manage/Login/Login.aspx");
					return;
				}
				catch (Exception) when (i < 60)
				{
					Thread.Sleep(1000);
				}
			}
		}

		private static void CopyDirectory(string pFrom, string pTo)
		{
			Directory.CreateDirectory(pTo);
			foreach (string file in Directory.GetFiles(pFrom))
				File.Copy(file, Path.Combine(pTo, Path.GetFileName(file)));
			foreach (string dir in Directory.GetDirectories(pFrom))
				CopyDirectory(dir, Path.Combine(pTo, Path.GetFileName(dir)));
		}

		public void Dispose()
		{
			// Sends SIGTERM through kill, waits up to 10 seconds for the site to exit, then
			// deletes the temporary copy.
			Process.Start("kill", "-TERM " + _Site.Id).WaitForExit();
			_Site.WaitForExit(10000);
			Directory.Delete(_WebRoot, true);
		}
	}

	[CollectionDefinition("Site")]
	public class SiteCollection : ICollectionFixture<SiteFixture>
	{
	}

	/// <summary>
	/// 像浏览器一样访问网站：保存 Cookie，回发表单的 __VIEWSTATE 与 __EVENTVALIDATION
	/// </summary>
	public class Browser
	{
		/// <summary>
		/// The shared cookie container keeps the session cookie, so a login persists across later
		/// requests.
		/// </summary>
		HttpClient _Client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() });
		string _BaseUrl;
		public string Url;
		public string Html;

		public Browser(string pBaseUrl)
		{
			_BaseUrl = pBaseUrl;
		}

		private string Read(HttpResponseMessage pResponse)
		{
			pResponse.EnsureSuccessStatusCode();
			// Url is the final address after any redirects, so Post targets the page actually
			// shown.
			Url = pResponse.RequestMessage.RequestUri.PathAndQuery;
			Html = pResponse.Content.ReadAsStringAsync().Result;
			return Html;
		}

		public string Get(string pPath)
		{
			return Read(_Client.GetAsync(_BaseUrl + pPath).Result);
		}

		/// <summary>
		/// 回发当前页面的表单
		/// </summary>
		public string Post(params string[] pNamesAndValues)
		{
			Dictionary<string, string> fields = new Dictionary<string, string>();
			// Collects hidden fields whose names start with two underscores, such as __VIEWSTATE.
			// The attributes must appear in the order type, name, id, value.
			foreach (Match m in Regex.Matches(Html, "<input type=\"hidden\" name=\"(__\\w+)\" id=\"\\w+\" value=\"([^\"]*)\""))
				fields[m.Groups[1].Value] = m.Groups[2].Value;
			// Arguments come in name/value pairs. A null value leaves that field out, so
			// Post("btn", "OK", "txt", null) sends btn=OK plus the hidden fields.
			for (int i = 0; i < pNamesAndValues.Length; i += 2)
				if (pNamesAndValues[i + 1] != null)
					fields[pNamesAndValues[i]] = pNamesAndValues[i + 1];
			return Read(_Client.PostAsync(_BaseUrl + Url, new FormUrlEncodedContent(fields)).Result);
		}

		/// <summary>
		/// 页面弹出的提示信息
		/// </summary>
		public string Alerts
		{
			// Joins the texts of all alert('...') calls with a bar, so alerts A and B give "A|B"
			// and a page without alerts gives an empty string.
			get {return string.Join("|", Regex.Matches(Html, "alert\\('([^']*)'\\)").Cast<Match>().Select(m => m.Groups[1].Value));}
		}

		/// <summary>
		/// 页面中 text 之后第一个名称匹配 pattern 的控件名
		/// </summary>
		public string NameAfter(string pText, string pPattern)
		{
			int start = Html.IndexOf(pText);
			Assert.True(start >= 0, pText + " 不在页面中");
			// Returns an empty string when no name after the text matches the pattern.
			return Regex.Match(Html.Substring(start), "name=\"(" + pPattern + ")\"").Groups[1].Value;
		}
	}
}
