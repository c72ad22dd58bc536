// Replacement for NBearLite, which no registry serves: the table and column handles that the
// generated NBear.lanrifen definitions are made of, and the conditions their == builds.
using System.Collections.Generic;

namespace NBearLite
{
    public class QueryTable
    {
        public QueryTable(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }

    public class QueryColumn
    {
        public QueryColumn(string tableName, string columnName)
        {
            Sql = "[" + tableName + "].[" + columnName + "]";
        }

        internal string Sql { get; private set; }

        public static WhereClip operator ==(QueryColumn left, QueryColumn right)
        {
            return new WhereClip(left, "=", right, null);
        }

        public static WhereClip operator !=(QueryColumn left, QueryColumn right)
        {
            return new WhereClip(left, "<>", right, null);
        }

        public static WhereClip operator ==(QueryColumn left, object value)
        {
            return new WhereClip(left, "=", null, value);
        }

        public static WhereClip operator !=(QueryColumn left, object value)
        {
            return new WhereClip(left, "<>", null, value);
        }
    }

    public class WhereClip
    {
        private readonly QueryColumn left;
        private readonly string op;
        private readonly QueryColumn right;
        private readonly object value;

        internal WhereClip(QueryColumn left, string op, QueryColumn right, object value)
        {
            this.left = left;
            this.op = op;
            this.right = right;
            this.value = value;
        }

        /// <summary>
        /// A value is added to values and named by its place there.
        /// </summary>
        internal string ToSql(List<object> values)
        {
            if ((object)right != null)
            {
                return left.Sql + " " + op + " " + right.Sql;
            }
            values.Add(value);
            return left.Sql + " " + op + " @p" + (values.Count - 1);
        }
    }
}
