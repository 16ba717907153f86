/*
 * Holds one payment-code record from table PMTCDTM together with the request state that travels
 * with it between the screen and the business layer. The four column properties carry
 * AttributeMapping attributes naming their table and column; the rest carry status and activity
 * codes, P_DATA, a Wxf object, access codes and audit fields. The screen action passes an instance
 * to its model and reads a returned instance back, adopting it when DATA_STATUS_CODE is "Verified"
 * or when Exceptions is empty. Every string field except DATA_STATUS_CODE starts as an empty
 * string rather than null.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Dot.StreamObject;
using Ixlelin.Framework.Util;

/// <summary>
/// Program name : Payment by receipt
/// File name	 : /User/UserPanel/UID02127A/UID02127AE.cs
/// default_page	 : index.aspx
/// location		 : /User/UserPanel/UID02127A
/// Generate BY  : GenControl
/// Project      : Dot_2009
/// No.Version   : 2010.1.0
/// </summary>

namespace Ixlelin.UserPanel
{
    /// <summary>
    /// Each property is a plain get and set over a private field declared at the end of the class,
    /// except PK_DATA, which is computed and read-only.
    /// </summary>
    public class UID02127AE : EntityObject
    {
        // Column
        [AttributeMapping(TableName = "PMTCDTM", ColumnName = "PMT_CODE")]
        public string PMT_CODE
        {
            get { return _PMT_CODE; }
            set { _PMT_CODE = value; }
        }
        [AttributeMapping(TableName = "PMTCDTM", ColumnName = "PMT_NAME01")]
        public string PMT_NAME01
        {
            get { return _PMT_NAME01; }
            set { _PMT_NAME01 = value; }
        }
        /// <summary>
        /// Decimal column that defaults to 0.0M, so an unset value reads as zero rather than null.
        /// </summary>
        [AttributeMapping(TableName = "PMTCDTM", ColumnName = "PMT_CR_DAY")]
        public decimal PMT_CR_DAY
        {
            get { return _PMT_CR_DAY; }
            set { _PMT_CR_DAY = value; }
        }
        [AttributeMapping(TableName = "PMTCDTM", ColumnName = "PMT_AMS_BIT")]
        public bool PMT_AMS_BIT
        {
            get { return _PMT_AMS_BIT; }
            set { _PMT_AMS_BIT = value; }
        }
        
        // Communication Area Data
        public List<LogisticException> Exceptions = new List<LogisticException>(); // Communication Area Data
        /// <summary>
        /// Starts as "Unproven"; the screen action adopts a retrieved entity only when the model
        /// returns this as "Verified", so an entity whose status is never changed is not adopted on
        /// retrieve.
        /// </summary>
        public string DATA_STATUS_CODE
        {
            get { return _DATA_STATUS_CODE; }
            set { _DATA_STATUS_CODE = value; }
        }
        public string DATA_ATVT_CODE
        {
            get { return _DATA_ATVT_CODE; }
            set { _DATA_ATVT_CODE = value; }
        }
        public string ATVT_CODE
        {
            get { return _ATVT_CODE; }
            set { _ATVT_CODE = value; }
        }
        public string P_DATA
        {
            get { return _P_DATA; }
            set { _P_DATA = value; }
        }
        public Wxf Wxf
        {
            get { return _Wxf; }
            set { _Wxf = value; }
        }

        /// <summary>
        /// Web panel control with Cross-reference in VIEW.
        /// </summary>
        public string PK_DATA
        {
            // Recomputed on every read from the current PMT_CODE: with PMT_CODE "C01" the text
            // "PMT_CODE=C01" is Base64-encoded. That is a name=value pair of the same shape the
            // PICKUP branch of the screen action splits on '=' with Base64 decoding enabled.
            get { return ZZGeneral.Base64Encoder("PMT_CODE=" + PMT_CODE); }
        }

        /// <summary>
        /// For Special Access Authority
        /// </summary>
        public string USECURITY_CODE1
        {
            get { return _USECURITY_CODE1 ;}
            set { _USECURITY_CODE1 = value; }
        }
        public string USECURITY_CODE2
        {
            get { return _USECURITY_CODE2; }
            set { _USECURITY_CODE2 = value; }
        }
        public string USECURITY_CODE3
        {
            get { return _USECURITY_CODE3; }
            set { _USECURITY_CODE3 = value; }
        }
        public string USECURITY_CODE4
        {
            get { return _USECURITY_CODE4; }
            set { _USECURITY_CODE4 = value; }
        }
        public string USECURITY_CODE5
        {
            get { return _USECURITY_CODE5; }
            set { _USECURITY_CODE5 = value; }
        }
        public string USECURITY_CODE6
        {
            get { return _USECURITY_CODE6; }
            set { _USECURITY_CODE6 = value; }
        }
        /// <summary>
        /// Defaults to 50 rather than 0, and nothing in this class checks its range.
        /// </summary>
        public int USECURITY_RIGHT
        {
            get { return _USECURITY_RIGHT; }
            set { _USECURITY_RIGHT = value; }
        }
        
        /// <summary>
        /// For system level
        /// </summary>
        public string UZADD_DATE
        {
            get { return _UZADD_DATE; }
            set { _UZADD_DATE = value; }
        }
        public string UZADD_USER
        {
            get { return _UZADD_USER; }
            set { _UZADD_USER = value; }
        }
        public string UZCHG_DATE
        {
            get { return _UZCHG_DATE; }
            set { _UZCHG_DATE = value; }
        }
        public string UZCHG_USER
        {
            get { return _UZCHG_USER; }
            set { _UZCHG_USER = value; }
        }
        
        // Column data
        private string _PMT_CODE = "";
        private string _PMT_NAME01 = "";
        private decimal _PMT_CR_DAY = 0.0M;
        private bool _PMT_AMS_BIT = false;
        
        // Communication Area Data
        private string _DATA_ATVT_CODE = "";
        /// <summary>
        /// The initial status, so a new entity is not "Verified" until some code outside this class
        /// sets it.
        /// </summary>
        private string _DATA_STATUS_CODE = "Unproven";
        private string _ATVT_CODE = "";
        private string _P_DATA = "";
        /// <summary>
        /// Each entity creates its own Wxf instance, so two entities share one only if the setter
        /// assigns the same object to both.
        /// </summary>
        private Wxf _Wxf = new Wxf();

        // System Data
        private string _USECURITY_CODE1 = "";
        private string _USECURITY_CODE2 = "";
        private string _USECURITY_CODE3 = "";
        private string _USECURITY_CODE4 = "";
        private string _USECURITY_CODE5 = "";
        private string _USECURITY_CODE6 = "";
        private int _USECURITY_RIGHT = 50;
        private string _UZADD_DATE = "";
        private string _UZADD_USER = "";
        private string _UZCHG_DATE = "";
        private string _UZCHG_USER = "";
    }
}
