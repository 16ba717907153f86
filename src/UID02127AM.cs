/*
 * Business logic for records in the PMTCDTM table, keyed by PMT_CODE. It covers validation,
 * defaults, a grid search, record-by-record navigation, and add, update and delete. Initialize
 * copies the inherited ZZLiveBlock, Trans and ZZLOGON_ID into the helper objects, and every other
 * method relies on those helpers, so Initialize must run first. Each public operation first checks
 * the user's right on function "UID02127A" through _DocsPermission. Failures are not thrown: each
 * one adds a LogisticException to the entity's Exceptions list, and the same entity is returned
 * for the caller to inspect. Retrieves, Update and Delete build a CriteriaRetrieve condition that
 * _DataPermission extends before Trans runs it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dot.StreamObject;
using Ixlelin.Framework;
using Ixlelin.Framework.Business;
using Ixlelin.Framework.Util;
using Ixlelin.Entity;

namespace Ixlelin.UserPanel
{
    /// <summary>
    /// 系统參數設定
    /// </summary>
    public class UID02127AM : BLogic
    {
        /// <summary>
        /// Used as the source tag for the ZZTrace.Debug calls in Retrieves.
        /// </summary>
        private const string ZFILE_NAME = "UID02127AM"; //檔案名稱
        private const string IXLELIN_EDITION = "MIN";
        /// <summary>
        /// Update and Delete assign this field, while Retrieves declares a local variable of the
        /// same name that hides it.
        /// </summary>
        private CriteriaRetrieve objRetrieveEntity;
        private List<EntityObject> objEntityContainer;
        /// <summary>
        /// This condition is shared and is rebuilt by Retrieves, Update and Delete before each use,
        /// so no filter carries over from one call to the next.
        /// </summary>
        private Condition objCondition;

        /// <summary>
        /// Looks up default values by column name for Default, scoped by the UID_CODE set in the
        /// constructor.
        /// </summary>
        private ZZDefault objDefault = new ZZDefault();
        /// <summary>
        /// Data-level permission for table PMTCDTM. It adds row filters to queries and supplies the
        /// security codes stamped onto new rows.
        /// </summary>
        private ZZDataPermission _DataPermission = new ZZDataPermission();
        /// <summary>
        /// Function-level rights (ACCESS, ADDNEW, UPDATE, DELETE) are checked against function code
        /// "UID02127A".
        /// </summary>
        private ZZDocsPermission _DocsPermission = new ZZDocsPermission();
        /// <summary>
        /// Supplies the ZZOrderByAsc setting that decides the navigation sort direction in
        /// Retrieves.
        /// </summary>
        private ZZSetting _Setting = new ZZSetting();
        private Ixlelin.Framework.Util.XConvert _Convert = new Ixlelin.Framework.Util.XConvert();

        #region [ Predefined - Public methods ]
        public UID02127AM()
        {
            // Set in the constructor so the defaults lookup is scoped before Initialize or Default
            // runs.
            objDefault.UID_CODE = "UID02127A";
        }
        //初始化
        public void Initialize()
        {
            // The helpers hold their own references to the transaction and logon, so they only see
            // the context that exists when this method runs.
            objDefault.ZZLiveBlock = ZZLiveBlock;
            objDefault.Trans = Trans;
            objDefault.ZZLOGON_ID = ZZLOGON_ID;

            _Convert.ZZLiveBlock = ZZLiveBlock;
            _Convert.Trans = Trans;
            _DataPermission.ZZLiveBlock = ZZLiveBlock;
            _DataPermission.Trans = Trans;
            _DataPermission.TABLE_NAME = "PMTCDTM";
            _DataPermission.ZZLOGON_ID = ZZLOGON_ID;
            // Loads the user's access authorisation for PMTCDTM. AddNew calls DataAccessRight
            // again before reading ACCESS_AUTH.
            _DataPermission.DataAccessRight();

            _DocsPermission.ZZLiveBlock = ZZLiveBlock;
            _DocsPermission.Trans = Trans;
            _Setting.ZZLOGON_ID = this.ZZLOGON_ID;
            _Setting.Trans = this.Trans;
        }
        /// <summary>
        /// Verify處理  
        /// </summary>
        /// <param name="_Entity"></param>
        /// <returns></returns>
        public UID02127AE Verify(UID02127AE _Entity)
        {
            // Trimming before the empty check makes a code of only spaces count as missing.
            // PMT_CODE must not be null, because Trim is called on it directly.
            _Entity.PMT_CODE = _Entity.PMT_CODE.Trim();
            if (Util.IsNullOrEmpty(_Entity.PMT_CODE))
                _Entity.Exceptions.Add(new LogisticException("PMT_CODE", "DataMiss", ""));

            // PMT_NAME01 is checked but not trimmed. Both checks always run, so an entity missing
            // both fields gets two DataMiss exceptions.
            if (Util.IsNullOrEmpty(_Entity.PMT_NAME01))
                _Entity.Exceptions.Add(new LogisticException("PMT_NAME01", "DataMiss", ""));

            // Returns the same instance it received, with any new exceptions appended. Callers
            // check Exceptions.Count to see whether it passed.
            return _Entity;
        }
        /// <summary>
        /// Verify處理(批次)  
        /// </summary>
        /// <param name="_Entitys"></param>
        /// <returns></returns>
        public List<UID02127AE> Verify(List<UID02127AE> _Entitys)
        {
            // Builds a new list that holds the same entity instances in input order. An empty
            // input gives an empty list.
            List<UID02127AE> _Container = new List<UID02127AE>();
            foreach (UID02127AE entity in _Entitys)
            {
                _Container.Add(Verify(entity));
            }
            return _Container;
        }
        /// <summary>
        /// Default
        /// </summary>
        /// <param name="_Entity"></param>
        /// <returns></returns>
        public UID02127AE Default(UID02127AE _Entity)
        {
            // Each field goes through objDefault.getDefault, keyed by its column name and passed
            // its current value. The result replaces the field.
            _Entity.PMT_CODE = objDefault.getDefault("PMT_CODE", _Entity.PMT_CODE);
            _Entity.PMT_NAME01 = objDefault.getDefault("PMT_NAME01", _Entity.PMT_NAME01);
            _Entity.PMT_CR_DAY = objDefault.getDefault("PMT_CR_DAY", _Entity.PMT_CR_DAY);
            _Entity.PMT_AMS_BIT = objDefault.getDefault("PMT_AMS_BIT", _Entity.PMT_AMS_BIT);

            return _Entity;
        }
        /// <summary>
        /// Default(批次)
        /// </summary>
        /// <param name="_Entitys"></param>
        /// <returns></returns>
        public List<UID02127AE> Default(List<UID02127AE> _Entitys)
        {
            // Batch form. It returns a new list of the same instances after defaulting each one.
            List<UID02127AE> _Container = new List<UID02127AE>();
            foreach (UID02127AE entity in _Entitys)
            {
                _Container.Add(Default(entity));
            }
            return _Container;
        }
        /// <summary>
        /// Search
        /// </summary>
        /// <param name="objEventArgs"></param>
        /// <param name="_Entity"></param>
        /// <returns></returns>
        public UID02127AE Search(XEventArgs objEventArgs, UID02127AE _Entity)
        {
            // Without the ACCESS right, the entity comes back with an exception and its Wxf is
            // left unassigned.
            if (!_DocsPermission.AccessRight("UID02127A", ZZLOGON_ID, "ACCESS"))
            {
                _Entity.Exceptions.Add(new LogisticException("UID02127A", "NotAccessRight", ""));
                return _Entity;
            }
            ZZSQLStatement objZZSQLStatement = new ZZSQLStatement();
            objZZSQLStatement.Trans = Trans;
            objZZSQLStatement.UID_CODE = "UID02127A";
            objZZSQLStatement.ZZLiveBlock = ZZLiveBlock;
            // Fetches one row more than the requested page so the caller can tell whether more
            // rows exist. For example, Top 20 fetches up to 21 rows.
            objZZSQLStatement.Restrict = objEventArgs.Top + 1;   // for EOF
            objZZSQLStatement.Process("QID02127A");
            ZZQLite queryZZQLite = objZZSQLStatement.oZZQLite;

            // Adds up to three filter pairs from the event data: keys T1/V1, T2/V2 and T3/V3.
            queryZZQLite.AddXWhereClause("", objEventArgs.Data["T1"], objEventArgs.Data["V1"]);
            queryZZQLite.AddXWhereClause("", objEventArgs.Data["T2"], objEventArgs.Data["V2"]);
            queryZZQLite.AddXWhereClause("", objEventArgs.Data["T3"], objEventArgs.Data["V3"]);

            queryZZQLite.Make();

            QueryRows qr = new QueryRows(Trans);
            qr.CommandText = queryZZQLite.SQLStatement;
            qr.Top = 10;   // Default is 10 when not finding "TOP 10"
            qr.Open();

            Wxf wxf = new Wxf();
            // Wxf columns must be fully declared before any row is added. The order is
            // XDeclareStart, one XDeclare per mapped attribute, then XDeclareFinal.
            wxf.XDeclareStart();

            foreach (AttributeMapping map in queryZZQLite.AttributeMappings)
            {
                wxf.XDeclare(map);
            }
            wxf.XDeclareFinal();

            // Looked up once per column of each row to find out whether that column belongs to its
            // table's primary key.
            ZZCOLUMN objColumn = new ZZCOLUMN();
            objColumn.Trans = this.Trans;

            // Row key built from the primary-key columns. Each is Base64-encoded as "COLUMN=value"
            // and the parts are joined with "|". For example, key columns A=1 and B=2 give
            // Base64("A=1")|Base64("B=2").
            string gid;
            while (!qr.EOF)
            {
                gid = "";
                wxf.AddNew();
                // Columns are read by position, so AttributeMappings must list columns in the same
                // order as the generated SELECT.
                int i = 0;
                foreach (AttributeMapping map in queryZZQLite.AttributeMappings)
                {
                    object colx = qr[i];
                    wxf[map.Name] = colx;

                    objColumn.getDefault(map.TableName, map.ColumnName);
                    if (objColumn.PK_COLUMN_BIT)
                    {
                        if (gid != "") gid += "|";
                        gid += ZZGeneral.Base64Encoder(map.ColumnName + "=" + colx);
                    }
                    i++;
                }
                wxf.PK_DATA = gid;
                // Commits the filled row, including its PK_DATA key, into wxf before the reader
                // advances.
                wxf.Update();
                qr.MoveNext();
            }

            qr.Close();

            _Entity.Wxf = wxf;
            return _Entity;
        }
        /// <summary>
        /// Retrieves
        /// </summary>
        /// <param name="objEventArgs"></param>
        /// <param name="_Entity"></param>
        /// <returns></returns>
        public UID02127AE Retrieves(XEventArgs objEventArgs, UID02127AE _Entity)
        {
            // Fetches at most Top rows for the chosen navigation mode and copies the first one
            // into the entity.
            if (!_DocsPermission.AccessRight("UID02127A", ZZLOGON_ID, "ACCESS"))
            {
                _Entity.Exceptions.Add(new LogisticException("UID02127A", "NotAccessRight", ""));
                return _Entity;
            }

            List<UID02127AE> objEntitys = new List<UID02127AE>();

            // This local variable hides the field of the same name, so Update and Delete never see
            // this query.
            CriteriaRetrieve objRetrieveEntity = new CriteriaRetrieve(typeof(PMTCDTMEntity));
            //top N
            objRetrieveEntity.Top = objEventArgs.Top;

            objCondition = objRetrieveEntity.NewCondition();

            // The sort direction comes from this setting. LAST and PREV reverse it, so the first
            // row returned is the closest one in the opposite direction.
            bool z_OrderByAsc = _Setting.getBoolean("ZZOrderByAsc", "YES");
            switch (objEventArgs.UDEF_CODE)
            {
                case "FIRST":
                    {
                        objRetrieveEntity.OrderBy("PMT_CODE", z_OrderByAsc);
                        break;
                    }
                case "LAST":
                    {
                        objRetrieveEntity.OrderBy("PMT_CODE", !z_OrderByAsc);
                        break;
                    }
                case "NEXT":
                    {
                        // NEXT uses P_DATA as its anchor when it is set, and otherwise uses the
                        // current PMT_CODE. For example, with ascending order and anchor "B", the
                        // filter is PMT_CODE > "B" sorted ascending, so row 0 is the next code
                        // after "B".
                        if (_Entity.P_DATA == "")
                        {
                            if (z_OrderByAsc)
                                objCondition.GreaterThan("PMT_CODE", _Entity.PMT_CODE);
                            else
                                objCondition.LessThan("PMT_CODE", _Entity.PMT_CODE); //下一筆
                        }
                        else
                        {
                            if (z_OrderByAsc)
                                objCondition.GreaterThan("PMT_CODE", _Entity.P_DATA);
                            else
                                objCondition.LessThan("PMT_CODE", _Entity.P_DATA); //下一筆
                        }
                        objRetrieveEntity.OrderBy("PMT_CODE", z_OrderByAsc);
                        break;
                    }
                // For example, with ascending order and PMT_CODE "B", the filter is PMT_CODE < "B"
                // sorted descending, so row 0 is the nearest earlier code.
                case "PREV":
                    {
                        if (z_OrderByAsc)
                            objCondition.LessThan("PMT_CODE", _Entity.PMT_CODE);
                        else
                            objCondition.GreaterThan("PMT_CODE", _Entity.PMT_CODE); //上一筆

                        objRetrieveEntity.OrderBy("PMT_CODE", !z_OrderByAsc);
                        break;
                    }
                case "CANCEL":
                    {
                        objRetrieveEntity.OrderBy("PMT_CODE", z_OrderByAsc); //「取消」
                        break;
                    }
                // LOOKUP builds one expression per column name in the ';'-separated
                // LOOKUP_COLUMN_NAME, all matched against LOOKUP_DATA.
                case "LOOKUP":
                    ZZTrace.Debug(ZFILE_NAME, "...LOOKUP_COLUMN_NAME...[" + objEventArgs.Data["LOOKUP_COLUMN_NAME"]);
                    ZZTrace.Debug(ZFILE_NAME, "...LOOKUP_DATA...[" + objEventArgs.Data["LOOKUP_DATA"]);
                    string z_LOOKUP_COLUMN_NAME = objEventArgs.Data["LOOKUP_COLUMN_NAME"];
                    string z_LOOKUP_DATA = objEventArgs.Data["LOOKUP_DATA"];
                    // The appended ';' means Split always yields a trailing empty element. For
                    // example, "PMT_CODE" becomes ["PMT_CODE", ""], and the loop visits both.
                    z_LOOKUP_COLUMN_NAME += ";";

                    string[] column_name = z_LOOKUP_COLUMN_NAME.Split(';');
                    for (int i = 0; i < column_name.Length; i++)
                    {
                        string z_column_name = column_name[i];
                        // When the event data has more than one entry, each column gets its own
                        // sub-condition from NewCondition. Otherwise the expressions are added
                        // straight to objCondition.
                        if (objEventArgs.Data.Count > 1)
                        {
                            Condition zCondition = objCondition.NewCondition();
                            zCondition.Expression(z_column_name, z_LOOKUP_DATA);
                        }
                        else
                            objCondition.Expression(z_column_name, z_LOOKUP_DATA);
                    }
                    objRetrieveEntity.OrderBy("PMT_CODE", z_OrderByAsc);
                    break;

                // Matches PMT_CODE exactly when it is non-empty. An empty code adds no filter, so
                // the first row in sort order comes back.
                case "ACTIVETAB":
                    if (_Entity.PMT_CODE != "") objCondition.Equals("PMT_CODE", _Entity.PMT_CODE);
                    objRetrieveEntity.OrderBy("PMT_CODE", z_OrderByAsc);
                    break;
                // Same as ACTIVETAB: an exact PMT_CODE match when one is given, otherwise the
                // first row in sort order.
                default:
                    if (_Entity.PMT_CODE != "") objCondition.Equals("PMT_CODE", _Entity.PMT_CODE);
                    objRetrieveEntity.OrderBy("PMT_CODE", z_OrderByAsc);
                    break;
            }
            // Applied after the switch, so the permission filter is added to whatever condition
            // the navigation mode built.
            _DataPermission.AccessCondition(objCondition);

            // The query returns at most Top rows, but only the first row is used below.
            List<PMTCDTMEntity> objContainer = Trans.RetrieveEntitys<PMTCDTMEntity>(objRetrieveEntity);

            ZZTrace.Debug(ZFILE_NAME, "...123456...[" + objContainer.Count);
            // When nothing is found, the result depends on the mode. NEXT gives DataEOF, PREV
            // gives DataBOF, and FIRST or LAST give DataBlank. LOOKUP and ACTIVETAB stay silent.
            // CANCEL only marks the entity Verified, and any other mode leaves the entity
            // unchanged.
            if (objContainer.Count == 0 && objEventArgs.UDEF_CODE == "NEXT")
            {
                _Entity.Exceptions.Add(new LogisticException("PMT_CODE", "DataEOF", "DataEOF"));
                return _Entity;
            }
            else if (objContainer.Count == 0 && objEventArgs.UDEF_CODE == "PREV")
            {
                _Entity.Exceptions.Add(new LogisticException("PMT_CODE", "DataBOF", "DataBOF"));
                return _Entity;
            }
            else if (objContainer.Count == 0 && (objEventArgs.UDEF_CODE == "FIRST" || objEventArgs.UDEF_CODE == "LAST"))
            {
                _Entity.Exceptions.Add(new LogisticException("PMT_CODE", "DataBlank", "DataBlank"));
                return _Entity;
            }
            else if (objContainer.Count == 0 && objEventArgs.UDEF_CODE == "LOOKUP")
            {
                //查詢開窗無資料不回傳例外訊息
            }
            else if (objContainer.Count == 0 && objEventArgs.UDEF_CODE == "ACTIVETAB")
            {
                //keychange & query 無資料不回傳例外訊息
            }
            else if (objContainer.Count == 0)
            {
                if (objEventArgs.UDEF_CODE == "CANCEL")
                {
                    // After a cancel with no rows, the entity is marked Verified without copying
                    // any data into it.
                    _Entity.DATA_STATUS_CODE = "Verified";
                }
            }
            else
            {
                // The first row is in mode-specific sort order, so it is the target record for
                // FIRST, LAST, NEXT and PREV alike.
                PMTCDTMEntity objEntity = objContainer[0];

                // The flag is set on the ZZTrace type itself, so debug logging stays switched on
                // after this call returns.
                ZZTrace.IXLELIN_DEBUG_LOG = true;
                _Entity.PMT_CODE = objEntity.PMT_CODE;
                _Entity.PMT_NAME01 = objEntity.PMT_NAME01;
                _Entity.PMT_CR_DAY = objEntity.PMT_CR_DAY;
                _Entity.PMT_AMS_BIT = objEntity.PMT_AMS_BIT;
                // Audit dates are stored as DateTime and are converted to strings through _Convert
                // for the U-prefixed display fields.
                _Entity.UZADD_DATE = _Convert.ToDateTimeString(objEntity.ZADD_DATE);
                _Entity.UZADD_USER = objEntity.ZADD_USER;
                _Entity.UZCHG_DATE = _Convert.ToDateTimeString(objEntity.ZCHG_DATE);
                _Entity.UZCHG_USER = objEntity.ZCHG_USER;
                _Entity.USECURITY_CODE1 = objEntity.ZSECURITY_CODE1;
                _Entity.USECURITY_CODE2 = objEntity.ZSECURITY_CODE2;
                _Entity.USECURITY_CODE3 = objEntity.ZSECURITY_CODE3;
                _Entity.USECURITY_CODE4 = objEntity.ZSECURITY_CODE4;
                _Entity.USECURITY_CODE5 = objEntity.ZSECURITY_CODE5;
                _Entity.USECURITY_CODE6 = objEntity.ZSECURITY_CODE6;
                _Entity.DATA_STATUS_CODE = "Verified";
            }


            return _Entity;
        }
        /// <summary>
        /// Add
        /// </summary>
        /// <param name="_Entity"></param>
        /// <returns></returns>
        public UID02127AE AddNew(UID02127AE _Entity)
        {
            // Adding requires the ADDNEW right. ATVT_CODE is set before Verify runs, and any
            // validation error stops the add before the database is touched.
            if (!_DocsPermission.AccessRight("UID02127A", ZZLOGON_ID, "ADDNEW"))
            {
                _Entity.Exceptions.Add(new LogisticException("UID02127A", "NotAddnewRight", ""));
                return _Entity;
            }

            _Entity.ATVT_CODE = "ADDNEW";
            _Entity = Verify(_Entity);
            if (_Entity.Exceptions.Count > 0) return _Entity;

            PMTCDTMEntity objEntity = new PMTCDTMEntity();
            ZZHDKeyLib objZZHDKeyLib = new ZZHDKeyLib();
            objZZHDKeyLib.Trans = this.Trans;

            objEntity.PMT_CODE = _Entity.PMT_CODE;
            // Loads by the key fields set on objEntity. Verified being true means a row with this
            // PMT_CODE already exists, so the add is refused with DataExist.
            Trans.RetrieveEntity(objEntity); //key

            if (objEntity.Verified)
            {
                _Entity.Exceptions.Add(new LogisticException("PMT_CODE", "DataExist", _Entity.PMT_CODE));
                return _Entity;
            }

            // Only the creation audit fields are set, so the change date and user stay at whatever
            // values a new PMTCDTMEntity holds.
            objEntity.ZADD_DATE = System.DateTime.Now;
            objEntity.ZADD_USER = ZZLOGON_ID;

            // Re-reads the user's access authorisation so the six security codes and the right
            // stamped on the new row reflect the current logon.
            _DataPermission.TABLE_NAME = "PMTCDTM";
            _DataPermission.DataAccessRight();
            objEntity.ZSECURITY_CODE1 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE1");
            objEntity.ZSECURITY_CODE2 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE2");
            objEntity.ZSECURITY_CODE3 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE3");
            objEntity.ZSECURITY_CODE4 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE4");
            objEntity.ZSECURITY_CODE5 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE5");
            objEntity.ZSECURITY_CODE6 = _DataPermission.ACCESS_AUTH.getValue("SECURITY_CODE6");
            objEntity.ZSECURITY_RIGHT = _DataPermission.ACCESS_AUTH.getInteger("SECURITY_RIGHT");

            // Echoes the audit and security values back to the caller before the save.
            _Entity.UZADD_DATE = _Convert.ToDateTimeString(objEntity.ZADD_DATE);
            _Entity.UZADD_USER = objEntity.ZADD_USER;
            _Entity.UZCHG_DATE = _Convert.ToDateTimeString(objEntity.ZCHG_DATE);
            _Entity.UZCHG_USER = objEntity.ZCHG_USER;
            _Entity.USECURITY_CODE1 = objEntity.ZSECURITY_CODE1;
            _Entity.USECURITY_CODE2 = objEntity.ZSECURITY_CODE2;
            _Entity.USECURITY_CODE3 = objEntity.ZSECURITY_CODE3;
            _Entity.USECURITY_CODE4 = objEntity.ZSECURITY_CODE4;
            _Entity.USECURITY_CODE5 = objEntity.ZSECURITY_CODE5;
            _Entity.USECURITY_CODE6 = objEntity.ZSECURITY_CODE6;

            // Copies the business fields last, then persists. DATA_STATUS_CODE becomes Verified
            // only after SaveChanges returns.
            objEntity.PMT_CODE = _Entity.PMT_CODE;
            objEntity.PMT_NAME01 = _Entity.PMT_NAME01;
            objEntity.PMT_CR_DAY = _Entity.PMT_CR_DAY;
            objEntity.PMT_AMS_BIT = _Entity.PMT_AMS_BIT;
            Trans.SaveChanges(objEntity);

            _Entity.DATA_STATUS_CODE = "Verified";

            return _Entity;
        }
        /// <summary>
        /// Update
        /// </summary>
        /// <param name="_Entity"></param>
        /// <returns></returns>
        public UID02127AE Update(UID02127AE _Entity)
        {
            // Updating requires the UPDATE right.
            if (!_DocsPermission.AccessRight("UID02127A", ZZLOGON_ID, "UPDATE"))
            {
                _Entity.Exceptions.Add(new LogisticException("UID02127A", "NotUpdateRight", ""));
                return _Entity;
            }

            _Entity.ATVT_CODE = "UPDATE";

            // Verify still runs after this check and tests the code again. An empty PMT_CODE
            // therefore produces a DataMiss from both checks before the early return.
            if (_Entity.PMT_CODE == "") _Entity.Exceptions.Add(new LogisticException("PMT_CODE", "DataMiss", ""));

            //verify
            _Entity = Verify(_Entity);
            if (_Entity.Exceptions.Count > 0) return _Entity;

            // Rebuilds the shared fields as a single-key lookup on PMT_CODE.
            objRetrieveEntity = new CriteriaRetrieve(typeof(PMTCDTMEntity));
            objCondition = objRetrieveEntity.NewCondition();
            objCondition.Equals("PMT_CODE", _Entity.PMT_CODE);

            // The filter from UpdateCondition becomes part of the lookup, so only a row matching
            // both the code and that condition is loaded for change.
            _DataPermission.UpdateCondition(objCondition);
            EntityObject objEntityObject = Trans.RetrieveEntity(objRetrieveEntity);
            if (objEntityObject != null)
            {
                PMTCDTMEntity objEntity = (PMTCDTMEntity)objEntityObject;
                //「修改」資料
                if (objEntity.Verified)
                {
                    // The change audit is stamped on every update, while the creation date and
                    // user stay as stored.
                    objEntity.ZCHG_DATE = System.DateTime.Now;
                    objEntity.ZCHG_USER = ZZLOGON_ID;
                    objEntity.PMT_CODE = _Entity.PMT_CODE;
                    objEntity.PMT_NAME01 = _Entity.PMT_NAME01;
                    objEntity.PMT_CR_DAY = _Entity.PMT_CR_DAY;
                    objEntity.PMT_AMS_BIT = _Entity.PMT_AMS_BIT;
                    // Persists the row. The stored audit and security values are then echoed back
                    // so the caller sees what the database holds.
                    Trans.SaveChanges(objEntity);

                    _Entity.UZADD_DATE = _Convert.ToDateTimeString(objEntity.ZADD_DATE);
                    _Entity.UZADD_USER = objEntity.ZADD_USER;
                    _Entity.UZCHG_DATE = _Convert.ToDateTimeString(objEntity.ZCHG_DATE);
                    _Entity.UZCHG_USER = objEntity.ZCHG_USER;
                    _Entity.USECURITY_CODE1 = objEntity.ZSECURITY_CODE1;
                    _Entity.USECURITY_CODE2 = objEntity.ZSECURITY_CODE2;
                    _Entity.USECURITY_CODE3 = objEntity.ZSECURITY_CODE3;
                    _Entity.USECURITY_CODE4 = objEntity.ZSECURITY_CODE4;
                    _Entity.USECURITY_CODE5 = objEntity.ZSECURITY_CODE5;
                    _Entity.USECURITY_CODE6 = objEntity.ZSECURITY_CODE6;
                    _Entity.DATA_STATUS_CODE = "Verified";
                    return _Entity;
                }
                else
                {
                    // A row object came back but was not verified, which is reported the same way
                    // as no row at all.
                    _Entity.Exceptions.Add(new LogisticException("PMT_CODE", "DataNotFd", ""));
                    return _Entity;
                }


            }
            else
            {
                _Entity.Exceptions.Add(new LogisticException("PMT_CODE", "DataNotFd", ""));
            }

            return _Entity;
        }
        /// <summary>
        /// Delete
        /// </summary>
        /// <param name="_Entity"></param>
        /// <returns></returns>
        public UID02127AE Delete(UID02127AE _Entity)
        {
            // Deleting requires the DELETE right. The key is checked directly here, and Verify is
            // not called.
            if (!_DocsPermission.AccessRight("UID02127A", ZZLOGON_ID, "DELETE"))
            {
                _Entity.Exceptions.Add(new LogisticException("UID02127A", "NotDeleteRight", ""));
                return _Entity;
            }

            _Entity.ATVT_CODE = "DELETE";

            if (_Entity.PMT_CODE == "")
            {
                _Entity.Exceptions.Add(new LogisticException("PMT_CODE", "DataMiss", ""));
                return _Entity;
            }

            objRetrieveEntity = new CriteriaRetrieve(typeof(PMTCDTMEntity));
            objCondition = objRetrieveEntity.NewCondition();
            objCondition.Equals("PMT_CODE", _Entity.PMT_CODE);

            // The filter from DeleteCondition becomes part of the lookup, so a row that does not
            // match it is reported as DataNotFd.
            _DataPermission.DeleteCondition(objCondition);
            EntityObject objEntity = Trans.RetrieveEntity(objRetrieveEntity);
            if (objEntity != null)
            {
                // A successful delete leaves Exceptions empty and DATA_STATUS_CODE unchanged, so
                // callers detect success by the absence of exceptions.
                if (objEntity.Verified)
                    Trans.DeleteEntity(objEntity);
                else
                {
                    _Entity.Exceptions.Add(new LogisticException("PMT_CODE", "DataNotFd", ""));
                    return _Entity;
                }
            }
            else
            {
                _Entity.Exceptions.Add(new LogisticException("PMT_CODE", "DataNotFd", ""));
            }

            return _Entity;
        }
        //  使用者自行加入
        public UID02127AE UserDefine(Ixlelin.Framework.Business.XEventArgs cMethod, UID02127AE _Entity)
        {
            // Returns the entity unchanged, and cMethod is not read.
            return _Entity;
        }
        #endregion [ Predefined - Public methods ]
    }
}
