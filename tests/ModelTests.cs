/*
 * Tests the model's add, update, delete, retrieve, lookup, default and search calls against a new
 * SQLite file for each test. Model opens a writeable context on that file and signs on a user, and
 * Term shapes the input entity. Results are read either from the exception codes that Codes joins
 * or straight from the table through Db.Execute. Add seeds rows through the model and commits
 * them; settings and defaults are inserted directly.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using Dot.StreamObject;
using Ixlelin.Framework.Business;
using Xunit;

namespace Ixlelin.UserPanel.Tests
{
    /// <summary>
    /// UID02127AM as the program joins it: a writeable context on a database made from the schema.
    /// </summary>
    public class ModelTests
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so every test gets its own database in the
        /// temp folder, named by a new GUID.
        /// </summary>
        private string _Path = Db.Create(Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db"));

        private UID02127AM Model(string logon = "ANN")
        {
            UID02127AM model = new UID02127AM();
            model.Trans = new StreamContext(_Path);
            // Trans and Writeable are set, and the logon goes in ZZLOGON_ID, before Initialize
            // runs; an empty logon is what EachCallNeedsALogon uses to get the rights codes.
            model.Trans.Writeable = true;
            model.ZZLOGON_ID = logon;
            model.Initialize();
            return model;
        }

        private static UID02127AE Term(string code, string name = "Net", decimal days = 0, bool flag = false)
        {
            return new UID02127AE { PMT_CODE = code, PMT_NAME01 = name, PMT_CR_DAY = days, PMT_AMS_BIT = flag };
        }

        private static string Codes(UID02127AE entity)
        {
            // Gives "" when the entity has no exceptions, which the tests use to mean success;
            // several codes come out comma-separated.
            return string.Join(",", entity.Exceptions.Select(x => x.Logistic));
        }

        private void Add(params string[] codes)
        {
            UID02127AM model = Model();
            foreach (string code in codes) model.AddNew(Term(code, "Term " + code));
            // Committing and closing lets the next Model() and Db.Execute read the rows.
            model.Trans.Commit();
            model.Trans.Close();
        }

        /// <summary>
        /// The code that Retrieves shows, or its exceptions' codes.
        /// </summary>
        private string Retrieve(string udef, string code = "", string lookup = null, string column = null)
        {
            XEventArgs args = new XEventArgs { UDEF_CODE = udef };
            if (lookup != null) args.Data = new NameValueCollection { { "LOOKUP_DATA", lookup }, { "LOOKUP_COLUMN_NAME", column } };
            UID02127AM model = Model();
            // Only the code is set on the input, with a blank name; UDEF_CODE picks the move, and
            // LOOKUP_DATA and LOOKUP_COLUMN_NAME carry the search text and column.
            UID02127AE entity = model.Retrieves(args, Term(code, ""));
            model.Trans.Close();
            return entity.Exceptions.Count > 0 ? Codes(entity) : entity.PMT_CODE;
        }

        [Fact]
        public void AddNewStoresATerm()
        {
            UID02127AM model = Model();
            // The code " N30 " is stored as "N30", the true flag as 1, and ZADD_USER takes the
            // logon ANN.
            UID02127AE entity = model.AddNew(Term(" N30 ", "Net 30", 30, true));
            model.Trans.Commit();
            Assert.Equal("Verified", entity.DATA_STATUS_CODE);
            Assert.Equal("N30|Net 30|30|1|ANN|1", Db.Execute(_Path,
                "SELECT PMT_CODE||'|'||PMT_NAME01||'|'||PMT_CR_DAY||'|'||PMT_AMS_BIT||'|'||ZADD_USER||'|'||(ZADD_DATE IS NOT NULL) FROM PMTCDTM"));
        }

        [Fact]
        public void AddNewRefusesADuplicateOrMissingData()
        {
            Add("N30");
            // The code is already stored, so DataExist; a blank code or a blank name each give
            // DataMiss.
            Assert.Equal("DataExist", Codes(Model().AddNew(Term("N30"))));
            Assert.Equal("DataMiss", Codes(Model().AddNew(Term("", "Net"))));
            Assert.Equal("DataMiss", Codes(Model().AddNew(Term("N60", ""))));
        }

        [Fact]
        public void UpdateStoresTheChange()
        {
            Add("N30");
            // Signing on as BOB shows that ZCHG_USER takes the updater, not ANN, who added the
            // row.
            UID02127AM model = Model("BOB");
            Assert.Equal("", Codes(model.Update(Term("N30", "Net thirty", 31, true))));
            model.Trans.Commit();
            Assert.Equal("Net thirty|31|1|BOB|1", Db.Execute(_Path,
                "SELECT PMT_NAME01||'|'||PMT_CR_DAY||'|'||PMT_AMS_BIT||'|'||ZCHG_USER||'|'||(ZCHG_DATE IS NOT NULL) FROM PMTCDTM"));
            Assert.Equal("DataNotFd", Codes(Model().Update(Term("N99"))));
        }

        [Fact]
        public void DeleteRemovesTheTerm()
        {
            Add("N30");
            UID02127AM model = Model();
            Assert.Equal("", Codes(model.Delete(Term("N30"))));
            model.Trans.Commit();
            // SQLite gives COUNT(*) as a 64-bit integer, hence 0L.
            Assert.Equal(0L, Db.Execute(_Path, "SELECT COUNT(*) FROM PMTCDTM"));
            Assert.Equal("DataNotFd", Codes(Model().Delete(Term("N30"))));
        }

        [Fact]
        public void RetrievesByCode()
        {
            Add("A", "B");
            Assert.Equal("B", Retrieve("", "B"));
        }

        [Fact]
        public void RetrievesMoveInCodeOrder()
        {
            // On an empty table FIRST gives DataBlank. After B, A and C are added, moves follow
            // code order: NEXT from B gives C, PREV from B gives A, and stepping past either end
            // gives DataEOF or DataBOF.
            Assert.Equal("DataBlank", Retrieve("FIRST"));
            Add("B", "A", "C");
            Assert.Equal("A", Retrieve("FIRST"));
            Assert.Equal("C", Retrieve("LAST"));
            Assert.Equal("C", Retrieve("NEXT", "B"));
            Assert.Equal("A", Retrieve("PREV", "B"));
            Assert.Equal("A", Retrieve("CANCEL", "B"));
            Assert.Equal("DataEOF", Retrieve("NEXT", "C"));
            Assert.Equal("DataBOF", Retrieve("PREV", "A"));
            // A ZZOrderByAsc setting of NO reverses the order, so FIRST gives C and NEXT from B
            // gives A.
            Db.Execute(_Path, "INSERT INTO ZZSETTING VALUES ('ZZOrderByAsc', 'NO')");
            Assert.Equal("C", Retrieve("FIRST"));
            Assert.Equal("A", Retrieve("NEXT", "B"));
        }

        [Fact]
        public void RetrievesLookUpTheFirstMatch()
        {
            Add("A1", "B1", "B2");
            Db.Execute(_Path, "UPDATE PMTCDTM SET PMT_NAME01 = 'Cash' WHERE PMT_CODE = 'B2'");
            // With column PMT_CODE the text B matches B1 and B2, and the first, B1, is shown; the
            // semicolon list searches both columns, and lowercase cas finds B2 by its name Cash.
            Assert.Equal("B1", Retrieve("LOOKUP", "", "B", "PMT_CODE"));
            Assert.Equal("B2", Retrieve("LOOKUP", "", "cas", ";PMTCDTM.PMT_CODE;PMTCDTM.PMT_NAME01"));
        }

        [Fact]
        public void DefaultFillsAStoredDefault()
        {
            Db.Execute(_Path, "INSERT INTO ZZDEFAULT VALUES ('UID02127A', 'PMT_CR_DAY', '45')");
            // The stored default 45 fills PMT_CR_DAY, while the name given through Term stays.
            UID02127AE entity = Model().Default(Term("N45"));
            Assert.Equal(45m, entity.PMT_CR_DAY);
            Assert.Equal("Net", entity.PMT_NAME01);
        }

        [Fact]
        public void SearchFiltersTheList()
        {
            Add("A1", "B1", "B2");
            XEventArgs args = new XEventArgs { Top = 10 };
            // T1 names the column to filter and V1 its text, so A1 is left out.
            args.Data["T1"] = "PMTCDTM.PMT_CODE";
            args.Data["V1"] = "B";
            Wxf wxf = Model().Search(args, Term("")).Wxf;
            Assert.Equal(new object[] { "B1", "B2" }, wxf.Rows.Select(r => r["PMT_CODE"]));
            Assert.Equal(new[] { "UE1UX0NPREU9QjE=", "UE1UX0NPREU9QjI=" }, wxf.Keys);
        }

        [Fact]
        public void EachCallNeedsALogon()
        {
            UID02127AM model = Model("");
            // With no logon each call fails with the code of its own right: access for Retrieves
            // and Search, add, update and delete for the others.
            Assert.Equal("NotAccessRight", Codes(model.Retrieves(new XEventArgs(), Term("A"))));
            Assert.Equal("NotAccessRight", Codes(model.Search(new XEventArgs(), Term("A"))));
            Assert.Equal("NotAddnewRight", Codes(model.AddNew(Term("A"))));
            Assert.Equal("NotUpdateRight", Codes(model.Update(Term("A"))));
            Assert.Equal("NotDeleteRight", Codes(model.Delete(Term("A"))));
        }
    }
}
