// Stand-in for the framework's screen classes (Ixlelin.Framework.UI, Dot), written from their callers
// in src/: a plain HTML renderer, with the request's values, the session's panels and the toolbar.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using Dot.StreamObject;
using Ixlelin.Framework.Business;
using Ixlelin.Framework.Util;

namespace Dot
{
    /// <summary>
    /// Splits text on Separator, Base64-decodes each piece when DecodeBase64, then splits key from
    /// value on Separatorb.
    /// </summary>
    public class Spliter
    {
        private string _Text;
        private VContexts _Values = new VContexts();

        public Spliter(string text)
        {
            _Text = text ?? "";
        }

        public char Separator { get; set; }
        public char Separatorb { get; set; }
        public bool DecodeBase64 { get; set; }

        public void Split()
        {
            foreach (string piece in _Text.Split(Separator))
            {
                string pair = DecodeBase64 ? Encoding.UTF8.GetString(Convert.FromBase64String(piece)) : piece;
                int at = pair.IndexOf(Separatorb);
                if (at >= 0) _Values[pair.Substring(0, at)] = pair.Substring(at + 1);
            }
        }

        public string this[string key]
        {
            get { return _Values[key]; }
        }
    }
}

namespace Ixlelin.Framework.UI
{
    /// <summary>
    /// The status values of a request, read from its form or query string ("" when absent).
    /// </summary>
    public class XStatus : VContexts
    {
        internal static readonly string[] Names = { "ZZLiveBlock", "ZZEventArgs", "ZZEventOpts", "ZZEventStatus", "ZZEventStage",
            "ZZVIEW_STATUS_CODE", "ZZVIEW_STAGEU_CODE", "LOGON_LANG", "IsPostBack" };

        public void OnInit(HttpContext context)
        {
            foreach (string name in Names) this[name] = ZZGeneral.Posted(context, name) ?? "";
        }
    }

    public class AComponent
    {
        public string Name { get; set; }
        public string Text { get; set; } = "";
        public string Caption { get; set; }
        public int Length { get; set; }
        public int Height { get; set; }
        public int Decimal_Point { get; set; }
        public string STATUS_CODE { get; set; }
        public bool Compulsory { get; set; }
        public int COLSPAN { get; set; }
        public int ROWSPAN { get; set; }
        public int Index { get; set; }
        public bool NEW_LINE { get; set; }
        public bool NEW_CELL { get; set; }
        public bool LINE_REVEAL { get; set; }
        public string OnBlurEvents { get; set; }
    }

    public class WebTextBox : AComponent { }

    public class WebFloatBox : AComponent { }

    public class WebDateBox : AComponent { }

    public class WebCheckBox : AComponent { }

    public class WebHideBox : AComponent { }

    public class WebCaption : AComponent { }

    /// <summary>
    /// A column chooser: its choices and the one chosen (Text).
    /// </summary>
    public class WebOption : AComponent
    {
        internal List<KeyValuePair<string, string>> Choices = new List<KeyValuePair<string, string>>();
        public string VIEW_STATUS_CODE { get; set; }
        public string VIEW_STAGEU_CODE { get; set; }

        public void Add(string value, string caption)
        {
            Choices.Add(new KeyValuePair<string, string>(value, caption));
        }
    }

    public class WebLookup : AComponent
    {
        public WebLookup()
        {
            Name = "Txt_Quick_Data";
        }

        public string UGET_CODE { get; set; }
        public StreamContext Trans { get; set; }
        public string DbName { get; set; }
        public WebOption XWebOption { get; set; }
    }

    /// <summary>
    /// The fields of a form, and the authority fields shown after them.
    /// </summary>
    public class XForm
    {
        internal List<AComponent> Objects = new List<AComponent>();
        internal List<AComponent> AuthObjects = new List<AComponent>();
        public string UID_CODE { get; set; }
        public string DbName { get; set; }

        public void AddObject(AComponent component) { Objects.Add(component); }

        public void AuthObject(AComponent component) { AuthObjects.Add(component); }

        public void AddXDepend(List<string> depends) { }
    }

    /// <summary>
    /// Plain stand-in: no dependencies between fields.
    /// </summary>
    public class XDepend : BLogic
    {
        public string UID_CODE { get; set; }
        public List<string> Depends = new List<string>();

        public void Process() { }
    }

    /// <summary>
    /// Plain holder of what is set on it.
    /// </summary>
    public class XOption : BLogic
    {
        public string UID_CODE { get; set; }
    }

    /// <summary>
    /// Buttons: caption, event and event status.
    /// </summary>
    public class WebBTNS : List<string[]>
    {
        public void Add(string caption, string events, string status)
        {
            Add(new[] { caption, events, status });
        }
    }

    /// <summary>
    /// The BASIC toolbar for a record in DATA_STATUS_CODE; Edit, Save changes and Delete only for a
    /// Verified one.
    /// </summary>
    public class dbToolbar : BLogic
    {
        public string BTNS_CODE { get; set; }
        public string UID_CODE { get; set; }
        public string DATA_STATUS_CODE { get; set; }
        public WebBTNS XWebBTNS = new WebBTNS();

        public virtual void Process()
        {
            XWebBTNS.Add("First", "RETRIEVE;FIRST", "VIEW");
            XWebBTNS.Add("Prev", "RETRIEVE;PREV", "VIEW");
            XWebBTNS.Add("Next", "RETRIEVE;NEXT", "VIEW");
            XWebBTNS.Add("Last", "RETRIEVE;LAST", "VIEW");
            XWebBTNS.Add("New", "DEFAULT", "ADDNEW");
            XWebBTNS.Add("Save new", "ADDNEW", "VIEW");
            if (DATA_STATUS_CODE == "Verified")
            {
                XWebBTNS.Add("Edit", "RETRIEVE", "UPDATE");
                XWebBTNS.Add("Save changes", "UPDATE", "VIEW");
                XWebBTNS.Add("Delete", "DELETE", "VIEW");
            }
            XWebBTNS.Add("Cancel", "RETRIEVE;CANCEL", "VIEW");
        }
    }

    /// <summary>
    /// The buttons of class BTN_CLASS_CODE (table ZZBTNS) in each set of BTNS_CODE, separated by
    /// ';'.
    /// </summary>
    public class ZZBTNS : dbToolbar
    {
        public string BTN_CLASS_CODE { get; set; }
        public string VIEW_STAGEU_CODE { get; set; }

        public override void Process()
        {
            foreach (string code in BTNS_CODE.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                foreach (VContexts row in Trans.Rows("SELECT CAPTION, EVENTS, EVENT_STATUS FROM ZZBTNS WHERE BTNS_CODE=? AND BTN_CLASS_CODE=?"
                    + " ORDER BY ORDINAL", code, BTN_CLASS_CODE))
                    XWebBTNS.Add(row["CAPTION"], row["EVENTS"], row["EVENT_STATUS"]);
        }
    }

    /// <summary>
    /// Values kept by panel and key in the ASP.NET session across requests, for the request alone
    /// where there is none.
    /// </summary>
    public class WebPanels
    {
        internal List<string> Names = new List<string>();
        private Dictionary<string, object> _Values = new Dictionary<string, object>();

        private object Get(string panel, string key)
        {
            object value;
            HttpContext context = HttpContext.Current;
            if (context != null && context.Session != null) return context.Session[panel + "." + key];
            return _Values.TryGetValue(panel + "." + key, out value) ? value : null;
        }

        private void Set(string panel, string key, object value)
        {
            HttpContext context = HttpContext.Current;
            if (context != null && context.Session != null) context.Session[panel + "." + key] = value;
            else _Values[panel + "." + key] = value;
        }

        public string this[string panel, string key]
        {
            get { return (Get(panel, key) as string) ?? ""; }
            set { Set(panel, key, value); }
        }

        public void setValue(string panel, string key, VContexts value) { Set(panel, key, value); }

        public VContexts getVContexts(string panel, string key)
        {
            return (Get(panel, key) as VContexts) ?? new VContexts();
        }
    }

    /// <summary>
    /// Makes the panels of a screen: one, named after it.
    /// </summary>
    public class dbTab : BLogic
    {
        public string UID_CODE { get; set; }
        public WebPanels Panels { get; private set; }

        public void Create()
        {
            Panels = new WebPanels();
            Panels.Names.Add(UID_CODE);
        }
    }

    /// <summary>
    /// The captions of the labels (table ZZCAPTION); a label with none stands for itself.
    /// </summary>
    public class ZZCaptions
    {
        private VContexts _Captions = new VContexts();
        public string DbName { get; set; }

        public void LoadCaption()
        {
            foreach (VContexts row in new StreamContext(DbName).Rows("SELECT UID_CODE, LABEL_ID, CAPTION FROM ZZCAPTION"))
                _Captions[row["UID_CODE"] + "." + row["LABEL_ID"]] = row["CAPTION"];
        }

        public string Caption(string uid, string label)
        {
            return _Captions.ContainsKey(uid + "." + label) ? _Captions[uid + "." + label] : label;
        }
    }

    /// <summary>
    /// The user-defined fields of a screen (table ZZCDF), one row each.
    /// </summary>
    public class ZZCDF : BLogic
    {
        public string UID_CODE { get; set; }
        public List<VContexts> ZZCDFS { get; private set; }

        public void Process()
        {
            ZZCDFS = Trans.Rows("SELECT * FROM ZZCDF WHERE UID_CODE=? ORDER BY ORDINAL", UID_CODE);
        }
    }

    /// <summary>
    /// The list of a screen: its stored query (USQL_CODE) with the filters added, the rows with their
    /// Base64 keys, and the page of PageSize rows that holds Pointer_Value.
    /// </summary>
    public class WebCellsPanel : BLogic
    {
        private ZZQLite _Filter = new ZZQLite();
        internal Wxf Wxf = new Wxf();
        internal int First;

        public string ZZMUKI_EDITION { get; set; }
        public string Name { get; set; }
        public string UID_CODE { get; set; }
        public string USQL_CODE { get; set; }
        public string STATUS_CODE { get; set; }
        public bool IsRender { get; set; }
        public string DbName { get; set; }
        public int PageSize { get; set; }
        public bool WxfLook_Up { get; set; }
        public string VIEW_STATUS_CODE { get; set; }
        public string VIEW_STAGEU_CODE { get; set; }
        public string ZZEventArgs { get; set; }
        public string Pointer_Value { get; set; }
        public VContexts VIEW_STATUS = new VContexts();

        public void OnInit(HttpContext context) { }

        public void AddXWhereClause(string kind, string fields, string value)
        {
            _Filter.AddXWhereClause(kind, fields, value);
        }

        public void Process()
        {
            ZZSQLStatement statement = new ZZSQLStatement();
            statement.Trans = Trans;
            statement.Process(USQL_CODE);
            ZZQLite query = statement.oZZQLite;
            query.Clauses.AddRange(_Filter.Clauses);
            query.Make();
            QueryRows rows = new QueryRows(Trans);
            rows.CommandText = query.SQLStatement;
            rows.Open();
            Wxf.XDeclareStart();
            query.AttributeMappings.ForEach(Wxf.XDeclare);
            List<string> keys = Trans.Keys(query.AttributeMappings[0].TableName);
            for (; !rows.EOF; rows.MoveNext())
            {
                Wxf.AddNew();
                for (int i = 0; i < query.AttributeMappings.Count; i++)
                {
                    AttributeMapping map = query.AttributeMappings[i];
                    Wxf[map.Name] = rows[i];
                    if (keys.Contains(map.ColumnName))
                        Wxf.PK_DATA += (Wxf.PK_DATA == "" ? "" : "|") + ZZGeneral.Base64Encoder(map.ColumnName + "=" + rows[i]);
                }
                Wxf.Update();
            }
            rows.Close();
            First = PageSize > 0 ? Math.Max(Wxf.Keys.IndexOf(Pointer_Value), 0) / PageSize * PageSize : 0;
        }
    }

    /// <summary>
    /// Runs one event of a screen from ZZEventArgs, written EVENT or EVENT;CODE.
    /// </summary>
    public class BaseAction
    {
        public StreamContext Trans { get; set; }
        public string DbName { get; set; }
        public string ZZEventArgs { get; set; }
        public string ZZVIEW_STATUS_CODE { get; set; }

        public virtual void OnInit(HttpContext objHttpContext) { }
        public virtual void Render(HtmlTextWriter objTextWriter) { }
        public virtual void OnRetrieve(string cDefined_Code) { }
        public virtual void OnAddNew() { }
        public virtual void OnUpdate() { }
        public virtual void OnDelete() { }
        public virtual void OnDefault() { }
        public virtual void OnUserDef(string cAction_Code, string cDefined_Code) { }

        public virtual void Process()
        {
            string[] args = (ZZEventArgs ?? "").Split(';');
            string code = args.Length > 1 ? args[1] : "";
            switch (args[0])
            {
                case "":
                case "RETRIEVE": OnRetrieve(code); break;
                case "ADDNEW": OnAddNew(); break;
                case "UPDATE": OnUpdate(); break;
                case "DELETE": OnDelete(); break;
                case "DEFAULT": OnDefault(); break;
                default: OnUserDef(args[0], code); break;
            }
        }
    }
}
