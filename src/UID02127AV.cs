/*
 * Builds and renders a data-entry form and a paged list for one record type with the fields
 * PMT_CODE, PMT_NAME01, PMT_CR_DAY and PMT_AMS_BIT. OnInit reads request state from XStatus,
 * resolves the logon id and language from the live session block, and creates one StreamContext
 * that it hands to every helper. It then builds the fixed controls, one control per custom-field
 * row, the permission-gated caption fields, the lookup options and the list panel, and attaches
 * them all to a Window. setValue copies control text into the entity and getValue copies it back
 * out. Render reads the Trans and window that OnInit prepared, adds toolbars and the lookup
 * filter, and writes the page.
 */
namespace Ixlelin.UserPanel {
    
    using System;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using Dot.StreamObject;
    using Ixlelin.Framework;
    using Ixlelin.Framework.Util;
    using Ixlelin.Framework.Business;
    using Ixlelin.Framework.UI;
    
    public class UID02127AV {
        
        /// <summary>
        /// Passed as the source tag to every ZZTrace call in this class.
        /// </summary>
        private const string ZFILE_NAME = "UID02127AV";
        /// <summary>
        /// Handed to the list panel as its ZZMUKI_EDITION in OnInit.
        /// </summary>
        private const string IXLELIN_EDITION = "MIN";
        private XForm oXForm;
        /// <summary>
        /// A single StreamContext created in OnInit from DbName and shared with the converter,
        /// permission check, tab builder, window, lookup, loaders, toolbars and list panel; it
        /// stays null until OnInit runs.
        /// </summary>
        private StreamContext Trans;
        /// <summary>
        /// OnInit replaces this initial instance with the panels built by dbTab; getValue and
        /// Render then write values into it under the "UID02127A" key.
        /// </summary>
        private WebPanels objWebPanels = new WebPanels();
        private XEventArgs objXEventArgs = new XEventArgs();
        /// <summary>
        /// Its AccessRight result in OnInit decides whether the twelve audit and security captions
        /// are put on the form.
        /// </summary>
        private ZZDocsPermission _DocsPermission = new ZZDocsPermission();
        /// <summary>
        /// String-keyed request state; OnInit initialises it from the HttpContext before any key is
        /// read, and Render writes the view status and stage back and gives it to the window as
        /// WindowsStatus.
        /// </summary>
        private XStatus _STATUS_DATA = new XStatus();
        private WebLookup _WebLookup = new WebLookup();
        private WebOption _WebOption = new WebOption();
        private Window oWindow = new Window();
        private WebBTNS objWebBTNS = new WebBTNS();
        private WebCellsPanel _WebCellsPanel = new WebCellsPanel();
        /// <summary>
        /// These captions are attached to the form only when the SECURITY_CODE access right is
        /// granted, but getValue fills their Text in either case.
        /// </summary>
        private WebCaption objPMTCDTM_USECURITY_CODE1 = new WebCaption();
        private WebCaption objPMTCDTM_USECURITY_CODE2 = new WebCaption();
        private WebCaption objPMTCDTM_USECURITY_CODE3 = new WebCaption();
        private WebCaption objPMTCDTM_USECURITY_CODE4 = new WebCaption();
        private WebCaption objPMTCDTM_USECURITY_CODE5 = new WebCaption();
        private WebCaption objPMTCDTM_USECURITY_CODE6 = new WebCaption();
        private WebCaption objPMTCDTM_UZADD_DATE = new WebCaption();
        private WebCaption objPMTCDTM_UZADD_USER = new WebCaption();
        private WebCaption objPMTCDTM_UZCHG_DATE = new WebCaption();
        private WebCaption objPMTCDTM_UZCHG_USER = new WebCaption();
        private WebCaption objPMTCDTM_USECURITY_RIGHT = new WebCaption();
        private WebCaption objPMTCDTM_USTAGE_CODE = new WebCaption();
        /// <summary>
        /// Always added to the form, hidden; its Index 102002 falls between PMT_CODE (102000) and
        /// PMT_NAME01 (103000).
        /// </summary>
        private WebHideBox objDATA_VFS_UXDIR_CODE = new WebHideBox();
        private WebCaption objPMTCDTM_XUID_CODE = new WebCaption();
        /// <summary>
        /// Receives one control per custom-field row in OnInit, in the order the rows are returned.
        /// </summary>
        private System.Collections.Generic.List<AComponent> _ZZCDFElect = new System.Collections.Generic.List<AComponent>();
        /// <summary>
        /// Handed to the window just before it renders.
        /// </summary>
        public System.Collections.Generic.List<LogisticException> Exceptions = new System.Collections.Generic.List<LogisticException>();
        private string _ATVT_CODE = "";
        private string UID_CODE = "UID02127A";
        private string _DbName = "";
        /// <summary>
        /// Starts as "NONE"; the toolbars in Render read the entity's DATA_STATUS_CODE, not this
        /// field.
        /// </summary>
        private string _DATA_STATUS_CODE = "NONE";
        private string _LOGON_LANG = "";
        private string _ZZLiveBlock = "";
        private string _ZZEventOpts = "";
        private string _ZZVIEW_STATUS_CODE = "";
        private string _ZZVIEW_STAGEU_CODE = "";
        private string _ZZEventStatus = "";
        private string _ZZEventStage = "";
        private string _ZZEventArgs = "";
        private string _ZZLOGON_ID = "";
        /// <summary>
        /// OnInit gives this converter the live block and the shared Trans before any conversion
        /// uses them.
        /// </summary>
        private XConvert _Convert = new XConvert();
        private ZZCaptions _Captions = new ZZCaptions();
        private UID02127AE _UID02127AEntity = new UID02127AE();
        private WebTextBox objPMTCDTM_PMT_CODE = new WebTextBox();
        private WebTextBox objPMTCDTM_PMT_NAME01 = new WebTextBox();
        private WebFloatBox objPMTCDTM_PMT_CR_DAY = new WebFloatBox();
        private WebCheckBox objPMTCDTM_PMT_AMS_BIT = new WebCheckBox();
        
        public UID02127AV() {
        }
        
        /// <summary>
        /// Copies the four editable controls into the entity, converting text to string, decimal
        /// and boolean through XConvert.
        /// </summary>
        public void setValue() {
            this._UID02127AEntity.PMT_CODE = this._Convert.ToString(this.objPMTCDTM_PMT_CODE.Text);
            // On a request whose IsPostBack status entry is empty, a non-empty
            // lnk_PMTCDTM_PMT_CODE request value replaces the text box value; an empty request
            // value leaves the text box value in place.
            if ((this._STATUS_DATA["IsPostBack"] == "")) {
                if ((ZZGeneral.XRequest("lnk_PMTCDTM_PMT_CODE") != "")) {
                    this._UID02127AEntity.PMT_CODE = ZZGeneral.XRequest("lnk_PMTCDTM_PMT_CODE");
                }
            }
            this._UID02127AEntity.PMT_NAME01 = this._Convert.ToString(this.objPMTCDTM_PMT_NAME01.Text);
            this._UID02127AEntity.PMT_CR_DAY = this._Convert.ToDecimal(this.objPMTCDTM_PMT_CR_DAY.Text);
            this._UID02127AEntity.PMT_AMS_BIT = this._Convert.ToBoolean(this.objPMTCDTM_PMT_AMS_BIT.Text);
        }
        
        /// <summary>
        /// Reverse of setValue: pushes entity values into the controls, and also stores PMT_CODE in
        /// the panel set under XPMT_CODE.
        /// </summary>
        public void getValue() {
            this.objWebPanels["UID02127A", "XPMT_CODE"] = this._Convert.ToString(this._UID02127AEntity.PMT_CODE);
            this.objPMTCDTM_PMT_CODE.Text = this._Convert.ToString(this._UID02127AEntity.PMT_CODE);
            this.objPMTCDTM_PMT_NAME01.Text = this._Convert.ToString(this._UID02127AEntity.PMT_NAME01);
            this.objPMTCDTM_PMT_CR_DAY.Text = this._Convert.ToString(this._UID02127AEntity.PMT_CR_DAY);
            this.objPMTCDTM_PMT_AMS_BIT.Text = this._Convert.ToString(this._UID02127AEntity.PMT_AMS_BIT);
            // The audit captions take the entity strings directly, without going through XConvert.
            this.objPMTCDTM_USECURITY_CODE1.Text = this._UID02127AEntity.USECURITY_CODE1;
            this.objPMTCDTM_USECURITY_CODE2.Text = this._UID02127AEntity.USECURITY_CODE2;
            this.objPMTCDTM_USECURITY_CODE3.Text = this._UID02127AEntity.USECURITY_CODE3;
            this.objPMTCDTM_USECURITY_CODE4.Text = this._UID02127AEntity.USECURITY_CODE4;
            this.objPMTCDTM_USECURITY_CODE5.Text = this._UID02127AEntity.USECURITY_CODE5;
            this.objPMTCDTM_USECURITY_CODE6.Text = this._UID02127AEntity.USECURITY_CODE6;
            this.objPMTCDTM_USECURITY_RIGHT.Text = this._UID02127AEntity.USECURITY_RIGHT.ToString();
            this.objPMTCDTM_UZADD_DATE.Text = this._UID02127AEntity.UZADD_DATE;
            this.objPMTCDTM_UZADD_USER.Text = this._UID02127AEntity.UZADD_USER;
            this.objPMTCDTM_UZCHG_DATE.Text = this._UID02127AEntity.UZCHG_DATE;
            this.objPMTCDTM_UZCHG_USER.Text = this._UID02127AEntity.UZCHG_USER;
        }
        
        /// <summary>
        /// Request setup; the order matters, because status data must be initialised before its
        /// keys are read, Trans must exist before any helper gets it, and captions must be loaded
        /// before any label lookup.
        /// </summary>
        public void OnInit(HttpContext objHttpContext) {
            this.UID_CODE = "UID02127A";
            this.DbName = ZZGeneral.DbName();
            this._STATUS_DATA.OnInit(objHttpContext);
            // Publishes this screen's UID and list query code into the status store for the
            // components that read it.
            this._STATUS_DATA["ZZXUID_CODE"] = this.UID_CODE;
            this._STATUS_DATA["ZZUSQL_CODE"] = "QID02127A";
            this.ZZEventOpts = this._STATUS_DATA["ZZEventOpts"];
            this.ZZLiveBlock = this._STATUS_DATA["ZZLiveBlock"];
            this.LOGON_LANG = this._STATUS_DATA["LOGON_LANG"];
            this.ZZEventStatus = this._STATUS_DATA["ZZEventStatus"];
            this.ZZEventStage = this._STATUS_DATA["ZZEventStage"];
            this.ZZEventArgs = this._STATUS_DATA["ZZEventArgs"];
			this.ZZVIEW_STATUS_CODE = this._STATUS_DATA["ZZVIEW_STATUS_CODE"];
            this.ZZVIEW_STAGEU_CODE = this._STATUS_DATA["ZZVIEW_STAGEU_CODE"];
            // Every component configured after this point receives this same StreamContext.
            this.Trans = new StreamContext(this.DbName);
            ZZTrace.Debug(ZFILE_NAME, (object)("...123456...---" + this.ZZLiveBlock));
            XLiveManagement xLiveManagement = XLiveManagement.getInstance();
            xLiveManagement.DbName = this.DbName;
            // The logon id comes from the live session block named by ZZLiveBlock and is later
            // used for the SECURITY_CODE permission check.
            this.ZZLOGON_ID = xLiveManagement[this.ZZLiveBlock].getValue("LOGON_ID");
            // A language already present in the status store wins; only an empty one falls back to
            // the live session block.
            if ((this.LOGON_LANG == "")) {
                this.LOGON_LANG = xLiveManagement[this.ZZLiveBlock].getValue("LOGON_LANG");
            }
            this._Convert.ZZLiveBlock = this.ZZLiveBlock;
            this._Convert.Trans = this.Trans;
            // Replaces the field's instance with a fresh one; LoadCaption below must run before
            // the first Caption call.
            this._Captions = new ZZCaptions();
            this._Captions.DbName = this.DbName;
            this._DocsPermission.Trans = this.Trans;
            // dbTab builds the panel set for this UID; its Panels replace objWebPanels and are the
            // ones given to the window.
            dbTab dbTab = new dbTab();
            dbTab.UID_CODE = this.UID_CODE;
            dbTab.Trans = this.Trans;
            dbTab.Create();
            this.objWebPanels = dbTab.Panels;
            this.oWindow.AddPanels(this.objWebPanels);
            this.oWindow.Trans = this.Trans;
            this.oWindow.ZZLiveBlock = this.ZZLiveBlock;
            this.oWindow.LOGON_LANG = this.LOGON_LANG;
            ZZSetting zzsetting = new ZZSetting();
            zzsetting.Trans = this.Trans;
            this._Captions.LoadCaption();
            this._WebOption.Name = "Txt_Quick_Field";
            this._WebOption.STATUS_CODE = "VIEW";
            this._WebOption.VIEW_STATUS_CODE = "VIEW";
            // When the ZZLOOKUP_ANY_COLUMN setting is true, an any-column option is added first
            // and the option box's STATUS_CODE and VIEW_STAGEU_CODE become HIDDEN; otherwise they
            // stay VIEW.
            bool blnBut = zzsetting.getBoolean("ZZLOOKUP_ANY_COLUMN", "YES");
            if (blnBut) {
                this._WebOption.Add("ZZLOOKUP_ANY_COLUMN", this._Captions.Caption(this.UID_CODE, "lbl_ZZLOOKUP_ANY_COLUMN"));
                this._WebOption.STATUS_CODE = "HIDDEN";
                this._WebOption.VIEW_STAGEU_CODE = "HIDDEN";
            }
            // Option values are table.column names; Render passes a single chosen value straight
            // through as the column of the where clause.
            this._WebOption.Add("PMTCDTM.PMT_CODE", this._Captions.Caption(this.UID_CODE, "lbl_PMT_CODE"));
            this._WebOption.Add("PMTCDTM.PMT_NAME01", this._Captions.Caption(this.UID_CODE, "lbl_PMT_NAME01"));
            // The lookup box uses query QDD02127A and the option list built above.
            this._WebLookup.UGET_CODE = "QDD02127A";
            this._WebLookup.Trans = this.Trans;
            this._WebLookup.DbName = this.DbName;
            this._WebLookup.XWebOption = this._WebOption;
            this.oWindow.AddLookUp(this._WebLookup);
            XOption xoption = new XOption();
            xoption.UID_CODE = this.UID_CODE;
            xoption.Trans = this.Trans;
            XDepend xDepend = new XDepend();
            xDepend.UID_CODE = this.UID_CODE;
            xDepend.Trans = this.Trans;
            ZZCDF zzCDF = new ZZCDF();
            zzCDF.UID_CODE = this.UID_CODE;
            zzCDF.Trans = this.Trans;
            this.oXForm = new XForm();
            this.oXForm.UID_CODE = this.UID_CODE;
            this.oXForm.DbName = this.DbName;
            // Key field: 8 characters and compulsory, with STATUS_CODE set to ADDNEW alone, while
            // the other three fixed fields use ADDNEW,UPDATE.
            this.objPMTCDTM_PMT_CODE.Name = "Txt_PMTCDTM_PMT_CODE";
            this.objPMTCDTM_PMT_CODE.OnBlurEvents = "";
            this.objPMTCDTM_PMT_CODE.Length = 8;
            this.objPMTCDTM_PMT_CODE.Height = 0;
            this.objPMTCDTM_PMT_CODE.Decimal_Point = 0;
            this.objPMTCDTM_PMT_CODE.STATUS_CODE = "ADDNEW";
            this.objPMTCDTM_PMT_CODE.Compulsory = true;
            this.objPMTCDTM_PMT_CODE.Caption = this._Captions.Caption(this.UID_CODE, "lbl_PMT_CODE");
            this.objPMTCDTM_PMT_CODE.COLSPAN = 1;
            this.objPMTCDTM_PMT_CODE.ROWSPAN = 1;
            // Fixed fields take Index 102000, 103000, 106000 and 107000, the same kind of value
            // custom fields take from ORDINAL.
            this.objPMTCDTM_PMT_CODE.Index = 102000;
            this.objPMTCDTM_PMT_CODE.NEW_LINE = true;
            this.objPMTCDTM_PMT_CODE.NEW_CELL = true;
            this.objPMTCDTM_PMT_CODE.LINE_REVEAL = false;
            this.oXForm.AddObject(this.objPMTCDTM_PMT_CODE);
            this.objPMTCDTM_PMT_NAME01.Name = "Txt_PMTCDTM_PMT_NAME01";
            this.objPMTCDTM_PMT_NAME01.OnBlurEvents = "";
            this.objPMTCDTM_PMT_NAME01.Length = 40;
            this.objPMTCDTM_PMT_NAME01.Height = 0;
            this.objPMTCDTM_PMT_NAME01.Decimal_Point = 0;
            this.objPMTCDTM_PMT_NAME01.STATUS_CODE = "ADDNEW,UPDATE";
            this.objPMTCDTM_PMT_NAME01.Compulsory = true;
            this.objPMTCDTM_PMT_NAME01.Caption = this._Captions.Caption(this.UID_CODE, "lbl_PMT_NAME01");
            this.objPMTCDTM_PMT_NAME01.COLSPAN = 1;
            this.objPMTCDTM_PMT_NAME01.ROWSPAN = 1;
            this.objPMTCDTM_PMT_NAME01.Index = 103000;
            this.objPMTCDTM_PMT_NAME01.NEW_LINE = true;
            this.objPMTCDTM_PMT_NAME01.NEW_CELL = true;
            this.objPMTCDTM_PMT_NAME01.LINE_REVEAL = false;
            this.oXForm.AddObject(this.objPMTCDTM_PMT_NAME01);
            this.objPMTCDTM_PMT_CR_DAY.Name = "Txt_PMTCDTM_PMT_CR_DAY";
            this.objPMTCDTM_PMT_CR_DAY.OnBlurEvents = "";
            this.objPMTCDTM_PMT_CR_DAY.Length = 8;
            this.objPMTCDTM_PMT_CR_DAY.Height = 0;
            this.objPMTCDTM_PMT_CR_DAY.Decimal_Point = 0;
            this.objPMTCDTM_PMT_CR_DAY.STATUS_CODE = "ADDNEW,UPDATE";
            this.objPMTCDTM_PMT_CR_DAY.Compulsory = false;
            this.objPMTCDTM_PMT_CR_DAY.Caption = this._Captions.Caption(this.UID_CODE, "lbl_PMT_CR_DAY");
            this.objPMTCDTM_PMT_CR_DAY.COLSPAN = 1;
            this.objPMTCDTM_PMT_CR_DAY.ROWSPAN = 1;
            this.objPMTCDTM_PMT_CR_DAY.Index = 106000;
            this.objPMTCDTM_PMT_CR_DAY.NEW_LINE = true;
            this.objPMTCDTM_PMT_CR_DAY.NEW_CELL = true;
            this.objPMTCDTM_PMT_CR_DAY.LINE_REVEAL = false;
            this.oXForm.AddObject(this.objPMTCDTM_PMT_CR_DAY);
            // Check box given Length 0, unlike the sized text and number boxes.
            this.objPMTCDTM_PMT_AMS_BIT.Name = "Txt_PMTCDTM_PMT_AMS_BIT";
            this.objPMTCDTM_PMT_AMS_BIT.OnBlurEvents = "";
            this.objPMTCDTM_PMT_AMS_BIT.Length = 0;
            this.objPMTCDTM_PMT_AMS_BIT.Height = 0;
            this.objPMTCDTM_PMT_AMS_BIT.Decimal_Point = 0;
            this.objPMTCDTM_PMT_AMS_BIT.STATUS_CODE = "ADDNEW,UPDATE";
            this.objPMTCDTM_PMT_AMS_BIT.Compulsory = false;
            this.objPMTCDTM_PMT_AMS_BIT.Caption = this._Captions.Caption(this.UID_CODE, "lbl_PMT_AMS_BIT");
            this.objPMTCDTM_PMT_AMS_BIT.COLSPAN = 1;
            this.objPMTCDTM_PMT_AMS_BIT.ROWSPAN = 1;
            this.objPMTCDTM_PMT_AMS_BIT.Index = 107000;
            this.objPMTCDTM_PMT_AMS_BIT.NEW_LINE = true;
            this.objPMTCDTM_PMT_AMS_BIT.NEW_CELL = true;
            this.objPMTCDTM_PMT_AMS_BIT.LINE_REVEAL = false;
            this.oXForm.AddObject(this.objPMTCDTM_PMT_AMS_BIT);
            // Loads the custom-field rows; each row in ZZCDFS becomes one control added to both
            // _ZZCDFElect and the form.
            zzCDF.Process();
            foreach (VContexts vContext in zzCDF.ZZCDFS) {
                AComponent component;
                // CDF_TP_CODE picks the control type: D gives a date box, L a check box, N a float
                // box, and any other value, including empty, a text box. For example, a row with
                // type N and CDF_CODE X1 yields a WebFloatBox named Txt_CDF_X1.
                if ((vContext.getValue("CDF_TP_CODE") == "D")) {
                    component = new WebDateBox();
                }
                else {
                    if ((vContext.getValue("CDF_TP_CODE") == "L")) {
                        component = new WebCheckBox();
                    }
                    else {
                        if ((vContext.getValue("CDF_TP_CODE") == "N")) {
                            component = new WebFloatBox();
                        }
                        else {
                            component = new WebTextBox();
                        }
                    }
                }
                component.Name = ("Txt_CDF_" + vContext.getValue("CDF_CODE"));
                component.Length = vContext.getInteger("CDF_LENGTH");
                // Custom fields get Height 1, whereas the fixed fields above use 0.
                component.Height = 1;
                component.Decimal_Point = vContext.getInteger("DECIMAL_POINT");
                component.STATUS_CODE = vContext.getValue("STATUS_CODE");
                // A nullable column gives an optional control, and a non-nullable column gives a
                // compulsory one.
                component.Compulsory = !vContext.getBoolean("COLUMN_NULLABLE");
                // A non-empty LABEL_ID is resolved through the caption table; otherwise the raw
                // CDF_NAME01 text is shown.
                if ((vContext.getValue("LABEL_ID") != "")) {
                    component.Caption = this._Captions.Caption(this.UID_CODE, vContext.getValue("LABEL_ID"));
                }
                else {
                    component.Caption = vContext.getValue("CDF_NAME01");
                }
                component.COLSPAN = 1;
                component.ROWSPAN = 1;
                component.Index = vContext.getInteger("ORDINAL");
                component.NEW_LINE = true;
                component.NEW_CELL = true;
                component.LINE_REVEAL = false;
                this._ZZCDFElect.Add(component);
                this.oXForm.AddObject(component);
            }
            // Only when the logon id holds the SECURITY_CODE right are the twelve read-only
            // captions attached with AuthObject; NEW_LINE on every other one lays them out in
            // pairs, and USTAGE_CODE sits beside USECURITY_RIGHT.
            if (this._DocsPermission.AccessRight(this.UID_CODE, this.ZZLOGON_ID, "SECURITY_CODE")) {
                this.objPMTCDTM_USECURITY_CODE1.NEW_LINE = true;
                this.objPMTCDTM_USECURITY_CODE1.Name = "Txt_PMTCDTM_USECURITY_CODE1";
                this.objPMTCDTM_USECURITY_CODE1.Caption = this._Captions.Caption(this.UID_CODE, "lbl_USECURITY_CODE1");
                this.oXForm.AuthObject(this.objPMTCDTM_USECURITY_CODE1);
                this.objPMTCDTM_USECURITY_CODE2.Name = "Txt_PMTCDTM_USECURITY_CODE2";
                this.objPMTCDTM_USECURITY_CODE2.Caption = this._Captions.Caption(this.UID_CODE, "lbl_USECURITY_CODE2");
                this.oXForm.AuthObject(this.objPMTCDTM_USECURITY_CODE2);
                this.objPMTCDTM_USECURITY_CODE3.NEW_LINE = true;
                this.objPMTCDTM_USECURITY_CODE3.Name = "Txt_PMTCDTM_USECURITY_CODE3";
                this.objPMTCDTM_USECURITY_CODE3.Caption = this._Captions.Caption(this.UID_CODE, "lbl_USECURITY_CODE3");
                this.oXForm.AuthObject(this.objPMTCDTM_USECURITY_CODE3);
                this.objPMTCDTM_USECURITY_CODE4.Name = "Txt_PMTCDTM_USECURITY_CODE4";
                this.objPMTCDTM_USECURITY_CODE4.Caption = this._Captions.Caption(this.UID_CODE, "lbl_USECURITY_CODE4");
                this.oXForm.AuthObject(this.objPMTCDTM_USECURITY_CODE4);
                this.objPMTCDTM_USECURITY_CODE5.NEW_LINE = true;
                this.objPMTCDTM_USECURITY_CODE5.Name = "Txt_PMTCDTM_USECURITY_CODE5";
                this.objPMTCDTM_USECURITY_CODE5.Caption = this._Captions.Caption(this.UID_CODE, "lbl_USECURITY_CODE5");
                this.oXForm.AuthObject(this.objPMTCDTM_USECURITY_CODE5);
                this.objPMTCDTM_USECURITY_CODE6.Name = "Txt_PMTCDTM_USECURITY_CODE6";
                this.objPMTCDTM_USECURITY_CODE6.Caption = this._Captions.Caption(this.UID_CODE, "lbl_USECURITY_CODE6");
                this.oXForm.AuthObject(this.objPMTCDTM_USECURITY_CODE6);
                this.objPMTCDTM_USECURITY_RIGHT.NEW_LINE = true;
                this.objPMTCDTM_USECURITY_RIGHT.Name = "Txt_PMTCDTM_USECURITY_RIGHT";
                this.objPMTCDTM_USECURITY_RIGHT.Caption = this._Captions.Caption(this.UID_CODE, "lbl_USECURITY_RIGHT");
                this.oXForm.AuthObject(this.objPMTCDTM_USECURITY_RIGHT);
                this.objPMTCDTM_USTAGE_CODE.NEW_LINE = false;
                this.objPMTCDTM_USTAGE_CODE.Name = "Txt_PMTCDTM_USTAGE_CODE";
                this.objPMTCDTM_USTAGE_CODE.Caption = this._Captions.Caption(this.UID_CODE, "lbl_USTAGE_CODE");
                this.oXForm.AuthObject(this.objPMTCDTM_USTAGE_CODE);
                this.objPMTCDTM_UZADD_DATE.NEW_LINE = true;
                this.objPMTCDTM_UZADD_DATE.Name = "Txt_PMTCDTM_UZADD_DATE";
                this.objPMTCDTM_UZADD_DATE.Caption = this._Captions.Caption(this.UID_CODE, "lbl_UZADD_DATE");
                this.oXForm.AuthObject(this.objPMTCDTM_UZADD_DATE);
                this.objPMTCDTM_UZADD_USER.Name = "Txt_PMTCDTM_UZADD_USER";
                this.objPMTCDTM_UZADD_USER.Caption = this._Captions.Caption(this.UID_CODE, "lbl_UZADD_USER");
                this.oXForm.AuthObject(this.objPMTCDTM_UZADD_USER);
                this.objPMTCDTM_UZCHG_DATE.NEW_LINE = true;
                this.objPMTCDTM_UZCHG_DATE.Name = "Txt_PMTCDTM_UZCHG_DATE";
                this.objPMTCDTM_UZCHG_DATE.Caption = this._Captions.Caption(this.UID_CODE, "lbl_UZCHG_DATE");
                this.oXForm.AuthObject(this.objPMTCDTM_UZCHG_DATE);
                this.objPMTCDTM_UZCHG_USER.Name = "Txt_PMTCDTM_UZCHG_USER";
                this.objPMTCDTM_UZCHG_USER.Caption = this._Captions.Caption(this.UID_CODE, "lbl_UZCHG_USER");
                this.oXForm.AuthObject(this.objPMTCDTM_UZCHG_USER);
            }
            // Added outside the permission check, so it is always part of the form.
            this.objDATA_VFS_UXDIR_CODE.Name = "Txt_DATA_VFS_UXDIR_CODE";
            this.objDATA_VFS_UXDIR_CODE.Caption = this._Captions.Caption(this.UID_CODE, "lbl_UXDIR_CODE");
            this.objDATA_VFS_UXDIR_CODE.NEW_CELL = true;
            this.objDATA_VFS_UXDIR_CODE.NEW_LINE = true;
            this.objDATA_VFS_UXDIR_CODE.Index = 102002;
            this.objDATA_VFS_UXDIR_CODE.STATUS_CODE = "HIDDEN";
            this.oXForm.AddObject(this.objDATA_VFS_UXDIR_CODE);
            // The screen-id caption carries the fixed text UID02127A and is attached whatever the
            // permission result.
            this.objPMTCDTM_XUID_CODE.NEW_LINE = true;
            this.objPMTCDTM_XUID_CODE.Name = "Txt_PMTCDTM_XUID_CODE";
            this.objPMTCDTM_XUID_CODE.Caption = this._Captions.Caption(this.UID_CODE, "lbl_XUID_CODE");
            this.objPMTCDTM_XUID_CODE.Text = "UID02127A";
            this.oXForm.AuthObject(this.objPMTCDTM_XUID_CODE);
            this._Captions.Caption(this.UID_CODE, "lbl_XUID_CODE");
            // Dependencies are loaded and attached only after every control is on the form.
            xDepend.Process();
            this.oXForm.AddXDepend(xDepend.Depends);
            this.oWindow.AddWebForm(this.oXForm);
            // The list panel runs query QID02127A with 15 rows per page; its OnInit is called with
            // the request context before WxfLook_Up is set.
            this._WebCellsPanel.ZZMUKI_EDITION = IXLELIN_EDITION;
            this._WebCellsPanel.Name = "Wxf";
            this._WebCellsPanel.UID_CODE = this.UID_CODE;
            this._WebCellsPanel.USQL_CODE = "QID02127A";
            this._WebCellsPanel.STATUS_CODE = "VIEW";
            this._WebCellsPanel.IsRender = true;
            this._WebCellsPanel.DbName = this.DbName;
            this._WebCellsPanel.PageSize = 15;
            this._WebCellsPanel.OnInit(objHttpContext);
            this._WebCellsPanel.WxfLook_Up = true;
            // The panel is added to the window only when it has a query code.
            if ((this._WebCellsPanel.USQL_CODE != "")) {
                this.oWindow.AddWxfPanel(this._WebCellsPanel);
            }
            // Window initialisation comes last so that it sees the panels, lookup, form and list
            // panel already attached.
            this.oWindow.DbName = this.DbName;
            this.oWindow.OnInit(objHttpContext);
        }
        
        /// <summary>
        /// Builds the toolbars, syncs the view status and stage, applies any lookup filter to the
        /// list, processes it and writes the window; it relies on the Trans and window set up in
        /// OnInit.
        /// </summary>
        public void Render(HtmlTextWriter objTextWriter) {
            // The list panel's view status and the current view stage are stored in the panel set
            // under the UID02127A key.
            this.objWebPanels.setValue("UID02127A", "view_status", this._WebCellsPanel.VIEW_STATUS);
            this.objWebPanels["UID02127A", "stage"] = this.ZZVIEW_STAGEU_CODE;
            // Three button sets are built, each keyed to the entity's DATA_STATUS_CODE: the BASIC
            // toolbar, the FUNS class set, and the PRINT class set, which also gets the view
            // stage. They are added to the window in that order.
            dbToolbar dbToolbar = new dbToolbar();
            dbToolbar.BTNS_CODE = "BASIC;";
            dbToolbar.UID_CODE = this.UID_CODE;
            dbToolbar.Trans = this.Trans;
            dbToolbar.DATA_STATUS_CODE = this._UID02127AEntity.DATA_STATUS_CODE;
            dbToolbar.Process();
            this.objWebBTNS = dbToolbar.XWebBTNS;
            ZZBTNS zzbtns = new ZZBTNS();
            zzbtns.BTNS_CODE = "UID02127A_FUNS;Basic_VFS";
            zzbtns.UID_CODE = this.UID_CODE;
            zzbtns.BTN_CLASS_CODE = "FUNS";
            zzbtns.Trans = this.Trans;
            zzbtns.DATA_STATUS_CODE = this._UID02127AEntity.DATA_STATUS_CODE;
            zzbtns.Process();
            ZZBTNS zzbtns1 = new ZZBTNS();
            zzbtns1.BTNS_CODE = "ADVANCE;UID02127A";
            zzbtns1.UID_CODE = this.UID_CODE;
            zzbtns1.BTN_CLASS_CODE = "PRINT";
            zzbtns1.VIEW_STAGEU_CODE = this.ZZVIEW_STAGEU_CODE;
            zzbtns1.Trans = this.Trans;
            zzbtns1.DATA_STATUS_CODE = this._UID02127AEntity.DATA_STATUS_CODE;
            zzbtns1.Process();
            this.oWindow.AddToolBar(this.objWebBTNS);
            this.oWindow.AddToolBar(zzbtns.XWebBTNS);
            this.oWindow.AddToolBar(zzbtns1.XWebBTNS);
            // The stage caption shows the current view stage, whether or not it is on the form.
            this.objPMTCDTM_USTAGE_CODE.Text = this.ZZVIEW_STAGEU_CODE;
            // Written back under the same keys OnInit reads them from, and copied into the window
            // and the list panel.
            this._STATUS_DATA["ZZVIEW_STATUS_CODE"] = this.ZZVIEW_STATUS_CODE;
            this._STATUS_DATA["ZZVIEW_STAGEU_CODE"] = this.ZZVIEW_STAGEU_CODE;
            this.oWindow.VIEW_STATUS_CODE = this.ZZVIEW_STATUS_CODE;
            this.oWindow.VIEW_STAGEU_CODE = this.ZZVIEW_STAGEU_CODE;
            this._WebCellsPanel.Trans = this.Trans;
            this._WebCellsPanel.VIEW_STATUS_CODE = this.ZZVIEW_STATUS_CODE;
            this._WebCellsPanel.VIEW_STAGEU_CODE = this.ZZVIEW_STAGEU_CODE;
            this._WebCellsPanel.ZZEventArgs = this.ZZEventArgs;
            // The entity's PK_DATA is given to the list panel as its pointer value before Process.
            this._WebCellsPanel.Pointer_Value = this._UID02127AEntity.PK_DATA;
            if ((this._WebCellsPanel.USQL_CODE != "")) {
                // A filter is added only when both the option and the lookup text are non-empty.
                // The any-column field list is ";PMTCDTM.PMT_CODE;PMTCDTM.PMT_NAME01", with a
                // leading semicolon.
                if ((this._WebOption.Text != "") && (this._WebLookup.Text != "")) {
                    string zzFieldList = "";
                    zzFieldList = (zzFieldList + ";PMTCDTM.PMT_CODE");
                    zzFieldList = (zzFieldList + ";PMTCDTM.PMT_NAME01");
                    ZZTrace.Error(ZFILE_NAME, (object)("lookup_xxxxxx" + this._WebOption.Text));
                    // An option without ";" is either the any-column choice, which searches the
                    // built field list, or one column. For example, option PMTCDTM.PMT_CODE with
                    // lookup A1 gives AddXWhereClause("", "PMTCDTM.PMT_CODE", "A1"). An option
                    // containing ";" is itself used as the any-column field list.
                    if ((this._WebOption.Text.IndexOf(";") < 0)) {
                        if ((this._WebOption.Text == "ZZLOOKUP_ANY_COLUMN")) {
                            this._WebCellsPanel.AddXWhereClause("ZZLOOKUP_ANY_COLUMN", zzFieldList, this._WebLookup.Text);
                        }
                        else {
                            this._WebCellsPanel.AddXWhereClause("", this._WebOption.Text, this._WebLookup.Text);
                        }
                    }
                    else {
                        this._WebCellsPanel.AddXWhereClause("ZZLOOKUP_ANY_COLUMN", this._WebOption.Text, this._WebLookup.Text);
                    }
                }
            }
            // Processing comes after the filter and pointer value are set, so the list reflects
            // both.
            this._WebCellsPanel.Process();
            // The window receives the status store, an empty template, the shared Trans and the
            // exception list before it writes the page.
            this.oWindow.WindowsStatus = this._STATUS_DATA;
            this.oWindow.UID_CODE = "UID02127A";
            this.oWindow.Template = "";
            this.oWindow.Trans = this.Trans;
            this.oWindow.Exceptions = this.Exceptions;
            this.oWindow.Render(objTextWriter);
        }
        
        /// <summary>
        /// Replacing the entity changes what setValue fills, what getValue reads and the data
        /// status and key that Render uses.
        /// </summary>
        public UID02127AE Entity {
            get {
                return this._UID02127AEntity;
            }
            set {
                this._UID02127AEntity = value;
            }
        }
        
        /// <summary>
        /// Routes to the lookup box text, which Render uses as the filter value.
        /// </summary>
        public string ZZLookup {
            get {
                return this._WebLookup.Text;
            }
            set {
                this._WebLookup.Text = value;
            }
        }
        
        /// <summary>
        /// Routes to the option box text, which Render uses to choose the filter column or columns.
        /// </summary>
        public string ZZWebOption {
            get {
                return this._WebOption.Text;
            }
            set {
                this._WebOption.Text = value;
            }
        }
        
        /// <summary>
        /// Setting this after OnInit changes where getValue and Render write, but not the panel set
        /// already handed to the window.
        /// </summary>
        public WebPanels ZZPanels {
            get {
                return this.objWebPanels;
            }
            set {
                this.objWebPanels = value;
            }
        }
        
        /// <summary>
        /// OnInit overwrites this with ZZGeneral.DbName(), so a value set beforehand does not
        /// survive initialisation.
        /// </summary>
        public string DbName {
            get {
                return this._DbName;
            }
            set {
                this._DbName = value;
            }
        }
        
        /// <summary>
        /// OnInit overwrites this from the status store and uses it to find the live session block.
        /// </summary>
        public string ZZLiveBlock {
            get {
                return this._ZZLiveBlock;
            }
            set {
                this._ZZLiveBlock = value;
            }
        }
        
        /// <summary>
        /// OnInit fills this from the live session block; it feeds the SECURITY_CODE permission
        /// check.
        /// </summary>
        public string ZZLOGON_ID {
            get {
                return this._ZZLOGON_ID;
            }
            set {
                this._ZZLOGON_ID = value;
            }
        }
        
        /// <summary>
        /// Filled from the status store in OnInit.
        /// </summary>
        public string ZZEventOpts {
            get {
                return this._ZZEventOpts;
            }
            set {
                this._ZZEventOpts = value;
            }
        }
        
        /// <summary>
        /// OnInit fills this from the status store; Render writes it to the window, the list panel
        /// and back to the store.
        /// </summary>
        public string ZZVIEW_STATUS_CODE {
            get {
                return this._ZZVIEW_STATUS_CODE;
            }
            set {
                this._ZZVIEW_STATUS_CODE = value;
            }
        }
        
        /// <summary>
        /// Setting this after OnInit changes the stage caption, the PRINT buttons, the panel stage
        /// entry and the list panel at Render.
        /// </summary>
        public string ZZVIEW_STAGEU_CODE {
            get {
                return this._ZZVIEW_STAGEU_CODE;
            }
            set {
                this._ZZVIEW_STAGEU_CODE = value;
            }
        }
        
        public string ZZEventStatus {
            get {
                return this._ZZEventStatus;
            }
            set {
                this._ZZEventStatus = value;
            }
        }
        
        public string ZZEventStage {
            get {
                return this._ZZEventStage;
            }
            set {
                this._ZZEventStage = value;
            }
        }
        
        /// <summary>
        /// Filled in OnInit and passed to the list panel in Render.
        /// </summary>
        public string ZZEventArgs {
            get {
                return this._ZZEventArgs;
            }
            set {
                this._ZZEventArgs = value;
            }
        }
        
        /// <summary>
        /// OnInit takes this from the status store, falling back to the live session block when it
        /// is empty, and passes it to the window.
        /// </summary>
        public string LOGON_LANG {
            get {
                return this._LOGON_LANG;
            }
            set {
                this._LOGON_LANG = value;
            }
        }
        
        public string ATVT_CODE {
            get {
                return this._ATVT_CODE;
            }
            set {
                this._ATVT_CODE = value;
            }
        }
        
        /// <summary>
        /// Backed by a field that starts as "NONE"; the toolbar status comes from the entity
        /// instead.
        /// </summary>
        public string DATA_STATUS_CODE {
            get {
                return this._DATA_STATUS_CODE;
            }
            set {
                this._DATA_STATUS_CODE = value;
            }
        }
    }
}
