// Replacement for NBearLite, which no registry serves: only the members that Common and IndexDll
// call. Commands go through the ADO.NET provider that the named connection string's providerName
// picks from DbProviderFactories; generated SQL quotes names with [ ] and passes values as
// parameters.
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.Common;
using System.Text;

namespace NBearLite
{
    public class Database
    {
        private readonly DbProviderFactory factory;
        private readonly string connectionString;

        public Database(string connectionStringName)
        {
            ConnectionStringSettings settings = ConfigurationManager.ConnectionStrings[connectionStringName];
            factory = DbProviderFactories.GetFactory(settings.ProviderName);
            connectionString = settings.ConnectionString;
        }

        public SelectSqlSection Select(QueryTable table, params QueryColumn[] columns)
        {
            return new SelectSqlSection(this, table, columns);
        }

        public StoredProcedureSection StoredProcedure(string name)
        {
            return new StoredProcedureSection(this, name);
        }

        public CustomSqlSection CustomSql(string sql)
        {
            return new CustomSqlSection(this, sql);
        }

        public DataSet ExecuteDataSet(CommandType type, string sql)
        {
            return Fill(type, sql, new List<object>());
        }

        internal DataSet Fill(CommandType type, string sql, List<object> values)
        {
            using (DbConnection connection = Open())
            using (DbCommand command = CreateCommand(connection, type, sql, values))
            using (DbDataAdapter adapter = factory.CreateDataAdapter())
            {
                adapter.SelectCommand = command;
                DataSet ds = new DataSet();
                adapter.Fill(ds);
                return ds;
            }
        }

        internal int ExecuteNonQuery(string sql)
        {
            using (DbConnection connection = Open())
            using (DbCommand command = CreateCommand(connection, CommandType.Text, sql, new List<object>()))
            {
                return command.ExecuteNonQuery();
            }
        }

        private DbConnection Open()
        {
            DbConnection connection = factory.CreateConnection();
            connection.ConnectionString = connectionString;
            connection.Open();
            return connection;
        }

        private static DbCommand CreateCommand(DbConnection connection, CommandType type, string sql, List<object> values)
        {
            DbCommand command = connection.CreateCommand();
            command.CommandType = type;
            command.CommandText = sql;
            for (int i = 0; i < values.Count; i++)
            {
                DbParameter parameter = command.CreateParameter();
                parameter.ParameterName = "@p" + i;
                parameter.Value = values[i];
                command.Parameters.Add(parameter);
            }
            return command;
        }
    }

    public class SelectSqlSection
    {
        private readonly Database db;
        private readonly StringBuilder from = new StringBuilder();
        private readonly string columns;
        private WhereClip where;
        private readonly List<object> values = new List<object>();

        internal SelectSqlSection(Database db, QueryTable table, QueryColumn[] columns)
        {
            this.db = db;
            List<string> names = new List<string>();
            foreach (QueryColumn column in columns)
            {
                names.Add(column.Sql);
            }
            this.columns = names.Count == 0 ? "*" : string.Join(",", names.ToArray());
            from.Append("[" + table.Name + "]");
        }

        public SelectSqlSection Join(QueryTable table, WhereClip on)
        {
            from.Append(" INNER JOIN [" + table.Name + "] ON " + on.ToSql(values));
            return this;
        }

        public SelectSqlSection Where(WhereClip where)
        {
            this.where = where;
            return this;
        }

        public DataSet ToDataSet()
        {
            string sql = "SELECT " + columns + " FROM " + from;
            if (where != null)
            {
                sql += " WHERE " + where.ToSql(values);
            }
            return db.Fill(CommandType.Text, sql, values);
        }
    }

    public class StoredProcedureSection
    {
        private readonly Database db;
        private readonly string name;

        internal StoredProcedureSection(Database db, string name)
        {
            this.db = db;
            this.name = name;
        }

        public DataSet ToDataSet()
        {
            return db.Fill(CommandType.StoredProcedure, name, new List<object>());
        }
    }

    public class CustomSqlSection
    {
        private readonly Database db;
        private readonly string sql;

        internal CustomSqlSection(Database db, string sql)
        {
            this.db = db;
            this.sql = sql;
        }

        public DataSet ToDataSet()
        {
            return db.Fill(CommandType.Text, sql, new List<object>());
        }

        public int ExecuteNonQuery()
        {
            return db.ExecuteNonQuery(sql);
        }
    }
}
