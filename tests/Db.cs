/*
 * Test helpers that put known rows into a MySQL database, through the connection string named
 * adksvodOnle, and read Lucene 4.8 indexes back from disk. Load empties every table in Tables
 * before running its inserts, so each test starts from only its own rows; LoadVideos adds a fixed
 * set of videos on top of that. The assembly attribute turns off parallel test runs, since every
 * test shares that one database.
 */
extern alias Lucene48;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using Lucene48::Lucene.Net.Index;
using Lucene48::Lucene.Net.Store;
using MySqlConnector;
using Document = Lucene48::Lucene.Net.Documents.Document;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Loads rows into the stand-in database and reads written indexes back with Lucene.Net 4.8.
    /// </summary>
    internal static class Db
    {
        /// <summary>
        /// Every table a test may fill must be listed here, or rows left by an earlier test stay
        /// behind and change later counts.
        /// </summary>
        private static readonly string[] Tables =
        {
            "A_SuperUsers", "A_UserCatalog", "A_ColumnList", "P_ChineseLibrary", "P_CatalogList", "P_ReportsList",
            "P_ChapterList", "P_AuthorsList", "P_R_A", "L_CatalogList", "L_ReportsList", "L_ChapterList",
            "L_AuthorsList", "L_R_A"
        };

        /// <summary>
        /// Empties every table, then runs the given inserts.
        /// </summary>
        public static void Load(params string[] inserts)
        {
            List<string> statements = new List<string>();
            foreach (string table in Tables)
            {
                statements.Add("DELETE FROM " + table);
            }
            // The deletes come first in the same list, so the inserts land in emptied tables; the
            // whole list runs in order on one connection.
            statements.AddRange(inserts);
            Execute(statements.ToArray());
        }

        public static void Execute(params string[] statements)
        {
            // A missing name makes ConnectionStrings return null, and this line then throws.
            string connectionString = ConfigurationManager.ConnectionStrings["adksvodOnle"].ConnectionString;
            using (MySqlConnection connection = new MySqlConnection(connectionString))
            {
                connection.Open();
                foreach (string sql in statements)
                {
                    using (MySqlCommand command = new MySqlCommand(sql, connection))
                    {
                        // Each statement runs on its own, with no transaction, so a failing
                        // statement throws after the ones before it have already taken effect.
                        command.ExecuteNonQuery();
                    }
                }
            }
        }

        /// <summary>
        /// Two P_ videos in catalog Math->Algebra (10, published 2020, three authors, two chapters)
        /// and in no catalog (11, 2021), one L_ video (20) in catalog Local with one author.
        /// </summary>
        public static void LoadVideos(params string[] more)
        {
            List<string> inserts = new List<string> {"INSERT INTO P_CatalogList VALUES ('01','Math',1),('0102','Algebra',2)",
                "INSERT INTO A_UserCatalog VALUES (2,'0102',2020)",
                "INSERT INTO P_ReportsList VALUES (10,'0102','Lesson one','k','d',60,'c','2020-01-01','2020-02-01',NULL,NULL)," +
                "(11,'99','Lesson two','k','d',60,'c','2021-01-01','2021-02-01',NULL,NULL)",
                "INSERT INTO P_ChapterList VALUES (10,'Intro','Welcome',0),(10,'Part','More',30)",
                "INSERT INTO P_AuthorsList VALUES (1,'Alice'),(2,'Bob'),(3,'Carol')",
                "INSERT INTO P_R_A VALUES (10,1),(10,2),(10,3)",
                "INSERT INTO L_CatalogList VALUES ('01','Local',1)",
                "INSERT INTO L_ReportsList VALUES (20,'01','Local one','k','d',5,'c','2020-01-01','2020-01-01')",
                "INSERT INTO L_ChapterList VALUES (20,'LIntro','LBody',0)",
                "INSERT INTO L_AuthorsList VALUES (7,'Dave')",
                "INSERT INTO L_R_A VALUES (20,7)" };
            // Extra statements run after the fixed rows, so a caller can add rows or, as one test
            // does, rename a table.
            inserts.AddRange(more);
            Load(inserts.ToArray());
        }

        public static List<Document> ReadIndex(string path)
        {
            List<Document> docs = new List<Document>();
            using (FSDirectory directory = FSDirectory.Open(new DirectoryInfo(path)))
            using (DirectoryReader reader = DirectoryReader.Open(directory))
            {
                // MaxDoc counts every document slot, and each slot is read, so an index with
                // deleted documents would return those too.
                for (int i = 0; i < reader.MaxDoc; i++)
                {
                    docs.Add(reader.Document(i));
                }
            }
            return docs;
        }

        public static string NewFolder()
        {
            // A GUID in N form gives each call its own fresh folder under the temp path, so tests
            // never share index files.
            string path = Path.Combine(Path.GetTempPath(), "indextest-" + Guid.NewGuid().ToString("N"));
            System.IO.Directory.CreateDirectory(path);
            return path;
        }
    }
}
