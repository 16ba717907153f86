/*
 * Runs whole page requests against a database file rebuilt before each test at the path the page
 * opens. Page builds an HttpContext whose query string carries every value, runs the page and
 * returns its HTML; Post adds the sign-on, postback flag, event and status. Value and List pick a
 * form field and the list's first column out of that HTML, and the asserts compare them with rows
 * seeded or read through Db.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using Mono.Data.Sqlite;
using Xunit;

namespace Ixlelin.UserPanel.Tests
{
    /// <summary>
    /// UID02127AUI as index.aspx joins it: OnInit with the request, Process, then Render.
    /// </summary>
    public class PageTests
    {
        /// <summary>
        /// xUnit makes a new instance per test, so this file is deleted and rebuilt from the schema
        /// before every test.
        /// </summary>
        private string _Path = Db.Create("App_Data/UID02127A.db");   // the DbName of web.config

        private void Add(params string[] codes)
        {
            foreach (string code in codes) Db.Execute(_Path, "INSERT INTO PMTCDTM (PMT_CODE, PMT_NAME01) VALUES (?, ?)", code, "Term " + code);
        }

        private static string Page(string query, HttpSessionStateContainer session = null)
        {
            // The response body goes to TextWriter.Null; only Render's output is kept.
            HttpContext context = new HttpContext(new HttpRequest("index.aspx", "http://127.0.0.1/User/UserPanel/UID02127A/index.aspx", query),
                new HttpResponse(TextWriter.Null));
            // A session is attached only when the caller gives one, as ActiveTabRestoresTheLookup
            // does to share state across two requests.
            if (session != null) SessionStateUtility.AddHttpSessionStateToContext(context, session);
            HttpContext.Current = context;
            UID02127AUI action = new UID02127AUI();
            action.OnInit(context);
            action.Process();
            StringWriter html = new StringWriter();
            action.Render(new HtmlTextWriter(html));
            return html.ToString();
        }

        /// <summary>
        /// A request of a signed-on user after the first: an event, its status and the posted fields.
        /// </summary>
        private static string Post(string events, string status, string fields = "", HttpSessionStateContainer session = null)
        {
            // events and status go in unencoded, so RETRIEVE;NEXT is sent as typed; with no fields
            // the query ends in a bare &.
            return Page("ZZLiveBlock=ANN&IsPostBack=1&ZZEventArgs=" + events + "&ZZEventStatus=" + status + "&" + fields, session);
        }

        private static string Value(string html, string field)
        {
            // The value must directly follow the name, as the inputs are written; a missing field
            // gives "" because a failed match's group is empty, and the value stays
            // HTML-attribute-encoded.
            return Regex.Match(html, "name=\"Txt_PMTCDTM_" + field + "\" value=\"([^\"]*)\"").Groups[1].Value;
        }

        private static string[] List(string html)
        {
            // Takes each row's first cell, right after its Open button:
            // "…</button></td><td>A</td>" gives "A".
            return Regex.Matches(html, "</button></td><td>([^<]*)</td>").Cast<Match>().Select(m => m.Groups[1].Value).ToArray();
        }

        [Fact]
        public void FirstOpenShowsTheFirstTerm()
        {
            Add("B", "A");
            // Rows come in code order, so A opens first though B was added first, and A's row is
            // the one marked current.
            string html = Page("ZZLiveBlock=ANN");
            Assert.Equal("A", Value(html, "PMT_CODE"));
            Assert.Equal(new[] { "A", "B" }, List(html));
            // The ; of the event is URL-encoded as %3b and each & of the formaction is written as
            // &amp;.
            Assert.Contains("<tr class=\"current\"><td><button type=\"submit\" formaction=\"?ZZEventArgs=RETRIEVE%3bPICKUP&amp;ZZEventStatus=VIEW&amp;ZZEventOpts=UE1UX0NPREU9QQ%3d%3d\">", html);
            Assert.Contains("UID02127A: NotAccessRight", Page(""));
        }

        [Fact]
        public void LinkOpensTheTerm()
        {
            Add("A", "B");
            Assert.Equal("B", Value(Page("ZZLiveBlock=ANN&lnk_PMTCDTM_PMT_CODE=B"), "PMT_CODE"));
        }

        [Fact]
        public void NewThenSaveNewStoresATerm()
        {
            // DEFAULT with status ADDNEW gives an empty, editable code box limited to 8
            // characters.
            Assert.Contains("name=\"Txt_PMTCDTM_PMT_CODE\" value=\"\" maxlength=\"8\"", Post("DEFAULT", "ADDNEW"));
            string html = Post("ADDNEW", "VIEW", "Txt_PMTCDTM_PMT_CODE=N30&Txt_PMTCDTM_PMT_NAME01=Net&Txt_PMTCDTM_PMT_CR_DAY=30&Txt_PMTCDTM_PMT_AMS_BIT=True");
            Assert.Equal("N30|Net|30|1", Db.Execute(_Path, "SELECT PMT_CODE||'|'||PMT_NAME01||'|'||PMT_CR_DAY||'|'||PMT_AMS_BIT FROM PMTCDTM"));
            Assert.Contains("name=\"ZZVIEW_STATUS_CODE\" value=\"VIEW\"", html);
            Assert.Contains("name=\"Txt_PMTCDTM_PMT_CODE\" value=\"N30\" readonly", html);
        }

        [Fact]
        public void SaveNewWithoutANameKeepsWhatWasTyped()
        {
            string html = Post("ADDNEW", "VIEW", "ZZVIEW_STATUS_CODE=ADDNEW&Txt_PMTCDTM_PMT_CODE=N30&Txt_PMTCDTM_PMT_CR_DAY=30");
            Assert.Equal("N30", Value(html, "PMT_CODE"));
            Assert.Equal("30", Value(html, "PMT_CR_DAY"));
            // The DataMiss error names the field, the typed code and days stay in the form, and no
            // row is stored.
            Assert.Contains("PMT_NAME01: DataMiss", html);
            Assert.Equal(0L, Db.Execute(_Path, "SELECT COUNT(*) FROM PMTCDTM"));
        }

        [Fact]
        public void SaveNewWhileAnotherUserSavesShowsTheFailure()
        {
            using (SqliteConnection other = new SqliteConnection("Data Source=" + _Path))
            using (SqliteCommand cmd = other.CreateCommand())
            {
                other.Open();
                // BEGIN IMMEDIATE takes SQLite's write lock and holds it while this connection
                // stays open, so the page's save cannot write.
                cmd.CommandText = "BEGIN IMMEDIATE";   // the page waits 30 seconds for this lock, then fails
                cmd.ExecuteNonQuery();
                string html = Post("ADDNEW", "VIEW", "ZZVIEW_STATUS_CODE=ADDNEW&Txt_PMTCDTM_PMT_CODE=N30&Txt_PMTCDTM_PMT_NAME01=Net");
                Assert.Contains("<li>UID02127A: The database file is locked", html);
            }
            // Disposing the other connection ends its transaction without a commit, and the count
            // shows the page stored nothing.
            Assert.Equal(0L, Db.Execute(_Path, "SELECT COUNT(*) FROM PMTCDTM"));
        }

        [Fact]
        public void EditThenSaveChangesStoresTheChange()
        {
            Add("A");
            // maxlength shows the name box is editable, where a view would write readonly.
            Assert.Contains("name=\"Txt_PMTCDTM_PMT_NAME01\" value=\"Term A\" maxlength", Post("RETRIEVE", "UPDATE", "Txt_PMTCDTM_PMT_CODE=A"));
            Post("UPDATE", "VIEW", "Txt_PMTCDTM_PMT_CODE=A&Txt_PMTCDTM_PMT_NAME01=Cash&Txt_PMTCDTM_PMT_CR_DAY=7");
            // ZCHG_USER is ANN, the ZZLiveBlock value that every Post sends.
            Assert.Equal("Cash|7|ANN", Db.Execute(_Path, "SELECT PMT_NAME01||'|'||PMT_CR_DAY||'|'||ZCHG_USER FROM PMTCDTM"));
        }

        [Fact]
        public void DeleteShowsTheNextTerm()
        {
            Add("A", "B");
            Assert.Equal("B", Value(Post("DELETE", "VIEW", "Txt_PMTCDTM_PMT_CODE=A"), "PMT_CODE"));
            Assert.Equal(1L, Db.Execute(_Path, "SELECT COUNT(*) FROM PMTCDTM"));
        }

        [Fact]
        public void NextAndPrevMoveTheForm()
        {
            Add("A", "B", "C");
            Assert.Equal("C", Value(Post("RETRIEVE;NEXT", "VIEW", "Txt_PMTCDTM_PMT_CODE=B"), "PMT_CODE"));
            Assert.Equal("A", Value(Post("RETRIEVE;PREV", "VIEW", "Txt_PMTCDTM_PMT_CODE=B"), "PMT_CODE"));
        }

        [Fact]
        public void LookupShowsTheFirstMatchAndFiltersTheList()
        {
            Add("A1", "B1", "B2");
            // With ZZLOOKUP_ANY_COLUMN as the field, text B shows B1, the first match, and the
            // list keeps only B1 and B2.
            string html = Post("RETRIEVE;LOOKUP", "VIEW", "Txt_Quick_Data=B&Txt_Quick_Field=ZZLOOKUP_ANY_COLUMN");
            Assert.Equal("B1", Value(html, "PMT_CODE"));
            Assert.Equal(new[] { "B1", "B2" }, List(html));
        }

        [Fact]
        public void PickupOpensTheRow()
        {
            Add("A", "B");
            // Index 1 takes the second row's key, B's, since rows are in code order; it is copied
            // still URL-encoded and is decoded once when posted back in the query string.
            string key = Regex.Matches(Page("ZZLiveBlock=ANN"), "PICKUP&amp;ZZEventStatus=VIEW&amp;ZZEventOpts=([^\"]*)")[1].Groups[1].Value;
            Assert.Equal("B", Value(Post("RETRIEVE;PICKUP", "VIEW", "ZZEventOpts=" + key), "PMT_CODE"));
        }

        [Fact]
        public void ActiveTabRestoresTheLookup()
        {
            Add("A1", "B1", "B2");
            HttpSessionStateContainer session = new HttpSessionStateContainer("S1", new SessionStateItemCollection(), new HttpStaticObjectsCollection(),
                20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false);
            Post("RETRIEVE;LOOKUP", "VIEW", "Txt_Quick_Data=B2", session);
            // This request posts no lookup fields, yet the form, the lookup box and the list all
            // still show B2.
            string html = Post("RETRIEVE;ACTIVETAB", "VIEW", "", session);
            Assert.Equal("B2", Value(html, "PMT_CODE"));
            Assert.Contains("name=\"Txt_Quick_Data\" value=\"B2\"", html);
            Assert.Equal(new[] { "B2" }, List(html));
        }

        [Fact]
        public void UserDefinedFieldShowsWithItsCaption()
        {
            Db.Execute(_Path, "INSERT INTO ZZCDF (UID_CODE, CDF_CODE, CDF_NAME01, ORDINAL) VALUES ('UID02127A', 'REGION', 'Region', 104000)");
            Assert.Contains("<tr><td>Region</td><td><input name=\"Txt_CDF_REGION\"", Page("ZZLiveBlock=ANN"));
        }

        [Fact]
        public void FunctionAndPrintButtonsShow()
        {
            // Both rows reach the toolbar after Cancel, in this order, each posting its EVENTS
            // with status VIEW and empty options.
            Db.Execute(_Path, "INSERT INTO ZZBTNS (BTNS_CODE, BTN_CLASS_CODE, CAPTION, EVENTS) VALUES ('UID02127A_FUNS', 'FUNS', 'Files', 'VFS'),"
                + " ('ADVANCE', 'PRINT', 'Print', 'PRINT;LIST')");
            string html = Page("ZZLiveBlock=ANN");
            Assert.Contains(">Cancel</button><button type=\"submit\" formaction=\"?ZZEventArgs=VFS&amp;ZZEventStatus=VIEW&amp;ZZEventOpts=\">Files</button>"
                + "<button type=\"submit\" formaction=\"?ZZEventArgs=PRINT%3bLIST&amp;ZZEventStatus=VIEW&amp;ZZEventOpts=\">Print</button>", html);
        }

        [Fact]
        public void UnknownEventKeepsTheRecordShown()
        {
            Add("A", "B");
            // An event the page does not act on leaves the posted code and the typed name in the
            // form.
            string html = Post("PRINT;X", "VIEW", "Txt_PMTCDTM_PMT_CODE=B&Txt_PMTCDTM_PMT_NAME01=Typed");
            Assert.Equal("B|Typed", Value(html, "PMT_CODE") + "|" + Value(html, "PMT_NAME01"));
        }
    }
}
