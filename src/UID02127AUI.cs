/*
 * Handles the web events of the payment-code screen by passing data between a view object,
 * initialized from the HttpContext, and a model object that runs the business operations over one
 * database transaction. OnInit must run first: it copies from the view the database name, event
 * arguments, view status and logon id that Process and the model need. Process opens a writable
 * StreamContext, hands it to the model and runs the base processing. The On handlers each call one
 * model method, commit and adopt the result when it succeeded, and always pass its exceptions to
 * the view. Render reads values back from the view and writes the HTML.
 */
using System;
using System.IO;
using System.Web;
using System.Web.UI;
using Ixlelin.Framework;
using Ixlelin.Framework.UI;
using Ixlelin.Framework.Util;
using Ixlelin.Framework.Business;
using Dot;
using Dot.StreamObject;

/// <summary>
/// Program name : Payment by receipt
/// File name	 : /User/UserPanel/UID02127A/UID02127AC.cs
/// default_page	 : index.aspx
/// location		 : /User/UserPanel/UID02127A
/// Generate BY  : GenControl
/// Project      : Dot_2009
/// No.Version   : 2010.1.0
/// </summary>
namespace Ixlelin.UserPanel
{
    public class UID02127AUI : BaseAction
    {
        private const string ZFILE_NAME = "UID02127AC";
        private const string IXLELIN_EDITION = "MIN";
        /// <summary>
        /// Instance field shared by OnRetrieve and OnUserDef, so values written to UDEF_CODE or
        /// Data stay on it for any later call on the same instance unless overwritten.
        /// </summary>
        private XEventArgs _XEventArgs = new XEventArgs();
        private UID02127AM _UID02127AM = new UID02127AM();

        //Web Lookup
        private WebLookup objWebLookup = new WebLookup();
        
        //Web Option
        private WebOption objWebOption = new WebOption();

        // Data Cell Panel
        private WebCellsPanel oWebWxfPanel = new WebCellsPanel();

        // Captions
        private ZZCaptions _Captions = new ZZCaptions();  // Add(20091027)

        // Control Request
        private UID02127AV _UID02127AV = new UID02127AV();  // Add(20091027)
        
        // ===============================================
        // Methods and declaration
        // ===============================================
        public UID02127AUI() { }

        /// <summary>
        /// OnRetrieve
        /// </summary>
        public override void OnRetrieve(string cDefined_Code)
        {
            // Recorded before branching so that Retrieves sees the code for every call, including
            // codes no branch below handles, such as the "NEXT" passed by OnDelete.
            _XEventArgs.UDEF_CODE = cDefined_Code;
            // This is the view's own entity object, so setting PMT_CODE below changes the view's
            // entity before the model is called.
            UID02127AE aEntity = _UID02127AV.Entity;
            string lsPanel_Opts;
            Spliter aSpliter;

            if (cDefined_Code == "LOOKUP")
            {
                // Three cases follow: no column chosen, one named column, or the
                // ZZLOOKUP_ANY_COLUMN marker. In each, the search text and column go to the model
                // and are also saved in ZZPanels under "UID02127A" so that ACTIVETAB can restore
                // them.
                if (_UID02127AV.ZZWebOption != "")
                {
                    if (_UID02127AV.ZZWebOption != "ZZLOOKUP_ANY_COLUMN")
                    {
                        _XEventArgs.Data["LOOKUP_DATA"] = _UID02127AV.ZZLookup;
                        _XEventArgs.Data["LOOKUP_COLUMN_NAME"] = _UID02127AV.ZZWebOption;

                        _UID02127AV.ZZPanels["UID02127A", "lookup"] = _UID02127AV.ZZLookup;
                        _UID02127AV.ZZPanels["UID02127A", "column"] = _UID02127AV.ZZWebOption;
                    }
                    else
                    {
                        // For an any-column lookup the model receives the semicolon-prefixed list
                        // ";PMTCDTM.PMT_CODE;PMTCDTM.PMT_NAME01", but the panel keeps only the
                        // marker, so ACTIVETAB restores the marker and not the list.
                        lsPanel_Opts = "";
                        lsPanel_Opts += ";PMTCDTM.PMT_CODE";
                        lsPanel_Opts += ";PMTCDTM.PMT_NAME01";

                        _XEventArgs.Data["LOOKUP_DATA"] = _UID02127AV.ZZLookup;
                        _XEventArgs.Data["LOOKUP_COLUMN_NAME"] = lsPanel_Opts;

                        _UID02127AV.ZZPanels["UID02127A", "lookup"] = _UID02127AV.ZZLookup;
                        _UID02127AV.ZZPanels["UID02127A", "column"] = "ZZLOOKUP_ANY_COLUMN";
                    }
                }
                else
                {
                    _XEventArgs.Data["LOOKUP_DATA"] = _UID02127AV.ZZLookup;
                    _XEventArgs.Data["LOOKUP_COLUMN_NAME"] = "PMT_CODE";

                    _UID02127AV.ZZPanels["UID02127A", "lookup"] = _UID02127AV.ZZLookup;
                    // With no column chosen the lookup searches PMT_CODE, and the panel keeps that
                    // column for ACTIVETAB.
                    _UID02127AV.ZZPanels["UID02127A", "column"] = "PMT_CODE";
                }
            }
            else if (cDefined_Code == "PICKUP")
            {
                // ZZEventOpts is split into pairs on '|' and each pair into name and value on '=',
                // with Base64 decoding enabled. Only the value named PMT_CODE is read, and it is
                // set on the entity passed to Retrieves.
                aSpliter = new Spliter(_UID02127AV.ZZEventOpts);
                aSpliter.Separator = '|';
                aSpliter.Separatorb = '=';
                aSpliter.DecodeBase64 = true;
                aSpliter.Split();
                
                aEntity.PMT_CODE = aSpliter["PMT_CODE"];
            }
            else if (cDefined_Code == "ACTIVETAB")
            {
                // ===========================================
                // 07/01/2010 - Instruction 
                // Control   : WebLookup
                // Additional: Session and Others may be null
                // Recovery  : Collection Objects 
                // ===========================================
                _UID02127AV.ZZLookup = _UID02127AV.ZZPanels["UID02127A", "lookup"];
                _UID02127AV.ZZWebOption = _UID02127AV.ZZPanels["UID02127A", "column"];
                _UID02127AV.ZZEventStage = _UID02127AV.ZZPanels["UID02127A", "stage"];
                // ===========================================

                oWebWxfPanel.VIEW_STATUS = _UID02127AV.ZZPanels.getVContexts("UID02127A", "view_status");

                // The record key comes from the panel entry "XPMT_CODE" rather than from the
                // request, alongside the lookup, column and stage restored above.
                aEntity.PMT_CODE = _UID02127AV.ZZPanels["UID02127A", "XPMT_CODE"];
            }

            ZZTrace.Debug(ZFILE_NAME, "...123456...DATA_STATUS_CODE1 ");

            // Every code, including unmatched ones, ends in this one Retrieves call with the
            // shared event arguments and the view's entity. The result's DATA_STATUS_CODE, not its
            // exception count, decides whether the view adopts it.
            UID02127AE aUID02127AE = _UID02127AM.Retrieves(_XEventArgs, aEntity);
            ZZTrace.Debug(ZFILE_NAME, "...123456...DATA_STATUS_CODE2 " + aUID02127AE.DATA_STATUS_CODE);
            foreach (LogisticException aLogisticException in aUID02127AE.Exceptions)
            {
                ZZTrace.Debug(ZFILE_NAME, "...123456...Exceptions " + aLogisticException.Name + " - " + aLogisticException.Logistic + " - " + aLogisticException.Refx);
            }
            ZZTrace.Debug(ZFILE_NAME, "...123456...Count " + aUID02127AE.Exceptions.Count);
            ZZTrace.Debug(ZFILE_NAME, aUID02127AE.PMT_CODE);

            if (cDefined_Code == "LOOKUP")
            {
                // Only a "Verified" result replaces the view's entity and copies the event status
                // and stage into the view status. Otherwise the view keeps its own entity, which
                // for PICKUP and ACTIVETAB already carries the PMT_CODE set above.
                if (aUID02127AE.DATA_STATUS_CODE == "Verified")
                {
                    _UID02127AV.Entity = aUID02127AE;
                    _UID02127AV.ZZVIEW_STATUS_CODE = _UID02127AV.ZZEventStatus;
                    _UID02127AV.ZZVIEW_STAGEU_CODE = _UID02127AV.ZZEventStage;
                }
            }
            else
            {
                if (aUID02127AE.DATA_STATUS_CODE == "Verified")
                {
                    _UID02127AV.Entity = aUID02127AE;
                    _UID02127AV.ZZVIEW_STATUS_CODE = _UID02127AV.ZZEventStatus;
                    _UID02127AV.ZZVIEW_STAGEU_CODE = _UID02127AV.ZZEventStage;
                }
            }
            // Runs whatever the status, so the view's exceptions are replaced by the retrieve's
            // list, empty or not; this handler makes no commit.
            _UID02127AV.Exceptions = aUID02127AE.Exceptions;
        }

        public override void OnDefault()
        {
            UID02127AE aUID02127AE = _UID02127AM.Default(_UID02127AV.Entity);
            // Commits only when the model reported no exceptions. With any exception nothing is
            // committed here, and the view keeps its entity and status but receives the exceptions
            // below.
            if (aUID02127AE.Exceptions.Count == 0)
            {
                base.Trans.Commit();

                _UID02127AV.Entity = aUID02127AE;
                _UID02127AV.ZZVIEW_STATUS_CODE = _UID02127AV.ZZEventStatus;
                _UID02127AV.ZZVIEW_STAGEU_CODE = _UID02127AV.ZZEventStage;
            }

            _UID02127AV.Exceptions = aUID02127AE.Exceptions;
        }
        
        public override void OnUpdate()
        {
            // Follows the same commit-then-adopt rule as OnDefault, with trace lines for the
            // returned status and exceptions in between.
            UID02127AE aUID02127AE = _UID02127AM.Update(_UID02127AV.Entity);
            ZZTrace.Debug(ZFILE_NAME, "...123456...DATA_STATUS_CODE2 " + aUID02127AE.DATA_STATUS_CODE);
            foreach (LogisticException aLogisticException in aUID02127AE.Exceptions)
            {
                ZZTrace.Debug(ZFILE_NAME, "...123456...Exceptions " + aLogisticException.Name + " - " + aLogisticException.Logistic + " - " + aLogisticException.Refx);
            }
            ZZTrace.Debug(ZFILE_NAME, "...123456...Count " + aUID02127AE.Exceptions.Count);
            if (aUID02127AE.Exceptions.Count == 0)
            {
                base.Trans.Commit();

                _UID02127AV.Entity = aUID02127AE;
                _UID02127AV.ZZVIEW_STATUS_CODE = _UID02127AV.ZZEventStatus;
                _UID02127AV.ZZVIEW_STAGEU_CODE = _UID02127AV.ZZEventStage;
            }

            _UID02127AV.Exceptions = aUID02127AE.Exceptions;
        }

        public override void OnAddNew()
        {
            // Follows the same pattern as OnUpdate, using the model's AddNew.
            UID02127AE aUID02127AE = _UID02127AM.AddNew(_UID02127AV.Entity);
            ZZTrace.Debug(ZFILE_NAME, "...123456...DATA_STATUS_CODE2 " + aUID02127AE.DATA_STATUS_CODE);
            foreach (LogisticException aLogisticException in aUID02127AE.Exceptions)
            {
                ZZTrace.Debug(ZFILE_NAME, "...123456...Exceptions " + aLogisticException.Name + " - " + aLogisticException.Logistic + " - " + aLogisticException.Refx);
            }
            ZZTrace.Debug(ZFILE_NAME, "...123456...Count " + aUID02127AE.Exceptions.Count);
            if (aUID02127AE.Exceptions.Count == 0)
            {
                base.Trans.Commit();

                _UID02127AV.Entity = aUID02127AE;
                _UID02127AV.ZZVIEW_STATUS_CODE = _UID02127AV.ZZEventStatus;
                _UID02127AV.ZZVIEW_STAGEU_CODE = _UID02127AV.ZZEventStage;
            }

            _UID02127AV.Exceptions = aUID02127AE.Exceptions;
        }
        
        public override void OnDelete()
        {
            UID02127AE aUID02127AE = _UID02127AM.Delete(_UID02127AV.Entity);
            if (aUID02127AE.Exceptions.Count == 0)
            {
                // After a successful delete the commit comes first, then OnRetrieve("NEXT"). That
                // call matches no branch there, so it calls Retrieves with the view's entity as it
                // stands and sets the view's exceptions. The assignment after this block then
                // overwrites those exceptions with the delete's empty list.
                base.Trans.Commit();

                // Default OnRetrieve 
                OnRetrieve("NEXT");
                _UID02127AV.ZZVIEW_STATUS_CODE = _UID02127AV.ZZEventStatus;
                _UID02127AV.ZZVIEW_STAGEU_CODE = _UID02127AV.ZZEventStage;
            }

            _UID02127AV.Exceptions = aUID02127AE.Exceptions;
        }

        public override void OnUserDef(string cAction_Code, string cDefined_Code)
        {
            // Fills the shared event arguments with the defined code, action code, current view
            // status and a fixed sender name before calling UserDefine. Unlike OnDefault,
            // OnUpdate, OnAddNew and OnDelete, this handler never calls Commit.
            _XEventArgs.UDEF_CODE = cDefined_Code;
            _XEventArgs.Events = cAction_Code;
            _XEventArgs.STATUS_CODE = _UID02127AV.ZZVIEW_STATUS_CODE;
            _XEventArgs.Sender = "UID02127A";
            UID02127AE aUID02127AE = _UID02127AM.UserDefine(_XEventArgs, _UID02127AV.Entity);
            if (aUID02127AE.Exceptions.Count == 0)
            {
                _UID02127AV.Entity = aUID02127AE;
                _UID02127AV.ZZVIEW_STATUS_CODE = _UID02127AV.ZZEventStatus;
                _UID02127AV.ZZVIEW_STAGEU_CODE = _UID02127AV.ZZEventStage;

                ZZTrace.Debug(ZFILE_NAME, cAction_Code + "," + cDefined_Code);
            }

            _UID02127AV.Exceptions = aUID02127AE.Exceptions;
        }

        /// <summary>
        /// Point of Process.
        /// </summary>
        public override void Process()
        {
            try
            {
                // Opens the context on the database name set in OnInit, so OnInit must have run
                // first. The model receives this same context and the view's live block before
                // Initialize, and base.Process runs only after that.
                base.Trans = new StreamContext(base.DbName);
                base.Trans.Writeable = true;
                _UID02127AM.Trans = base.Trans;
                _UID02127AM.ZZLiveBlock = _UID02127AV.ZZLiveBlock;
                _UID02127AM.Initialize();
                base.Process();

                ZZTrace.Debug(ZFILE_NAME, "Process");
            }
            catch (LogisticException aLogisticException)
            {
                // Business exceptions reach the view as they are; other exceptions reach it as an
                // exception of the screen, so that the user learns the event failed.
                _UID02127AV.Exceptions.Add(aLogisticException);
                ZZTrace.Error(ZFILE_NAME, aLogisticException);
                // The rollback has its own try so that a failing rollback is only logged and
                // cannot replace the original error; the general catch below drops such a failure
                // without logging it.
                try { base.Trans.RollBack(); }
                catch (Exception x) { ZZTrace.Error(ZFILE_NAME, x); }
            }
            catch (Exception x)
            {
                // Wraps the message in a new LogisticException whose first argument is the screen
                // id and whose third is empty, so the view receives the failure in the same list
                // as business exceptions.
                _UID02127AV.Exceptions.Add(new LogisticException("UID02127A", x.Message, ""));
                ZZTrace.Error(ZFILE_NAME, x);
                try { base.Trans.RollBack(); }
                catch (Exception) { /* Intentionally */ }
            }
            finally
            {
                // Closes the context after a success or a failure alike, following any commit or
                // rollback.
                base.Trans.Close();
                ZZTrace.Debug(ZFILE_NAME, "Finally");
            }
        }
        
        /// <summary>
        /// Point of Start.
        /// </summary>
        /// <param name="objHttpContext">HTTP Contexts</param>
        public override void OnInit(HttpContext objHttpContext)
        {
            // The view is initialized first because every value copied next is read from it;
            // setValue runs only after those copies.
            _UID02127AV.OnInit(objHttpContext);
            base.DbName = _UID02127AV.DbName; // Case more than one System DataBase
            base.DbName = _UID02127AV.DbName; // Series 5 has been added
            base.ZZEventArgs = _UID02127AV.ZZEventArgs; // Series 6 has been added
            base.ZZVIEW_STATUS_CODE = _UID02127AV.ZZVIEW_STATUS_CODE; // Series 6 has been added
            _UID02127AM.ZZLOGON_ID = _UID02127AV.ZZLOGON_ID;
            _UID02127AV.setValue();
        }

        /// <summary>
        /// Render process.
        /// </summary>
        /// <param name="objTextWriter">HTML Writer</param>
        public override void Render(HtmlTextWriter objTextWriter)
        {
            // Final step: the view's getValue is called before the view writes the page to the
            // given HtmlTextWriter.
            _UID02127AV.getValue();
            _UID02127AV.Render(objTextWriter);
        }
    }
}
