/*
 * xUnit tests that load fixed rows through Db, run the indexers, and check the written indexes by
 * reading them back with Lucene 4.8. Each test makes its own temp folder, but all tests share the
 * one database that Db clears on every load. Expected values come straight from the rows in
 * Db.LoadVideos, so changing those rows means changing these assertions.
 */
extern alias Lucene48;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using Common;
using Xunit;
using Document = Lucene48::Lucene.Net.Documents.Document;

namespace Tests
{
    public class IndexTests
    {
        /// <summary>
        /// Single throws when no document, or more than one, has this Text, so each lookup also
        /// checks that the text was indexed exactly once.
        /// </summary>
        private static Document ByText(List<Document> docs, string text)
        {
            return docs.Single(d => d.Get("Text") == text);
        }

        [Fact]
        public void CreateIndexBuildsEachSuperUsersIndexCopiesItAndLogs()
        {
            Db.LoadVideos("INSERT INTO A_SuperUsers VALUES (1,1,1),(4,1,1),(2,1,0),(3,0,0)");
            string dir = Db.NewFolder();
            string target = dir + "/target";
            Directory.CreateDirectory(target);
            File.WriteAllText(target + "/old.txt", "stale");
            // The stale read-only file must be gone after the run, so the copy has to clear
            // read-only files out of the target.
            File.SetAttributes(target + "/old.txt", FileAttributes.ReadOnly);

            new IndexDll.IndexDll().createIndex(dir + "/save/", target, dir + "/log.txt");

            Assert.Equal(new[] { "2", "WholeDbIndex" },
                Directory.GetDirectories(dir + "/save").Select(Path.GetFileName).OrderBy(n => n));
            Assert.Equal(new[] { "2", "WholeDbIndex" },
                Directory.GetDirectories(target).Select(Path.GetFileName).OrderBy(n => n));
            Assert.False(File.Exists(target + "/old.txt"));
            // 4 is the two chapters of video 10, the single document for chapterless video 11 and
            // the one chapter of video 20.
            Assert.Equal(4, Db.ReadIndex(target + "/WholeDbIndex").Count);
            Assert.All(Db.ReadIndex(target + "/2"), d => Assert.Equal("10", d.Get("VideoID")));
            Assert.Contains("执行成功", File.ReadAllText(dir + "/log.txt"));
        }

        [Fact]
        public void DateDiffCountsTheWholeDurationInSeconds()
        {
            MethodInfo dateDiff = typeof(IndexDll.IndexDll).GetMethod("DateDiff", BindingFlags.NonPublic | BindingFlags.Instance);
            DateTime start = new DateTime(2020, 1, 1, 8, 0, 0);

            // The span from 8:00:00 to 8:01:30 is 90 seconds; the unit "s" must count the whole
            // span, not only the seconds part, which would give 30.
            Assert.Equal(90, dateDiff.Invoke(new IndexDll.IndexDll(), new object[] { start, start.AddSeconds(90), "s" }));
        }

        [Fact]
        public void CreateIndexLogsTheFailureInsteadOfSuccess()
        {
            Db.LoadVideos("INSERT INTO A_SuperUsers VALUES (2,1,0)");
            string dir = Db.NewFolder();
            // A plain file where the target folder should go makes the copy fail; the log must
            // keep its earlier text and name CopyFolderTo, without the success text.
            File.WriteAllText(dir + "/target", "a file where the target folder should go");
            File.WriteAllText(dir + "/log.txt", "earlier run\n");

            new IndexDll.IndexDll().createIndex(dir + "/save/", dir + "/target", dir + "/log.txt");

            string log = File.ReadAllText(dir + "/log.txt");
            Assert.StartsWith("earlier run", log);
            Assert.Contains("CopyFolderTo", log);
            Assert.DoesNotContain("执行成功", log);
        }

        [Fact]
        public void CreateIndexesTheChaptersAndPagesOfAllVideos()
        {
            Db.LoadVideos();
            string dir = Db.NewFolder();
            Directory.CreateDirectory(dir + "/VideoInfo/10");
            File.WriteAllText(dir + "/VideoInfo/10/info.html", "<html><body><p>Page &amp; text</p></body></html>");
            File.WriteAllText(dir + "/VideoInfo/10/info_S.html", "<html><body>Short text</body></html>");

            new CreateIndex(dir + "\\idx").create();

            List<Document> docs = Db.ReadIndex(dir + "/idx");
            // Six documents: two chapters of video 10, one for video 11, which has no chapters,
            // the one chapter of video 20, and two pages of video 10.
            Assert.Equal(6, docs.Count);
            Document first = ByText(docs, "Intro:Welcome");
            Assert.Equal(new[] { "10", "Math->Algebra", "Alice", "1", "0" },
                new[] { first.Get("VideoID"), first.Get("CatalogName"), first.Get("AuthorName"), first.Get("DistinctFlag"), first.Get("LocalVideo") });
            Assert.Equal("0", ByText(docs, "Part:More").Get("DistinctFlag"));
            // Video 11 has no chapters, so its only document has Text ":", catalog 无 because TagID
            // 99 matches no catalog, and an empty author.
            Document uncatalogued = ByText(docs, ":");
            Assert.Equal(new[] { "11", "无", "", "1" },
                new[] { uncatalogued.Get("VideoID"), uncatalogued.Get("CatalogName"), uncatalogued.Get("AuthorName"), uncatalogued.Get("DistinctFlag") });
            Document local = ByText(docs, "LIntro:LBody");
            Assert.Equal(new[] { "20", "Local", "Dave", "1", "1" },
                new[] { local.Get("VideoID"), local.Get("CatalogName"), local.Get("AuthorName"), local.Get("DistinctFlag"), local.Get("LocalVideo") });
            foreach (string text in new[] { "Page & text", "Short text" })
            {
                Document page = ByText(docs, text);
                // Both pages come from VideoInfo/10, with &amp; decoded to &; they carry StartTime
                // and EndTime 0 and DistinctFlag 0, while a video's first chapter gets 1.
                Assert.Equal(new[] { "10", "0", "0", "0", "Math->Algebra" },
                    new[] { page.Get("VideoID"), page.Get("StartTime"), page.Get("EndTime"), page.Get("DistinctFlag"), page.Get("CatalogName") });
            }
        }

        [Fact]
        public void CreateForASuperUserKeepsItsLicensedYearsAndTwoAuthors()
        {
            Db.LoadVideos();
            string dir = Db.NewFolder();

            // User 2's A_UserCatalog row (0102, 2020) keeps video 10, from catalog 0102 and
            // published 2020; its author list is cut from three to "Alice,Bob".
            new CreateIndex(dir).create("2");

            List<Document> docs = Db.ReadIndex(dir);
            Assert.Equal(new[] { "Intro:Welcome", "Part:More" }, docs.Select(d => d.Get("Text")).OrderBy(t => t));
            Assert.All(docs, d => Assert.Equal("Alice,Bob", d.Get("AuthorName")));
            Assert.All(docs, d => Assert.Equal("Math->Algebra", d.Get("CatalogName")));
        }

        [Fact]
        public void CreateLocalIndexesOnlyTheLocalVideos()
        {
            Db.LoadVideos();
            string dir = Db.NewFolder();

            new CreateIndex(dir).create(0);

            Document local = Db.ReadIndex(dir).Single();
            Assert.Equal(new[] { "20", "LIntro:LBody", "Local", "Dave", "1" },
                new[] { local.Get("VideoID"), local.Get("Text"), local.Get("CatalogName"), local.Get("AuthorName"), local.Get("LocalVideo") });
        }

        [Fact]
        public void CatalogNamesFollowTheTagIdPrefixesAndOrphansGetNone()
        {
            // TagIDs grow by two characters per level, so 010203 walks up through 0102 and 01 to
            // A->B->C; 0902 has no 09 parent, so video 23 gets 无 instead of a partial path.
            Db.Load("INSERT INTO L_CatalogList VALUES ('01','A',1),('0102','B',2),('010203','C',3),('0902','Orphan',2)",
                "INSERT INTO L_ReportsList (VideoID,TagID) VALUES (21,'010203'),(22,'0102'),(23,'0902')");
            string dir = Db.NewFolder();

            new CreateIndex(dir).create(0);

            Assert.Equal(new[] { "21 A->B->C", "22 A->B", "23 无" },
                Db.ReadIndex(dir).Select(d => d.Get("VideoID") + " " + d.Get("CatalogName")).OrderBy(n => n));
        }

        [Fact]
        public void NewIndexReplacesAndAppendingIndexAdds()
        {
            Db.LoadVideos();
            string dir = Db.NewFolder();

            new CreateIndex(dir).create(0);
            // A second argument of false appends, which doubles the one L_ document to 2; the
            // default and true both start a fresh index.
            new CreateIndex(dir, false).create(0);
            Assert.Equal(2, Db.ReadIndex(dir).Count);
            new CreateIndex(dir).create(0);
            Assert.Single(Db.ReadIndex(dir));
            new CreateIndex(dir, false).create(0);
            new CreateIndex(dir, true).create(0);
            Assert.Single(Db.ReadIndex(dir));
        }

        [Fact]
        public void AFailedCreateLeavesTheIndexFreeForTheNextBuild()
        {
            // The renamed L_R_A makes the build throw partway through; finally restores the name
            // for later tests, and the next build must still be able to open the same folder.
            Db.LoadVideos("RENAME TABLE L_R_A TO L_R_A_moved");
            string dir = Db.NewFolder();
            try
            {
                Assert.ThrowsAny<Exception>(() => new CreateIndex(dir).create(0));
            }
            finally
            {
                Db.Execute("RENAME TABLE L_R_A_moved TO L_R_A");
            }

            new CreateIndex(dir).create(0);
            Assert.Single(Db.ReadIndex(dir));
        }

        [Fact]
        public void GetResponseFromPageReadsTheBodyOrTheFirstAnchor()
        {
            string dir = Db.NewFolder();
            File.WriteAllText(dir + "/page.html", "<html><body><a id=\"12\">First</a><a id=\"30\">Second</a></body></html>");
            CreateIndex index = new CreateIndex(dir + "/idx");

            DataRow body = index.GetResponseFromPage(dir + "/page.html", "").Rows.Cast<DataRow>().Single();
            // An empty tag returns the whole body's text as one row, with the anchors run together
            // as "FirstSecond" and both numbers "0"; tag "a" returns only the first anchor, with
            // its id 12.
            Assert.Equal(new object[] { "FirstSecond", "0", "0" }, body.ItemArray);
            DataRow anchor = index.GetResponseFromPage(dir + "/page.html", "a").Rows.Cast<DataRow>().Single();
            Assert.Equal(new object[] { "First", "12", "0" }, anchor.ItemArray);
            Assert.Null(index.GetResponseFromPage(dir + "/missing.html", ""));
        }
    }
}
