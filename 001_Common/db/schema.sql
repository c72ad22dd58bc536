-- The database that the index jobs read, for the SQL Server stand-in (MariaDB, sql_mode MSSQL).
CREATE DATABASE IF NOT EXISTS dbo CHARACTER SET utf8mb4;
USE dbo;

CREATE TABLE IF NOT EXISTS A_SuperUsers (SuperUserID INT PRIMARY KEY, UserType INT, IsWholeDb BOOLEAN);
CREATE TABLE IF NOT EXISTS A_UserCatalog (SuperUserID INT, TagID VARCHAR(50), AuthorityYear INT);
CREATE TABLE IF NOT EXISTS A_ColumnList (ColumnTagID VARCHAR(50), ColumnName VARCHAR(200));
CREATE TABLE IF NOT EXISTS P_ChineseLibrary (CLTagID VARCHAR(50), CLName VARCHAR(200));

CREATE TABLE IF NOT EXISTS P_CatalogList (TagID VARCHAR(50), CatalogName VARCHAR(200), CatalogLevel INT);
CREATE TABLE IF NOT EXISTS P_ReportsList (VideoID INT PRIMARY KEY, TagID VARCHAR(50), Title VARCHAR(200),
    KeyWord VARCHAR(200), Discription TEXT, Duration INT, Capture VARCHAR(200), CreateTime DATETIME,
    PublishTime DATETIME, ChLibrary VARCHAR(50), [Column] VARCHAR(50));
CREATE TABLE IF NOT EXISTS P_ChapterList (VideoID INT, ChapterTitle VARCHAR(200), ChapterContent TEXT, StartTime INT);
CREATE TABLE IF NOT EXISTS P_AuthorsList (AuthorID INT PRIMARY KEY, AuthorName VARCHAR(100));
CREATE TABLE IF NOT EXISTS P_R_A (VideoID INT, AuthorID INT);

CREATE TABLE IF NOT EXISTS L_CatalogList (TagID VARCHAR(50), CatalogName VARCHAR(200), CatalogLevel INT);
CREATE TABLE IF NOT EXISTS L_ReportsList (VideoID INT PRIMARY KEY, TagID VARCHAR(50), Title VARCHAR(200),
    KeyWord VARCHAR(200), Discription TEXT, Duration INT, Capture VARCHAR(200), CreateTime DATETIME,
    PublishTime DATETIME);
CREATE TABLE IF NOT EXISTS L_ChapterList (VideoID INT, ChapterTitle VARCHAR(200), ChapterContent TEXT, StartTime INT);
CREATE TABLE IF NOT EXISTS L_AuthorsList (AuthorID INT PRIMARY KEY, AuthorName VARCHAR(100));
CREATE TABLE IF NOT EXISTS L_R_A (VideoID INT, AuthorID INT);

-- CatalogName and VideoID of every video: a catalog of level i hangs under the one whose TagID is
-- its first (i-1)*2 characters, names are joined with '->', and a video whose TagID matches no
-- catalog gets '无'.
DELIMITER //
CREATE OR REPLACE PROCEDURE GetCatalogNames()
BEGIN
    WITH RECURSIVE paths (tagid, tag, lvl) AS (
        SELECT TagID, CAST(CatalogName AS CHAR(1000)), 1 FROM P_CatalogList WHERE CatalogLevel = 1
        UNION ALL
        SELECT r.TagID, CONCAT(a.tag, '->', r.CatalogName), r.CatalogLevel
        FROM P_CatalogList r JOIN paths a ON r.CatalogLevel = a.lvl + 1 AND a.tagid = LEFT(r.TagID, (r.CatalogLevel - 1) * 2)
    )
    SELECT IFNULL((SELECT tag FROM paths WHERE tagid = v.TagID LIMIT 1), '无') AS CatalogName, v.VideoID
    FROM P_ReportsList v;
END //
CREATE OR REPLACE PROCEDURE GetCatalogNames_L()
BEGIN
    WITH RECURSIVE paths (tagid, tag, lvl) AS (
        SELECT TagID, CAST(CatalogName AS CHAR(1000)), 1 FROM L_CatalogList WHERE CatalogLevel = 1
        UNION ALL
        SELECT r.TagID, CONCAT(a.tag, '->', r.CatalogName), r.CatalogLevel
        FROM L_CatalogList r JOIN paths a ON r.CatalogLevel = a.lvl + 1 AND a.tagid = LEFT(r.TagID, (r.CatalogLevel - 1) * 2)
    )
    SELECT IFNULL((SELECT tag FROM paths WHERE tagid = v.TagID LIMIT 1), '无') AS CatalogName, v.VideoID
    FROM L_ReportsList v;
END //
DELIMITER ;
