// Stand-in for the framework's services (Ixlelin.Framework, .Business, .Util), written from their
// callers in src/. Settings, defaults and stored queries are read from the tables of src/UID02127A.sql.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Web;
using Dot.StreamObject;
using Ixlelin.Framework.Util;

namespace Ixlelin.Framework.Util
{
    /// <summary>
    /// A business exception: the field or screen it is about, its code and a reference.
    /// </summary>
    public class LogisticException : Exception
    {
        public LogisticException(string name, string logistic, string refx) : base(name + " " + logistic + " " + refx)
        {
            Name = name;
            Logistic = logistic;
            Refx = refx;
        }

        public string Name { get; set; }
        public string Logistic { get; set; }
        public string Refx { get; set; }
    }

    /// <summary>
    /// Named text values; a missing name reads "".
    /// </summary>
    public class VContexts : Dictionary<string, string>
    {
        public new string this[string key]
        {
            get { return getValue(key); }
            set { base[key] = value; }
        }

        public string getValue(string key)
        {
            string value;
            return TryGetValue(key, out value) && value != null ? value : "";
        }

        public int getInteger(string key)
        {
            int value;
            int.TryParse(getValue(key), out value);
            return value;
        }

        public bool getBoolean(string key)
        {
            return new[] { "YES", "Y", "1", "TRUE" }.Contains(getValue(key).ToUpperInvariant());
        }
    }

    public static class ZZGeneral
    {
        public static string Base64Encoder(string text)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
        }

        /// <summary>
        /// A value posted in the request's form, else in its query string; null when absent.
        /// </summary>
        internal static string Posted(HttpContext context, string name)
        {
            return context.Request.Form[name] ?? context.Request.QueryString[name];
        }

        public static string XRequest(string name)
        {
            return (HttpContext.Current == null ? null : Posted(HttpContext.Current, name)) ?? "";
        }

        /// <summary>
        /// The database file named by the DbName setting of the application folder's web.config.
        /// </summary>
        public static string DbName()
        {
            ExeConfigurationFileMap map = new ExeConfigurationFileMap();
            map.ExeConfigFilename = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "web.config");
            KeyValueConfigurationElement setting = ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None).AppSettings.Settings["DbName"];
            return setting == null ? "" : setting.Value;
        }
    }

    public class XConvert : Ixlelin.Framework.BLogic
    {
        public string ToString(object value)
        {
            return Convert.ToString(value, CultureInfo.InvariantCulture) ?? "";
        }

        /// <summary>
        /// Blank or malformed text gives 0.
        /// </summary>
        public decimal ToDecimal(string text)
        {
            decimal value;
            return decimal.TryParse(text, NumberStyles.Number, CultureInfo.InvariantCulture, out value) ? value : 0;
        }

        /// <summary>
        /// What a ticked box posts ("True") is true, anything else false.
        /// </summary>
        public bool ToBoolean(string text)
        {
            bool value;
            return bool.TryParse(text, out value) && value;
        }

        public string ToDateTimeString(DateTime value)
        {
            return value == DateTime.MinValue ? "" : value.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture);
        }
    }
}

namespace Ixlelin.Framework
{
    /// <summary>
    /// What every business object holds: the context, the live block and the logon id.
    /// </summary>
    public class BLogic
    {
        public StreamContext Trans { get; set; }
        public string ZZLiveBlock { get; set; }
        public string ZZLOGON_ID { get; set; }
    }

    public static class ZZTrace
    {
        public static bool IXLELIN_DEBUG_LOG;

        public static void Debug(string file, object message)
        {
            if (IXLELIN_DEBUG_LOG) Trace.WriteLine(file + ": " + message);
        }

        public static void Error(string file, object message)
        {
            Trace.TraceError(file + ": " + message);
        }
    }

    /// <summary>
    /// The default stored for the screen (UID_CODE) and column, else the value given.
    /// </summary>
    public class ZZDefault : BLogic
    {
        public string UID_CODE { get; set; }

        private T Get<T>(string column, T value)
        {
            List<VContexts> rows = Trans.Rows("SELECT DEFAULT_VALUE FROM ZZDEFAULT WHERE UID_CODE=? AND COLUMN_NAME=?", UID_CODE, column);
            return rows.Count == 0 ? value : (T)Convert.ChangeType(rows[0]["DEFAULT_VALUE"], typeof(T), CultureInfo.InvariantCulture);
        }

        public string getDefault(string column, string value) { return Get(column, value); }

        public decimal getDefault(string column, decimal value) { return Get(column, value); }

        public bool getDefault(string column, bool value) { return Get(column, value); }
    }

    /// <summary>
    /// The stored setting, else the default; "YES" is true.
    /// </summary>
    public class ZZSetting : BLogic
    {
        public bool getBoolean(string code, string value)
        {
            List<VContexts> rows = Trans.Rows("SELECT SETTING_VALUE FROM ZZSETTING WHERE SETTING_CODE=?", code);
            return (rows.Count == 0 ? value : rows[0]["SETTING_VALUE"]) == "YES";
        }
    }

    /// <summary>
    /// Plain stand-in of the screen permissions: granted to a signed-on user, refused without one.
    /// </summary>
    public class ZZDocsPermission : BLogic
    {
        public bool AccessRight(string uid, string logon, string right)
        {
            return !string.IsNullOrEmpty(logon);
        }
    }

    /// <summary>
    /// Plain stand-in of the row permissions: no security codes, no conditions.
    /// </summary>
    public class ZZDataPermission : BLogic
    {
        public string TABLE_NAME { get; set; }
        public VContexts ACCESS_AUTH { get; private set; }

        public void DataAccessRight() { ACCESS_AUTH = new VContexts(); }

        public void AccessCondition(Condition condition) { }

        public void UpdateCondition(Condition condition) { }

        public void DeleteCondition(Condition condition) { }
    }

    /// <summary>
    /// Plain stand-in of the sign-in service: a live block signs on the user of that name.
    /// </summary>
    public class XLiveManagement
    {
        private static XLiveManagement _Instance = new XLiveManagement();

        public static XLiveManagement getInstance() { return _Instance; }

        public string DbName { get; set; }

        public VContexts this[string liveBlock]
        {
            get
            {
                VContexts live = new VContexts();
                if (!string.IsNullOrEmpty(liveBlock)) live["LOGON_ID"] = liveBlock;
                return live;
            }
        }
    }
}

namespace Ixlelin.Framework.Business
{
    public class XEventArgs
    {
        public NameValueCollection Data = new NameValueCollection();
        public int Top { get; set; }
        public string UDEF_CODE { get; set; }
        public string Events { get; set; }
        public string STATUS_CODE { get; set; }
        public string Sender { get; set; }
    }

    public static class Util
    {
        public static bool IsNullOrEmpty(string text) { return string.IsNullOrEmpty(text); }
    }

    /// <summary>
    /// Reads a stored query (table ZZSQL) into oZZQLite; Restrict > 0 limits its rows.
    /// </summary>
    public class ZZSQLStatement : BLogic
    {
        public string UID_CODE { get; set; }
        public int Restrict { get; set; }
        public ZZQLite oZZQLite { get; set; }

        public void Process(string code)
        {
            VContexts query = Trans.Rows("SELECT SQL_SELECT, SQL_FROM, SQL_ORDER FROM ZZSQL WHERE USQL_CODE=?", code).First();
            oZZQLite = new ZZQLite { Trans = Trans, Restrict = Restrict, Select = query["SQL_SELECT"], From = query["SQL_FROM"], Order = query["SQL_ORDER"] };
            foreach (string field in query["SQL_SELECT"].Split(','))
            {
                string[] name = field.Trim().Split('.');
                oZZQLite.AttributeMappings.Add(new AttributeMapping { TableName = name[0], ColumnName = name[1], Name = name[1] });
            }
        }
    }

    /// <summary>
    /// A stored query with the filters added to it; Make gives the statement and hands its values to
    /// the context, where QueryRows takes them.
    /// </summary>
    public class ZZQLite
    {
        internal StreamContext Trans;
        internal int Restrict;
        internal string Select, From, Order;
        internal List<Condition> Clauses = new List<Condition>();

        public List<AttributeMapping> AttributeMappings = new List<AttributeMapping>();
        public string SQLStatement { get; set; }

        /// <summary>
        /// Kind "": the field contains the value; ZZLOOKUP_ANY_COLUMN: one of the ;-separated fields
        /// does. Skipped when fields or value is empty.
        /// </summary>
        public void AddXWhereClause(string kind, string fields, string value)
        {
            if (string.IsNullOrEmpty(fields) || string.IsNullOrEmpty(value)) return;
            Condition clause = new Condition();
            if (kind == "ZZLOOKUP_ANY_COLUMN")
                foreach (string field in fields.Split(';')) clause.NewCondition().Expression(field, value);
            else
                clause.Expression(fields, value);
            Clauses.Add(clause);
        }

        public void Make()
        {
            List<object> args = new List<object>();
            string where = string.Join(" AND ", Clauses.Select(c => c.Sql(args)).Where(s => s != ""));
            SQLStatement = "SELECT " + Select + " FROM " + From + (where == "" ? "" : " WHERE " + where)
                + (Order == "" ? "" : " ORDER BY " + Order) + (Restrict > 0 ? " LIMIT " + Restrict : "");
            Trans.Values = args;
        }
    }

    /// <summary>
    /// Column facts; PK_COLUMN_BIT from the table's primary key.
    /// </summary>
    public class ZZCOLUMN : BLogic
    {
        public bool PK_COLUMN_BIT { get; private set; }

        public void getDefault(string table, string column)
        {
            PK_COLUMN_BIT = Trans.Keys(table).Contains(column);
        }
    }

    /// <summary>
    /// Plain holder of what is set on it.
    /// </summary>
    public class ZZHDKeyLib : BLogic { }
}
