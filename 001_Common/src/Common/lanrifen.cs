/*
 * Holds one shared handle per database table, built once when the class loads, for queries to name
 * tables and columns through. Each nested table class builds its columns from the table name it
 * was given, so every column stays tied to its own table. The P_ and L_ tables share one class per
 * shape, with only the name passed in, so the same column members work against either set.
 */
using NBearLite;

namespace NBear
{
    /// <summary>
    /// Table and column definitions of the lanrifen database, for NBearLite queries: only the
    /// tables and columns that the code names.
    /// </summary>
    public static class lanrifen
    {
        public static readonly A_SuperUsersTable A_SuperUsers = new A_SuperUsersTable();
        public static readonly A_UserCatalogTable A_UserCatalog = new A_UserCatalogTable();
        /// <summary>
        /// ReportsListTable serves both P_ReportsList and L_ReportsList, and only the name string
        /// here tells them apart, so a wrong string sends every query on this field to another
        /// table.
        /// </summary>
        public static readonly ReportsListTable P_ReportsList = new ReportsListTable("P_ReportsList");
        public static readonly AuthorsListTable P_AuthorsList = new AuthorsListTable("P_AuthorsList");
        public static readonly R_ATable P_R_A = new R_ATable("P_R_A");
        public static readonly ReportsListTable L_ReportsList = new ReportsListTable("L_ReportsList");
        public static readonly AuthorsListTable L_AuthorsList = new AuthorsListTable("L_AuthorsList");
        public static readonly R_ATable L_R_A = new R_ATable("L_R_A");

        public class A_SuperUsersTable : QueryTable
        {
            public A_SuperUsersTable() : base("A_SuperUsers")
            {
                // Name comes from the base QueryTable, which the base constructor has already set
                // to A_SuperUsers, so the column is tied to the same table name as the handle.
                UserType = new QueryColumn(Name, "UserType");
            }

            public readonly QueryColumn UserType;
        }

        public class A_UserCatalogTable : QueryTable
        {
            public A_UserCatalogTable() : base("A_UserCatalog")
            {
                TagID = new QueryColumn(Name, "TagID");
            }

            public readonly QueryColumn TagID;
        }

        public class ReportsListTable : QueryTable
        {
            public ReportsListTable(string name) : base(name)
            {
                VideoID = new QueryColumn(name, "VideoID");
                TagID = new QueryColumn(name, "TagID");
            }

            public readonly QueryColumn VideoID;
            public readonly QueryColumn TagID;
        }

        public class AuthorsListTable : QueryTable
        {
            public AuthorsListTable(string name) : base(name)
            {
                AuthorID = new QueryColumn(name, "AuthorID");
                AuthorName = new QueryColumn(name, "AuthorName");
            }

            public readonly QueryColumn AuthorID;
            public readonly QueryColumn AuthorName;
        }

        public class R_ATable : QueryTable
        {
            public R_ATable(string name) : base(name)
            {
                VideoID = new QueryColumn(name, "VideoID");
                AuthorID = new QueryColumn(name, "AuthorID");
            }

            public readonly QueryColumn VideoID;
            public readonly QueryColumn AuthorID;
        }
    }
}
