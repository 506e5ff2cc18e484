/*
 * Tests the VoteRule business layer and DataAccess.Vote against a SQLite file. xUnit builds a new
 * instance for each test, and the constructor deletes Vote.db, replays Vote.sql and calls
 * ApplicationConfiguration.OnApplicationStart, so each test starts from the script's schema and
 * seed rows. Helpers create a CheckBox vote with items and render item contents and counts as one
 * string for comparison. Tests cover inserts, updates, removals, top-N readers, ID-list parsing,
 * refusal of empty arguments and event-file logging on failure. The assembly attribute turns off
 * parallel test runs, so tests sharing the file never overlap.
 */
using System;
using System.Data;
using System.IO;
using BusinessRule;
using DataEntity;
using Mono.Data.Sqlite;
using SystemFramework;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	/// <summary>
	/// 业务规则经 DataAccess.Vote 与 OledbHelper 访问由 Vote.sql 新建的数据库
	/// </summary>
	public class VoteRuleTests
	{
		VoteRule oVoteRule = new VoteRule();
		/// <summary>
		/// The database file sits beside the test binaries, and both the constructor and ExecuteSql
		/// work on it.
		/// </summary>
		string _DataBasePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Vote.db");

		public VoteRuleTests()
		{
			// File.Delete does not throw when the file is missing, so a first run also works.
			File.Delete(_DataBasePath);
			ExecuteSql(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Vote.sql")));
			ApplicationConfiguration.OnApplicationStart();
		}

		#region 辅助
		/// <summary>
		/// Opens a connection per call and runs the whole text as one command. The using block
		/// closes the connection before the rules open their own.
		/// </summary>
		private void ExecuteSql(string pSql)
		{
			using (SqliteConnection connection = new SqliteConnection("Data Source=" + _DataBasePath))
			{
				connection.Open();
				SqliteCommand command = connection.CreateCommand();
				command.CommandText = pSql;
				command.ExecuteNonQuery();
			}
		}

		private int NewVote(string pTitle, params string[] pItems)
		{
			// Every helper vote uses the CheckBox style, starts now, ends a year later and is
			// Published.
			Assert.True(oVoteRule.InsertVoteRule(pTitle, "CheckBox", 1, DateTime.Now, DateTime.Now.AddYears(1), "Published", 1));
			// The ID is found by title with a top count of 1. The database is rebuilt for each
			// test, so titles only need to differ within one test.
			int VoteID = (int)oVoteRule.FillVoteDataSetRule(1, "Title='" + pTitle + "'").Vote_VoteTB[0].VoteID;
			foreach (string item in pItems)
				Assert.True(oVoteRule.InsertVoteItemRule(VoteID, item, 0));
			return VoteID;
		}

		/// <summary>
		/// Lists item content and count in VoteItemID order, joined by spaces, e.g. "面条1 米饭0 饺子2".
		/// </summary>
		private string Counts(int pVoteID)
		{
			string result = "";
			foreach (VoteDataSet.Vote_ItemsTBRow row in oVoteRule.FillItemDataSetRule(-1, "VoteID=" + pVoteID + " ORDER BY VoteItemID").Vote_ItemsTB)
				result += row.VoteItemContent + row.Count + " ";
			return result.Trim();
		}
		#endregion

		[Fact]
		public void UserIsAddedListedAndRemoved()
		{
			Assert.True(oVoteRule.InsertUserRule("tom", "pw", "User"));
			VoteDataSet.Vote_UserTBRow drUser = oVoteRule.FillUserDataSetRule(-1, "UserName='tom'").Vote_UserTB[0];
			// The stored password differs from the one given, and the creation date is set to
			// today.
			Assert.NotEqual("pw", drUser.Password);
			Assert.Equal(DateTime.Now.Date, drUser.CreateDateTime.Date);

			// Top N：按用户名倒序只取一行
			IDataReader dr = oVoteRule.GetUserDataReaderRule(1, "1=1 ORDER BY UserName DESC");
			// With admin and tom as the only users, descending name order puts tom first, and a
			// top count of 1 returns exactly one row.
			Assert.True(dr.Read());
			Assert.Equal("tom", dr["UserName"].ToString());
			Assert.False(dr.Read());
			dr.Close();

			Assert.True(oVoteRule.RemoveUserRule(drUser.UserID.ToString()));
			Assert.Empty(oVoteRule.FillUserDataSetRule(-1, "UserName='tom'").Vote_UserTB);
		}

		[Fact]
		public void UsersAreListedNewestFirstAcrossMonthsAndYears()
		{
			// Inserts go straight through DataAccess.Vote so that creation times can be chosen.
			// The three times cross a month and a year boundary and are inserted out of order.
			DataAccess.Vote oVote = new DataAccess.Vote();
			VoteDataSet oVoteDataSet = new VoteDataSet();
			foreach (DateTime date in new DateTime[] {new DateTime(2026, 12, 18, 13, 0, 0), new DateTime(2027, 1, 5, 9, 0, 0), new DateTime(2026, 3, 1)})
			{
				VoteDataSet.Vote_UserTBRow drUser = oVoteDataSet.Vote_UserTB.NewVote_UserTBRow();
				drUser.UserName = date.ToString("yyyy-MM-dd");
				drUser.Password = "pw";
				drUser.Power = "User";
				drUser.CreateDateTime = date;
				Assert.Equal(1, oVote.InsertUser(drUser));
			}
			string result = "";
			IDataReader dr = oVote.GetUserDataReader(20, "1=1 ORDER BY CreateDateTime DESC");
			while (dr.Read())
				result += dr["UserName"] + " ";
			dr.Close();
			// Rows come back newest first, with the seeded admin after all three.
			Assert.Equal("2027-01-05 2026-12-18 2026-03-01 admin", result.Trim());
			// The time of day survives the round trip, not only the date.
			Assert.Equal(new DateTime(2027, 1, 5, 9, 0, 0), oVote.FillUserDataSet(20, "1=1 ORDER BY CreateDateTime DESC").Vote_UserTB[0].CreateDateTime);
		}

		[Fact]
		public void VoteIsAddedUpdatedAndRemoved()
		{
			int VoteID = NewVote("午饭");
			// VoteList 取 Tables[0] 作为投票表
			DataTable table = oVoteRule.FillVoteDataSetRule(20, " 1=1 Order By VoteID DESC").Tables[0];
			Assert.Equal("午饭", table.Rows[0]["Title"]);

			DateTime EndDateTime = new DateTime(2020, 1, 1);
			// The limit drops to 0 and the end time moves into the past; the row read back shows
			// every field changed.
			Assert.True(oVoteRule.UpdateVoteRule(VoteID, "晚饭", "Radio", 1, DateTime.Now, EndDateTime, "Published", 0));
			VoteDataSet.Vote_VoteTBRow drVote = oVoteRule.FillVoteDataSetRule(1, "VoteID=" + VoteID).Vote_VoteTB[0];
			Assert.Equal("晚饭 Radio 0 Published " + EndDateTime, drVote.Title + " " + drVote.Style + " " + drVote.Limit + " " + drVote.State + " " + drVote.EndDateTime);

			Assert.True(oVoteRule.RemoveVoteRule(VoteID.ToString()));
			// A second removal of the same ID returns false, so the result tells whether a row was
			// removed.
			Assert.False(oVoteRule.RemoveVoteRule(VoteID.ToString()));
		}

		[Fact]
		public void VoteCountsEveryItemOfTheIDList()
		{
			int VoteID = NewVote("午饭", "面条", "米饭", "饺子");
			// In the fresh database the items get IDs 1 to 3 in insert order. Spaces in the list
			// are accepted, and each listed ID gains one per call: item 3 counts twice and item 2
			// never.
			Assert.True(oVoteRule.UpdateItemCountRule("1, 3"));
			Assert.True(oVoteRule.UpdateItemCountRule("3"));
			Assert.Equal("面条1 米饭0 饺子2", Counts(VoteID));
		}

		[Fact]
		public void IDListWithNonNumberChangesNothing()
		{
			int VoteID = NewVote("午饭", "面条", "米饭");
			// A list with any non-numeric entry is refused as a whole before any row changes, for
			// counting and for removal alike.
			Assert.False(oVoteRule.UpdateItemCountRule("1,x"));
			Assert.False(oVoteRule.RemoveItemRule("1,2 or 1=1"));
			Assert.Equal("面条0 米饭0", Counts(VoteID));

			Assert.True(oVoteRule.RemoveItemRule("1,2"));
			Assert.Equal("", Counts(VoteID));
		}

		[Fact]
		public void UpdateItemRuleChangesContentAndCount()
		{
			int VoteID = NewVote("午饭", "面条");
			// Counts from 0 up are accepted, while -1 and an unknown item ID both return false.
			Assert.True(oVoteRule.UpdateItemRule(1, "拉面", 5, "备注"));
			Assert.Equal("拉面5", Counts(VoteID));
			Assert.Equal("备注", oVoteRule.FillItemDataSetRule(1, "VoteItemID=1").Vote_ItemsTB[0].Remark);
			Assert.True(oVoteRule.UpdateItemRule(1, "拉面", 0, "备注"));
			Assert.Equal("拉面0", Counts(VoteID));
			Assert.False(oVoteRule.UpdateItemRule(1, "拉面", -1, "备注"));
			Assert.False(oVoteRule.UpdateItemRule(9, "拉面", 1, "备注"));
		}

		[Fact]
		public void VoteLogIsRecordedAndFoundByIP()
		{
			int VoteID = NewVote("午饭");
			// The log is found by vote and IP together; a different IP finds nothing.
			Assert.True(oVoteRule.InsertVoteLogRule(VoteID, "10.0.0.1", "tom", "备注"));
			IDataReader dr = oVoteRule.GetVoteLogDataReaderRule(1, "VoteID=" + VoteID + " and IP='10.0.0.1'");
			Assert.True(dr.Read());
			Assert.Equal("10.0.0.1 tom 备注", dr["IP"] + " " + dr["Account"] + " " + dr["Remark"]);
			dr.Close();
			dr = oVoteRule.GetVoteLogDataReaderRule(1, "VoteID=" + VoteID + " and IP='10.0.0.2'");
			Assert.False(dr.Read());
			dr.Close();
		}

		[Fact]
		public void RulesRefuseEmptyFieldsAndWriteEvent()
		{
			// Deleting the event file first leaves only this test's entries to read.
			File.Delete(ApplicationConfiguration.EventLogPath);
			// Each call lacks one required argument: empty or null text, or a zero ID.
			Assert.False(oVoteRule.InsertUserRule("", "pw", "User"));
			Assert.False(oVoteRule.InsertUserRule("tom", null, "User"));
			Assert.False(oVoteRule.RemoveUserRule(""));
			Assert.False(oVoteRule.InsertVoteRule("", "Radio", 1, DateTime.Now, DateTime.Now, "Published", 0));
			Assert.False(oVoteRule.InsertVoteRule("午饭", "", 1, DateTime.Now, DateTime.Now, "Published", 0));
			Assert.False(oVoteRule.UpdateVoteRule(1, "", "Radio", 1, DateTime.Now, DateTime.Now, "Published", 0));
			Assert.False(oVoteRule.RemoveVoteRule(null));
			Assert.False(oVoteRule.UpdateItemCountRule(""));
			Assert.False(oVoteRule.InsertVoteItemRule(1, "", 0));
			Assert.False(oVoteRule.InsertVoteItemRule(0, "面条", 0));
			Assert.False(oVoteRule.UpdateItemRule(0, "面条", 1, ""));
			Assert.False(oVoteRule.UpdateItemRule(1, "", 1, ""));
			Assert.False(oVoteRule.RemoveItemRule(""));
			Assert.False(oVoteRule.InsertVoteLogRule(0, "10.0.0.1", "", ""));
			Assert.False(oVoteRule.InsertVoteLogRule(1, "", "", ""));

			// Nothing was written: only the seeded admin user remains and the vote table is empty.
			Assert.Single(oVoteRule.FillUserDataSetRule(-1, "").Vote_UserTB);
			Assert.Empty(oVoteRule.FillVoteDataSetRule(-1, "").Vote_VoteTB);
			string log = File.ReadAllText(ApplicationConfiguration.EventLogPath);
			// The log holds the user-insert failure with the bracketed tags shown, plus the name
			// of the empty argument.
			Assert.Contains("[Middle] [GameButton] 新增用户出错", log);
			Assert.Contains("pUserName", log);
		}

		[Fact]
		public void DataAccessErrorReturnsNothingAndWritesEvent()
		{
			File.Delete(ApplicationConfiguration.EventLogPath);
			// With the item table gone, every item query fails in the data layer. Writes return
			// false and reads return null instead of throwing. The log keeps both the data-access
			// and the business-rule entries, along with SQLite's message.
			ExecuteSql("DROP TABLE Vote_ItemsTB");
			Assert.False(oVoteRule.InsertVoteItemRule(1, "面条", 0));
			Assert.False(oVoteRule.UpdateItemCountRule("1"));
			Assert.Null(oVoteRule.FillItemDataSetRule(20, "VoteID=1"));
			Assert.Null(oVoteRule.GetItemDataReaderRule(20, "VoteID=1"));
			string log = File.ReadAllText(ApplicationConfiguration.EventLogPath);
			Assert.Contains("[Error] [DataAccess] 新增投票项出错", log);
			Assert.Contains("[Error] [BusinessRules] 投票出错", log);
			Assert.Contains("no such table", log);
		}
	}
}
