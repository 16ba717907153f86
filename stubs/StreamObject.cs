// Stand-in for the framework's data access (Dot.StreamObject), written from its callers in src/,
// on SQLite through Mono.Data.Sqlite. Values always go to the database as parameters.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;
using Ixlelin.Framework.Util;

namespace Dot.StreamObject
{
    /// <summary>
    /// A row object; Verified once it was read from or written to the database.
    /// </summary>
    public class EntityObject
    {
        public bool Verified { get; set; }
    }

    /// <summary>
    /// Maps a property to a table column; Name is the key that Wxf columns go by.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class AttributeMapping : Attribute
    {
        public string TableName { get; set; }
        public string ColumnName { get; set; }
        public string Name { get; set; }
    }

    /// <summary>
    /// One connection to the database file named by dbName, relative to the application folder.
    /// A writeable context holds a transaction from Writeable to Close; one that only reads opens a
    /// connection for each call, so that it holds no lock between calls.
    /// </summary>
    public class StreamContext
    {
        private string _Path;
        private SqliteConnection _Connection;
        internal List<object> Values = new List<object>();   // parameters of the next QueryRows

        public StreamContext(string dbName)
        {
            _Path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, dbName);
        }

        public bool Writeable
        {
            get { return _Connection != null; }
            set
            {
                if (!value || _Connection != null) return;
                _Connection = Connect();
                Execute("BEGIN");
            }
        }

        public void Commit() { Execute("COMMIT"); Execute("BEGIN"); }

        public void RollBack() { Execute("ROLLBACK"); Execute("BEGIN"); }

        public void Close()
        {
            if (_Connection == null) return;
            Execute("ROLLBACK");
            _Connection.Dispose();
            _Connection = null;
        }

        private SqliteConnection Connect()
        {
            SqliteConnection conn = new SqliteConnection("Data Source=" + _Path + ";FailIfMissing=True");
            conn.Open();
            return conn;
        }

        internal static string Quote(string name)
        {
            return string.Join(".", name.Split('.').Select(p => "\"" + p.Replace("\"", "\"\"") + "\""));
        }

        private T Run<T>(string sql, IEnumerable<object> args, Func<SqliteCommand, T> work)
        {
            SqliteConnection conn = _Connection ?? Connect();
            try
            {
                using (SqliteCommand cmd = conn.CreateCommand())
                {
                    cmd.CommandText = sql;
                    foreach (object arg in args)
                        cmd.Parameters.Add(new SqliteParameter { Value = arg == null || DateTime.MinValue.Equals(arg) ? DBNull.Value : arg });
                    return work(cmd);
                }
            }
            finally
            {
                if (conn != _Connection) conn.Dispose();
            }
        }

        internal int Execute(string sql, params object[] args)
        {
            return Run(sql, args, cmd => cmd.ExecuteNonQuery());
        }

        /// <summary>
        /// Runs a query; each row is its values in column order (null for NULL), names gets the columns.
        /// </summary>
        internal List<object[]> Query(string sql, IEnumerable<object> args, List<string> names = null)
        {
            return Run(sql, args, cmd =>
            {
                List<object[]> rows = new List<object[]>();
                using (SqliteDataReader reader = cmd.ExecuteReader())
                {
                    for (int i = 0; names != null && i < reader.FieldCount; i++) names.Add(reader.GetName(i));
                    while (reader.Read())
                    {
                        object[] row = new object[reader.FieldCount];
                        for (int i = 0; i < row.Length; i++) row[i] = reader.IsDBNull(i) ? null : reader.GetValue(i);
                        rows.Add(row);
                    }
                }
                return rows;
            });
        }

        /// <summary>
        /// Runs a query and gives each row as named text values.
        /// </summary>
        internal List<VContexts> Rows(string sql, params object[] args)
        {
            List<string> names = new List<string>();
            return Query(sql, args, names).Select(row =>
            {
                VContexts v = new VContexts();
                for (int i = 0; i < row.Length; i++) v[names[i]] = Convert.ToString(row[i], CultureInfo.InvariantCulture);
                return v;
            }).ToList();
        }

        /// <summary>
        /// The primary key columns of a table, as the database declares them.
        /// </summary>
        internal List<string> Keys(string table)
        {
            return Rows("SELECT name FROM pragma_table_info(?) WHERE pk > 0 ORDER BY pk", table).Select(r => r["name"]).ToList();
        }

        private static List<PropertyInfo> Columns(Type type)
        {
            return type.GetProperties().Where(p => p.IsDefined(typeof(AttributeMapping), true)).ToList();
        }

        private static AttributeMapping Map(PropertyInfo property)
        {
            return (AttributeMapping)property.GetCustomAttributes(typeof(AttributeMapping), true)[0];
        }

        private static string Select(List<PropertyInfo> columns)
        {
            return "SELECT " + string.Join(",", columns.Select(p => Quote(Map(p).ColumnName))) + " FROM " + Quote(Map(columns[0]).TableName);
        }

        private static EntityObject Fill(EntityObject entity, List<PropertyInfo> columns, object[] row)
        {
            for (int i = 0; i < columns.Count; i++)
                if (row[i] != null) columns[i].SetValue(entity, Convert.ChangeType(row[i], columns[i].PropertyType, CultureInfo.InvariantCulture));
            entity.Verified = true;
            return entity;
        }

        private string KeyWhere(EntityObject entity, List<PropertyInfo> columns, List<object> args)
        {
            return " WHERE " + string.Join(" AND ", Keys(Map(columns[0]).TableName).Select(key =>
            {
                args.Add(columns.First(p => Map(p).ColumnName == key).GetValue(entity));
                return Quote(key) + "=?";
            }));
        }

        public List<T> RetrieveEntitys<T>(CriteriaRetrieve criteria)
        {
            List<PropertyInfo> columns = Columns(criteria.EntityType);
            List<object> args = new List<object>();
            string where = criteria.Where.Sql(args);
            string sql = Select(columns) + (where == "" ? "" : " WHERE " + where)
                + (criteria.Orders.Count == 0 ? "" : " ORDER BY " + string.Join(",", criteria.Orders))
                + (criteria.Top > 0 ? " LIMIT " + criteria.Top : "");
            return Query(sql, args).Select(row => Fill((EntityObject)Activator.CreateInstance(criteria.EntityType), columns, row)).Cast<T>().ToList();
        }

        public EntityObject RetrieveEntity(CriteriaRetrieve criteria)
        {
            criteria.Top = 1;
            return RetrieveEntitys<EntityObject>(criteria).FirstOrDefault();
        }

        public void RetrieveEntity(EntityObject entity)
        {
            List<PropertyInfo> columns = Columns(entity.GetType());
            List<object> args = new List<object>();
            string sql = Select(columns) + KeyWhere(entity, columns, args);
            foreach (object[] row in Query(sql, args)) Fill(entity, columns, row);
        }

        /// <summary>
        /// Inserts an entity that is not Verified, else updates it by its key.
        /// </summary>
        public void SaveChanges(EntityObject entity)
        {
            List<PropertyInfo> columns = Columns(entity.GetType());
            List<object> args = columns.Select(p => p.GetValue(entity)).ToList();
            if (entity.Verified)
                Execute("UPDATE " + Quote(Map(columns[0]).TableName) + " SET " + string.Join(",", columns.Select(p => Quote(Map(p).ColumnName) + "=?"))
                    + KeyWhere(entity, columns, args), args.ToArray());
            else
                Execute("INSERT INTO " + Quote(Map(columns[0]).TableName) + " (" + string.Join(",", columns.Select(p => Quote(Map(p).ColumnName)))
                    + ") VALUES (" + string.Join(",", columns.Select(p => "?")) + ")", args.ToArray());
            entity.Verified = true;
        }

        public void DeleteEntity(EntityObject entity)
        {
            List<PropertyInfo> columns = Columns(entity.GetType());
            List<object> args = new List<object>();
            Execute("DELETE FROM " + Quote(Map(columns[0]).TableName) + KeyWhere(entity, columns, args), args.ToArray());
        }
    }

    /// <summary>
    /// What RetrieveEntitys reads: the entity type, its conditions, order and row limit (0: none).
    /// </summary>
    public class CriteriaRetrieve
    {
        internal Type EntityType;
        internal Condition Where = new Condition();
        internal List<string> Orders = new List<string>();

        public CriteriaRetrieve(Type entityType)
        {
            EntityType = entityType;
        }

        public int Top { get; set; }

        public Condition NewCondition()
        {
            return Where.NewCondition();
        }

        public void OrderBy(string column, bool ascending)
        {
            Orders.Add(StreamContext.Quote(column) + (ascending ? " ASC" : " DESC"));
        }
    }

    /// <summary>
    /// Terms that all hold; the child conditions made by NewCondition are alternatives, of which one holds.
    /// </summary>
    public class Condition
    {
        private List<KeyValuePair<string, object>> _Terms = new List<KeyValuePair<string, object>>();
        private List<Condition> _Children = new List<Condition>();

        private void Add(string column, string test, object value)
        {
            _Terms.Add(new KeyValuePair<string, object>(StreamContext.Quote(column) + test, value));
        }

        public void Equals(string column, object value) { Add(column, "=?", value); }

        public void GreaterThan(string column, object value) { Add(column, ">?", value); }

        public void LessThan(string column, object value) { Add(column, "<?", value); }

        /// <summary>
        /// The column's value contains the text; an empty column name adds nothing.
        /// </summary>
        public void Expression(string column, string text)
        {
            if (!string.IsNullOrEmpty(column)) Add(column, " LIKE '%' || ? || '%'", text);
        }

        public Condition NewCondition()
        {
            Condition child = new Condition();
            _Children.Add(child);
            return child;
        }

        /// <summary>
        /// The SQL of the condition ("" when it holds nothing); its values are added to args in order.
        /// </summary>
        internal string Sql(List<object> args)
        {
            List<string> parts = new List<string>();
            foreach (KeyValuePair<string, object> term in _Terms)
            {
                parts.Add(term.Key);
                args.Add(term.Value);
            }
            List<string> alternatives = _Children.Select(c => c.Sql(args)).Where(s => s != "").ToList();
            if (alternatives.Count > 0) parts.Add("(" + string.Join(" OR ", alternatives) + ")");
            return string.Join(" AND ", parts);
        }
    }

    /// <summary>
    /// Runs CommandText in a context, with the values that the context holds for it; Top caps the
    /// rows read when the statement carries no limit of its own.
    /// </summary>
    public class QueryRows
    {
        private StreamContext _Trans;
        private List<object[]> _Rows = new List<object[]>();
        private int _Position;

        public QueryRows(StreamContext trans)
        {
            _Trans = trans;
        }

        public string CommandText { get; set; }
        public int Top { get; set; }

        public void Open()
        {
            List<object> args = _Trans.Values;
            _Trans.Values = new List<object>();
            _Rows = _Trans.Query(CommandText, args);
            if (Top > 0 && _Rows.Count > Top && !Regex.IsMatch(CommandText, @"\b(LIMIT|TOP)\b", RegexOptions.IgnoreCase))
                _Rows.RemoveRange(Top, _Rows.Count - Top);
            _Position = 0;
        }

        public bool EOF
        {
            get { return _Position >= _Rows.Count; }
        }

        public object this[int index]
        {
            get { return _Rows[_Position][index]; }
        }

        public void MoveNext() { _Position++; }

        public void Close() { _Rows.Clear(); }
    }

    /// <summary>
    /// The rows of a list: columns declared by name, then rows added one at a time with their keys.
    /// </summary>
    public class Wxf
    {
        public List<string> Columns = new List<string>();
        public List<Dictionary<string, object>> Rows = new List<Dictionary<string, object>>();
        public List<string> Keys = new List<string>();
        private Dictionary<string, object> _Row;

        public void XDeclareStart()
        {
            Columns.Clear();
            Rows.Clear();
            Keys.Clear();
        }

        public void XDeclare(AttributeMapping map) { Columns.Add(map.Name); }

        public void XDeclareFinal() { }

        public void AddNew()
        {
            _Row = new Dictionary<string, object>();
            PK_DATA = "";
        }

        public object this[string name]
        {
            get { return _Row[name]; }
            set { _Row[name] = value; }
        }

        public string PK_DATA { get; set; }

        public void Update()
        {
            Rows.Add(_Row);
            Keys.Add(PK_DATA);
        }
    }
}
