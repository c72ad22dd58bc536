/*
 * Builds a Lucene full-text index of video reports read from a SQL Server database. Each create
 * overload loads report rows joined with their chapters, fills CatalogName and AuthorName per row
 * from lookup tables, then hands the table to buildDoc, optimizes and closes the writer. For each
 * VideoID seen for the first time, buildDoc also adds documents built from info.html and
 * info_S.html pages in a VideoInfo folder beside the index directory, read through
 * GetResponseFromPage. It then adds one document per row, with a DistinctFlag marking the first
 * row of each video. The writer is opened in the constructor and closed in the finally block of
 * whichever create runs.
 */
#region
using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using Lucene.Net.Analysis;
using Lucene.Net.Documents;
using Lucene.Net.Index;
using Lucene.Net.Analysis.KTDictSeg;
using NBearLite;
using System.IO;
#endregion

namespace Common
{
    /// <summary>
    /// Owns one IndexWriter for its whole life; the writer is closed at the end of any create call,
    /// so one create per instance.
    /// </summary>
    public class CreateIndex
    {
        /// <summary>
        /// buildDoc derives the VideoInfo folder from this value, so changing it after construction
        /// moves where page files are read but not where the already opened writer writes.
        /// </summary>
        public string IndexDir
        {
            get { return indexDir; }
            set { indexDir = value; }
        }

        /// <summary>
        /// The one-argument constructor reads the field's initial value true; setting this
        /// afterwards does not change the already opened writer.
        /// </summary>
        public bool CreatePath
        {
            get { return createPath; }
            set { createPath = value; }
        }
        /// <summary>
        /// Static, so it is shared by all instances and replaced by each call to create() or
        /// create(string).
        /// </summary>
        private static System.Data.DataTable Authordt = null;
        private string indexDir = "";
        private bool createPath = true;
        /// <summary>
        /// Opened by the constructors and closed in the finally of each create overload.
        /// </summary>
        private IndexWriter writer = null;
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="dir"></param>
        public CreateIndex(string dir)
        {
            indexDir = dir;
            // With the create flag true, Lucene starts a new index in the directory and replaces
            // any existing one.
            writer = new IndexWriter(indexDir,new KTDictSegAnalyzer(), createPath);   
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="dir"></param>
        public CreateIndex(string dir,bool isEmpty)
        {
            indexDir = dir;
            // isEmpty true starts a new index, overwriting what is there; false opens the existing
            // index and appends to it.
            writer = new IndexWriter(indexDir, new KTDictSegAnalyzer(), isEmpty);
        }

        /// <summary>
        /// Indexes only the L_ tables. The argument is never read; it only selects this overload.
        /// </summary>
        public void create(int a)
        {
            try
            {
                Database db = new Database("adksvodOnle");
                //栏目名/目录
                DataTable catalognames=db.StoredProcedure("GetCatalogNames_L").ToDataSet().Tables[0];
                //作者名  
                DataTable authors = db.Select(NBear.lanrifen.L_ReportsList, NBear.lanrifen.L_ReportsList.VideoID,NBear.lanrifen.L_AuthorsList.AuthorID,NBear.lanrifen.L_AuthorsList.AuthorName)
                    .Join(NBear.lanrifen.L_R_A, NBear.lanrifen.L_R_A.VideoID == NBear.lanrifen.L_ReportsList.VideoID)
                    .Join(NBear.lanrifen.L_AuthorsList, NBear.lanrifen.L_AuthorsList.AuthorID == NBear.lanrifen.L_R_A.AuthorID).ToDataSet().Tables[0];
                // CLName and ColumnName are empty here, AuthorName and CatalogName are
                // placeholders filled below, and LocalVideo 1 tags rows from the L_ tables. The
                // left join on chapters yields one row per chapter, so a video with 3 chapters
                // gives 3 rows, and one with none gives a single row with null chapter fields.
                string sql = "select p.VideoID as VideoID,p.TagID as TagID,p.Title as Title,p.KeyWord as KeyWord,p.Discription as Discription,p.Duration as Duration,p.Capture as Capture,p.CreateTime as CreateTime,p.PublishTime as PublishTime,'' as CLName,'' as ColumnName," +
                    "chapter.ChapterTitle as ChapterTitle,chapter.ChapterContent as ChapterContent,chapter.StartTime as StartTime,(select '') as AuthorName,(select 0) as EndTime,(select '') as CatalogName,(select 1) as LocalVideo "
                              + "from L_ReportsList as p left join L_CatalogList as cata on p.TagID=cata.TagID left join L_ChapterList as chapter on p.VideoID=chapter.VideoID ";
                DataTable dt = db.ExecuteDataSet(CommandType.Text, sql).Tables[0];

                foreach (DataRow dr in dt.Rows)
                {
                    try
                    {

                        // If no catalog row matches, [0] throws, the empty catch swallows it and
                        // the author lookup for that row is skipped too, leaving AuthorName empty.
                        dr["CatalogName"] = catalognames.Select(" VideoID='" + dr["VideoID"].ToString() + "' ")[0]["CatalogName"].ToString();

                        DataRow[] drs = authors.Select(" VideoID='" + dr["VideoID"].ToString() + "' ");
                        // Only the first matching author is kept.
                        if (drs.Length > 0)
                        {
                            dr["AuthorName"] = drs[0]["AuthorName"].ToString();
                        }
                    }
                    catch { }
                }

                // Must run before Optimize and Close, which only act on documents already added.
                buildDoc(writer, dt);
                writer.Optimize();
            }
            finally
            {
                // Runs on success or failure, so the writer is closed even when a query throws.
                writer.Close();
            }
        }

        /// <summary>
        /// 创建索引
        /// </summary>
        public void create()
        {
            // Indexes the P_ tables and then appends the L_ rows, so both sources end up in one
            // index.
            try
            {
                Database db = new Database("adksvodOnle");
                //栏目名/目录
                DataTable catalognames = db.StoredProcedure("GetCatalogNames").ToDataSet().Tables[0];
                //作者名
                Authordt = db.Select(NBear.lanrifen.P_ReportsList, NBear.lanrifen.P_ReportsList.VideoID, NBear.lanrifen.P_AuthorsList.AuthorID, NBear.lanrifen.P_AuthorsList.AuthorName)
                    .Join(NBear.lanrifen.A_UserCatalog, NBear.lanrifen.A_UserCatalog.TagID == NBear.lanrifen.P_ReportsList.TagID)
                    .Join(NBear.lanrifen.P_R_A, NBear.lanrifen.P_R_A.VideoID == NBear.lanrifen.P_ReportsList.VideoID)
                    .Join(NBear.lanrifen.P_AuthorsList, NBear.lanrifen.P_AuthorsList.AuthorID == NBear.lanrifen.P_R_A.AuthorID).ToDataSet().Tables[0];
                // Same column list and order as the L_ query, with LocalVideo 0 marking rows from
                // the P_ tables.
                string sql = "select p.VideoID as VideoID,p.TagID as TagID,p.Title as Title,p.KeyWord as KeyWord,p.Discription as Discription,p.Duration as Duration," +
                    "p.Capture as Capture,p.CreateTime as CreateTime,p.PublishTime as PublishTime,c.CLName as CLName,a.ColumnName as ColumnName,chapter.ChapterTitle as ChapterTitle,chapter.ChapterContent as ChapterContent,chapter.StartTime as StartTime," +
                    "(select '') as AuthorName,(select 0) as EndTime,(select '') as CatalogName,(select 0) as LocalVideo from P_ReportsList as p left join P_ChineseLibrary as c on p.ChLibrary=c.CLTagID left join A_ColumnList as a " +
                    "on p.[Column]=a.ColumnTagID left join P_CatalogList as cata on p.TagID=cata.TagID left join P_ChapterList as chapter on p.VideoID=chapter.VideoID ";
                DataTable dt = db.ExecuteDataSet(CommandType.Text, sql).Tables[0];
           
                foreach (DataRow dr in dt.Rows)
                {
                    try
                    {
                   
                        dr["CatalogName"] = catalognames.Select(" VideoID='" + dr["VideoID"].ToString() + "' ")[0]["CatalogName"].ToString();
                   
                        DataRow[] drs = Authordt.Select(" VideoID='" + dr["VideoID"].ToString() + "' ");
                        if (drs.Length > 0)
                        {
                            dr["AuthorName"] = drs[0]["AuthorName"].ToString();
                        }
                    }
                    catch { }
                }

                // Tries to create GetCatalogNames_L before it is called; SQL Server rejects create
                // proc for a name that already exists, and that error is ignored.
                try
                {
                    CreateProc();
                }
                catch { }
                // Depends on the procedure that CreateProc may have just created.
                DataTable catalognames_l = db.StoredProcedure("GetCatalogNames_L").ToDataSet().Tables[0];
                //作者名 L_
                DataTable authors_l = db.Select(NBear.lanrifen.L_ReportsList, NBear.lanrifen.L_ReportsList.VideoID, NBear.lanrifen.L_AuthorsList.AuthorID, NBear.lanrifen.L_AuthorsList.AuthorName)
                    .Join(NBear.lanrifen.L_R_A, NBear.lanrifen.L_R_A.VideoID == NBear.lanrifen.L_ReportsList.VideoID)
                    .Join(NBear.lanrifen.L_AuthorsList, NBear.lanrifen.L_AuthorsList.AuthorID == NBear.lanrifen.L_R_A.AuthorID).ToDataSet().Tables[0];
                string sql_l = "select p.VideoID as VideoID,p.TagID as TagID,p.Title as Title,p.KeyWord as KeyWord,p.Discription as Discription,p.Duration as Duration,p.Capture as Capture,p.CreateTime as CreateTime,p.PublishTime as PublishTime,'' as CLName,'' as ColumnName," +
                    "chapter.ChapterTitle as ChapterTitle,chapter.ChapterContent as ChapterContent,chapter.StartTime as StartTime,(select '') as AuthorName,(select 0) as EndTime,(select '') as CatalogName,(select 1) as LocalVideo "
                              + "from L_ReportsList as p left join L_CatalogList as cata on p.TagID=cata.TagID left join L_ChapterList as chapter on p.VideoID=chapter.VideoID ";
                DataTable dt_l = db.ExecuteDataSet(CommandType.Text, sql_l).Tables[0];

                foreach (DataRow dr in dt_l.Rows)
                {
                    try
                    {

                        dr["CatalogName"] = catalognames_l.Select(" VideoID='" + dr["VideoID"].ToString() + "' ")[0]["CatalogName"].ToString();

                        DataRow[] drs = authors_l.Select(" VideoID='" + dr["VideoID"].ToString() + "' ");
                        if (drs.Length > 0)
                        {
                            dr["AuthorName"] = drs[0]["AuthorName"].ToString();
                        }
                    }
                    catch { }
                }
                // ItemArray copies values by position, which works because both queries alias the
                // same columns in the same order.
                foreach (DataRow dr in dt_l.Rows)
                {
                    dt.Rows.Add(dr.ItemArray);
                }

                buildDoc(writer, dt);
                writer.Optimize();
            }
            finally
            {
                writer.Close();
            }

            // Forces a collection once the writer is closed and the large tables are out of use.
            GC.Collect();

        }

        /// <summary>
        /// Restricts both authors and reports to publish years listed in A_UserCatalog for the
        /// given user. Convert.ToInt32 throws on non-numeric input inside the try, so the writer is
        /// still closed and the exception propagates.
        /// </summary>
        public void create(string SuperUserID)
        {
            try
            {
                Database db = new Database("adksvodOnle");
                //栏目名/目录
                DataTable catalognames = db.StoredProcedure("GetCatalogNames").ToDataSet().Tables[0];
                //作者名
                Authordt = db.CustomSql(@"SELECT [P_ReportsList].[VideoID],[P_AuthorsList].[AuthorID],[P_AuthorsList].[AuthorName]  FROM [P_ReportsList]  INNER JOIN [P_R_A] ON [P_R_A].[VideoID] = [P_ReportsList].[VideoID] INNER JOIN [P_AuthorsList] ON [P_AuthorsList].[AuthorID] = [P_R_A].[AuthorID] WHERE  Year(PublishTime) in (SELECT AuthorityYear  FROM  dbo.A_UserCatalog WHERE (SuperUserID =  " + Convert.ToInt32(SuperUserID) + " ))").ToDataSet().Tables[0];
                string sql = "select p.VideoID as VideoID,p.TagID as TagID,p.Title as Title,p.KeyWord as KeyWord,p.Discription as Discription,p.Duration as Duration," +
                   "p.Capture as Capture,p.CreateTime as CreateTime,p.PublishTime as PublishTime,c.CLName as CLName,a.ColumnName as ColumnName,chapter.ChapterTitle as ChapterTitle,chapter.ChapterContent as ChapterContent,chapter.StartTime as StartTime," +
                   "(select '') as AuthorName,(select 0) as EndTime,(select '') as CatalogName,(select 0) as LocalVideo from P_ReportsList as p left join P_ChineseLibrary as c on p.ChLibrary=c.CLTagID left join A_ColumnList as a " +
                   "on p.[Column]=a.ColumnTagID left join P_CatalogList as cata on p.TagID=cata.TagID left join P_ChapterList as chapter on p.VideoID=chapter.VideoID  where Year(PublishTime) in (SELECT AuthorityYear  FROM  dbo.A_UserCatalog WHERE (SuperUserID =  "+Convert.ToInt32(SuperUserID)+" ))";
                DataTable dt = db.ExecuteDataSet(CommandType.Text, sql).Tables[0];
                // Reused for every row and cleared at the start of each iteration.
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                foreach (DataRow dr in dt.Rows)
                {
                    try
                    {
                    
                        sb.Remove(0,sb.Length);
                        dr["CatalogName"] = catalognames.Select(" VideoID='" + dr["VideoID"].ToString() + "' ")[0]["CatalogName"].ToString();
                        //加入作者
                        DataRow[] drs = Authordt.Select(" VideoID='" + dr["VideoID"].ToString() + "' ");
                        if (drs.Length > 0)
                        {
                            // Keeps at most two authors. The first is appended, and the second is
                            // appended before the loop breaks. For authors A, B and C, sb becomes
                            // "A,B,"; after the trailing comma is cut off, AuthorName is "A,B". A
                            // single author gives "A".
                            foreach (DataRow item in drs)
                            {
                                if (sb.Length == 0)
                                {
                                    sb.Append(item["AuthorName"].ToString() + ",");
                                
                                }
                                else
                                {
                                    //添加一个作者就行了
                                    sb.Append(item["AuthorName"].ToString() + ",");
                                    break;
                               
                                }
                            }
                            // Drops the trailing comma; drs.Length > 0 guarantees sb holds at
                            // least one name plus a comma.
                            dr["AuthorName"] = sb.ToString().Substring(0, sb.ToString().Length - 1);
                        }
                    }
                    catch { }
                }

                buildDoc(writer, dt);
                writer.Optimize();
            }
            finally
            {
                writer.Close();
            }
        }

        /// <summary>
        /// Each row becomes one document. The first row of each VideoID is additionally preceded by
        /// the page documents for that video, which carry the report columns plus page text and
        /// DistinctFlag 0.
        /// </summary>
        protected void buildDoc(IndexWriter writer,DataTable dt)
        {

            //Store.YES 能存储,Store.NO不存储
            // Field.Index.TOKENISED 分词处理,能搜索,Field.Index.UN_TOKENIZED 不分词,能搜索,Field.Index.NO 不处理,不能搜索
            List<string> TXTColumn = new List<string> { "Title", "KeyWord", "Discription", "CLName", "ColumnName", "CatalogName", "ChapterTitle", "ChapterContent" };
            // Keys are VideoIDs already indexed, used both to load pages once per video and to set
            // DistinctFlag.
            Hashtable table = new Hashtable();

            // The copy is used only for its column list. Chapter columns and StartTime are removed
            // because page documents supply their own Text and StartTime. EndTime stays, so page
            // documents carry both the row's value and the page's.
            DataTable dtClone = dt.Copy();
            dtClone.Columns.Remove("ChapterTitle");
            dtClone.Columns.Remove("ChapterContent");
            dtClone.Columns.Remove("StartTime");

           
            foreach (DataRow dr in dt.Rows)
            {
                Document doc = new Document();
                // True only for the first row of a video, because the key is added at the end of
                // that row's processing.
                if (!table.Contains(dr["VideoID"].ToString()))
                {
                        // Keeps indexDir up to and including its last backslash. For example,
                        // "D:\data\index" with VideoID 42 gives "D:\data\VideoInfo\42\info.html".
                        // With no backslash, -1 + 1 gives an empty prefix and a relative path.
                        string infoPath = indexDir.Substring(0, indexDir.LastIndexOf("\\")+1) + "VideoInfo\\" + dr["VideoID"].ToString() + "\\info.html";
                        // An empty tag name asks for the page body text as one row, with StartTime
                        // and EndTime "0".
                        DataTable infotexts = GetResponseFromPage(infoPath, "");
                        if (infotexts != null && infotexts.Rows.Count > 0)
                        {
                            foreach (DataColumn dc in dtClone.Columns)
                            {
                                doc.Add(new Field(dc.ColumnName, dr[dc.ColumnName].ToString(), Field.Store.YES, Field.Index.TOKENIZED));
                            }
                            // Page documents are always flagged 0, so only the row document can
                            // carry flag 1.
                            doc.Add(new Field("DistinctFlag", "0", Field.Store.YES, Field.Index.UN_TOKENIZED));
                                doc.Add(new Field("Text", infotexts.Rows[0]["Text"].ToString(), Field.Store.YES, Field.Index.TOKENIZED));
                                doc.Add(new Field("StartTime", infotexts.Rows[0]["StartTime"].ToString(), Field.Store.YES, Field.Index.UN_TOKENIZED));
                                doc.Add(new Field("EndTime", infotexts.Rows[0]["EndTime"].ToString(), Field.Store.YES, Field.Index.UN_TOKENIZED));

                            writer.AddDocument(doc);
                        }

                        string infoPath_s = indexDir.Substring(0, indexDir.LastIndexOf("\\") + 1) + "VideoInfo\\" + dr["VideoID"].ToString() + "\\info_S.html";
                        DataTable infotexts_s = GetResponseFromPage(infoPath_s, "");
                        doc = new Document();
                        if (infotexts_s != null && infotexts_s.Rows.Count > 0)
                        {
                            // GetResponseFromPage returns at most one row, so this loop adds at
                            // most one document.
                            foreach (DataRow drText in infotexts_s.Rows)
                            {
                                foreach (DataColumn dc in dtClone.Columns)
                                {
                                    doc.Add(new Field(dc.ColumnName, dr[dc.ColumnName].ToString(), Field.Store.YES, Field.Index.TOKENIZED));
                                }
                                doc.Add(new Field("DistinctFlag", "0", Field.Store.YES, Field.Index.UN_TOKENIZED));

                                doc.Add(new Field("Text", drText["Text"].ToString(), Field.Store.YES, Field.Index.TOKENIZED));
                                doc.Add(new Field("StartTime", drText["StartTime"].ToString(), Field.Store.YES, Field.Index.UN_TOKENIZED));
                                doc.Add(new Field("EndTime", drText["EndTime"].ToString(), Field.Store.YES, Field.Index.UN_TOKENIZED));

                                writer.AddDocument(doc);
                            }
                        }
                        //清空doc
                        doc = new Document();
                   
                }

               

                //正文前面的放入列数组里面，剩下的列不分词放入
                foreach (DataColumn dc in dt.Columns)
                {
                    //是列数组，设置分词
                    if (TXTColumn.Contains(dc.ColumnName))
                    {
                        //加入章节标题和内容
                        if (dc.ColumnName != "ChapterTitle" && dc.ColumnName != "ChapterContent")
                        {
                            // ChapterContent is skipped here because the ChapterTitle branch
                            // already indexes it.
                            doc.Add(new Field(dc.ColumnName, dr[dc.ColumnName].ToString(), Field.Store.YES, Field.Index.TOKENIZED));
                        }
                        else if (dc.ColumnName == "ChapterTitle")
                        {

                            // Title and content are merged into one Text field. "Intro" and
                            // "Hello" give "Intro:Hello", and null chapter fields give ":".
                            doc.Add(new Field("Text", dr["ChapterTitle"].ToString()+":"+dr["ChapterContent"].ToString(), Field.Store.YES, Field.Index.TOKENIZED));
                        }

                    }
                    else
                    {
                        doc.Add(new Field(dc.ColumnName, dr[dc.ColumnName].ToString(), Field.Store.YES, Field.Index.UN_TOKENIZED));

                    }

                }
                // The first row document for a video gets flag 1, so a search can keep one hit per
                // video by filtering on it.
                if (!table.Contains(dr["VideoID"].ToString()))
                {
                    doc.Add(new Field("DistinctFlag", "1", Field.Store.YES, Field.Index.UN_TOKENIZED));
                    table.Add(dr["VideoID"].ToString(), dr["VideoID"].ToString());
                }
                else
                {
                    doc.Add(new Field("DistinctFlag", "0", Field.Store.YES, Field.Index.UN_TOKENIZED));
                }
                writer.AddDocument(doc);
            }
        }


        /// <summary>
        /// 创建获取目录名的存储过程
        /// </summary>
        private void CreateProc()
        {
            // Builds a procedure that returns every L_ReportsList VideoID with its full catalog
            // path. Level-1 catalogs seed @table. Then, for each level i up to the maximum, a
            // catalog whose TagID starts with a parent tagid of (i-1)*2 characters gets the
            // parent's path plus "->" plus its own name. For example, "01" News and "0103" Sports
            // give "News->Sports". Reports with no matching tag get a fixed fallback name.
            string Sql = "";
            Sql += "create proc [dbo].[GetCatalogNames_L] ";
            Sql += "as ";
            Sql += "begin ";
            Sql += "SET NOCOUNT ON ";
            Sql += "DECLARE @tagid varchar(50),@tag varchar(200) ";
            Sql += "DECLARE @MaxLevel int,@i int  ";
            Sql += "DECLARE @table TABLE ( ";
            Sql += "tagid\t \tvarchar(50), ";
            Sql += "tag\t \tvarchar(200)) ";
            Sql += "DECLARE @table1 TABLE ( ";
            Sql += "tagid\t \tvarchar(50),  ";
            Sql += "tag\t \tvarchar(200))  ";
            Sql += "INSERT INTO @table ";
            Sql += "SELECT TagID,CatalogName FROM \tL_CatalogList WHERE CatalogLevel = 1 ";
            Sql += "SELECT @MaxLevel = max(CatalogLevel) FROM L_CatalogList ";
            Sql += "SET @i = 2 ";
            Sql += "WHILE @i <= @MaxLevel ";
            Sql += "BEGIN ";
            Sql += "DELETE @table1 ";
            Sql += "INSERT INTO @table1 ";
            Sql += "SELECT\tisnull(r.TagID,a.tagid), ";
            Sql += "CASE WHEN r.CatalogName IS NULL THEN a.tag ";
            Sql += "ELSE a.tag + '->' + r.CatalogName ";
            Sql += "END ";
            Sql += "FROM (SELECT TagID,CatalogName FROM\tL_CatalogList WHERE CatalogLevel = @i) r ";
            Sql += "RIGHT JOIN @table a ON a.tagid = LEFT(r.TagID,(@i-1)*2) ";
            Sql += "INSERT INTO @table ";
            Sql += "SELECT tagid,tag ";
            Sql += "FROM @table1 AS t1 ";
            Sql += "WHERE (t1.tagid) NOT IN (SELECT tagid FROM @table) ";
            Sql += "SET @i = @i + 1 ";
            Sql += "END ";
            Sql += "SET NOCOUNT OFF  ";
            Sql += "SELECT\tisnull((SELECT tag FROM @table WHERE tagid = L_ReportsList.TagID),'无') AS 'CatalogName',VideoID ";
            Sql += "FROM \tL_ReportsList ";
            Sql += "END ";

            Database db = new Database("adksvodOnle");
            // Run on a new connection; the caller ignores the error when the procedure already
            // exists.
            db.CustomSql(Sql).ExecuteNonQuery();
        }


        /// <summary>
        /// 得到某个页面某个标签之间的文本
        /// </summary>
        /// <returns></returns>
        public System.Data.DataTable GetResponseFromPage(string pagePath, string tagName)
        {
            // Reads a local HTML file through the MSHTML COM document. Returns null when the file
            // is missing or any step throws, and otherwise a table with Text, StartTime and
            // EndTime columns holding at most one row.
            try
            {
                mshtml.HTMLDocumentClass document = new mshtml.HTMLDocumentClass();
                mshtml.IHTMLDocument2 blankDocument = document;
                // Clear the document:
                blankDocument.write(new object[]{"<html></html>"});
                blankDocument.close();

                if (!File.Exists(pagePath))
                {
                    return null;
                }

                mshtml.IHTMLDocument2 page = document.createDocumentFromUrl(pagePath, "null");
                // Polls readyState with no delay; the only exit is the page reaching "complete".
                while (page.readyState != "complete")
                {
                }
                mshtml.IHTMLElementCollection allElements = null;
                // Any non-empty tagName selects anchor elements, whatever name is passed.
                if (tagName == "")
                {
                    allElements = page.all;
                }
                else
                {
                    allElements = (mshtml.IHTMLElementCollection)page.all.tags("a");
                }

                DataTable info = new DataTable();
                info.Columns.Add("Text");
                info.Columns.Add("StartTime");
                info.Columns.Add("EndTime");
                // Both branches break after adding one row. An empty tag name takes the body's
                // text; otherwise the first anchor's text is used, with its id as StartTime.
                foreach (mshtml.IHTMLElement e in allElements)
                {
                    if (tagName == "")
                    {
                        if (e.tagName.ToLower() == "body")
                        {
                            DataRow dr = info.NewRow();
                            dr["Text"] = e.innerText;
                            dr["StartTime"] = "0";
                            dr["EndTime"] = "0";
                            info.Rows.Add(dr);
                            break;
                        }
                    }
                    else
                    {
                        DataRow dr = info.NewRow();
                        dr["Text"] = e.innerText;
                        dr["StartTime"] = e.id.ToString();
                        dr["EndTime"] = "0";
                        info.Rows.Add(dr);
                        break;
                    }
                }

                // Returns an empty table when no body element was found, which buildDoc treats
                // like a missing page.
                return info;
            }
            catch
            {
                return null;
            }

           
        }
    }
}
