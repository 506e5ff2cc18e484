-- 投票系统的 SQLite 数据库结构（代替 Access 数据库）：sqlite3 Vote.db < Vote.sql
-- 日期列为 DATETIME：OleDb 替身把 DateTime.ToString() 的字符串按日期写入，存为 ISO 8601 文本，按时间排序
CREATE TABLE Vote_UserTB (UserID INTEGER PRIMARY KEY AUTOINCREMENT, UserName TEXT, [Password] TEXT, Power TEXT, CreateDateTime DATETIME);
CREATE TABLE Vote_VoteTB (VoteID INTEGER PRIMARY KEY AUTOINCREMENT, Title TEXT, Style TEXT, UserID INTEGER, StartDateTime DATETIME, EndDateTime DATETIME, [State] TEXT, Template TEXT, [Limit] INTEGER, [Rows] INTEGER);
CREATE TABLE Vote_ItemsTB (VoteItemID INTEGER PRIMARY KEY AUTOINCREMENT, VoteID INTEGER, VoteItemContent TEXT, [Count] INTEGER, SortIndex INTEGER, [Color] TEXT, Remark TEXT);
CREATE TABLE Vote_VoteLogTB (VoteLogID INTEGER PRIMARY KEY AUTOINCREMENT, VoteID INTEGER, Account TEXT, IP TEXT, Remark TEXT);
-- 管理员账号：admin / admin（密码以 PBKDF2 加盐散列保存，见 SysFunction.HashPassword）
INSERT INTO Vote_UserTB (UserName, [Password], Power, CreateDateTime) VALUES ('admin', 'PBKDF2$Xx4tPEtaaXiHlqW0w9Lh8A==$HbXY6xmdfUSvsjQnpsQbmhHpF0mvpVnCbr+MC6zcp4M=', 'Admin', '2026-01-01 00:00:00');
