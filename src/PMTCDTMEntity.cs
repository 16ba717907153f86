/*
 * Carries one PMTCDTM row between the database and the screen code. StreamContext finds every
 * property that has an AttributeMapping by reflection. It builds its SELECT, INSERT, UPDATE and
 * DELETE statements from those mappings, and takes the key columns from the table's declared
 * primary key. Fill converts each non-null column value to the property's type. The inherited
 * Verified flag decides whether SaveChanges inserts the row or updates it.
 */
using System;
using Dot.StreamObject;

namespace Ixlelin.Entity
{
    /// <summary>
    /// One row of PMTCDTM, the payment terms table, as UID02127AM reads and writes it.
    /// </summary>
    public class PMTCDTMEntity : EntityObject
    {
        /// <summary>
        /// Select, SaveChanges and DeleteEntity take the table name from the first mapped property,
        /// so every mapping here has to name PMTCDTM. Select lists the columns in the same property
        /// order that Fill uses to index the row values.
        /// </summary>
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
        /// Fill goes through Convert.ChangeType, so a whole number stored in SQLite, such as 30,
        /// arrives here as 30M.
        /// </summary>
        [AttributeMapping(TableName = "PMTCDTM", ColumnName = "PMT_CR_DAY")]
        public decimal PMT_CR_DAY
        {
            get { return _PMT_CR_DAY; }
            set { _PMT_CR_DAY = value; }
        }
        /// <summary>
        /// A stored 1 becomes true and a stored 0 becomes false through Convert.ChangeType.
        /// </summary>
        [AttributeMapping(TableName = "PMTCDTM", ColumnName = "PMT_AMS_BIT")]
        public bool PMT_AMS_BIT
        {
            get { return _PMT_AMS_BIT; }
            set { _PMT_AMS_BIT = value; }
        }
        /// <summary>
        /// While this holds DateTime.MinValue, Run sends it to the database as NULL, and
        /// XConvert.ToDateTimeString shows it as "".
        /// </summary>
        [AttributeMapping(TableName = "PMTCDTM", ColumnName = "ZADD_DATE")]
        public DateTime ZADD_DATE
        {
            get { return _ZADD_DATE; }
            set { _ZADD_DATE = value; }
        }
        [AttributeMapping(TableName = "PMTCDTM", ColumnName = "ZADD_USER")]
        public string ZADD_USER
        {
            get { return _ZADD_USER; }
            set { _ZADD_USER = value; }
        }
        [AttributeMapping(TableName = "PMTCDTM", ColumnName = "ZCHG_DATE")]
        public DateTime ZCHG_DATE
        {
            get { return _ZCHG_DATE; }
            set { _ZCHG_DATE = value; }
        }
        [AttributeMapping(TableName = "PMTCDTM", ColumnName = "ZCHG_USER")]
        public string ZCHG_USER
        {
            get { return _ZCHG_USER; }
            set { _ZCHG_USER = value; }
        }
        [AttributeMapping(TableName = "PMTCDTM", ColumnName = "ZSECURITY_CODE1")]
        public string ZSECURITY_CODE1
        {
            get { return _ZSECURITY_CODE1; }
            set { _ZSECURITY_CODE1 = value; }
        }
        [AttributeMapping(TableName = "PMTCDTM", ColumnName = "ZSECURITY_CODE2")]
        public string ZSECURITY_CODE2
        {
            get { return _ZSECURITY_CODE2; }
            set { _ZSECURITY_CODE2 = value; }
        }
        [AttributeMapping(TableName = "PMTCDTM", ColumnName = "ZSECURITY_CODE3")]
        public string ZSECURITY_CODE3
        {
            get { return _ZSECURITY_CODE3; }
            set { _ZSECURITY_CODE3 = value; }
        }
        [AttributeMapping(TableName = "PMTCDTM", ColumnName = "ZSECURITY_CODE4")]
        public string ZSECURITY_CODE4
        {
            get { return _ZSECURITY_CODE4; }
            set { _ZSECURITY_CODE4 = value; }
        }
        [AttributeMapping(TableName = "PMTCDTM", ColumnName = "ZSECURITY_CODE5")]
        public string ZSECURITY_CODE5
        {
            get { return _ZSECURITY_CODE5; }
            set { _ZSECURITY_CODE5 = value; }
        }
        [AttributeMapping(TableName = "PMTCDTM", ColumnName = "ZSECURITY_CODE6")]
        public string ZSECURITY_CODE6
        {
            get { return _ZSECURITY_CODE6; }
            set { _ZSECURITY_CODE6 = value; }
        }
        [AttributeMapping(TableName = "PMTCDTM", ColumnName = "ZSECURITY_RIGHT")]
        public int ZSECURITY_RIGHT
        {
            get { return _ZSECURITY_RIGHT; }
            set { _ZSECURITY_RIGHT = value; }
        }

        /// <summary>
        /// Fill skips NULL columns, so these initial values stay in place when a new entity is read
        /// from a row with NULLs. When RetrieveEntity(entity) refills an existing object, a NULL
        /// column leaves that object's earlier value untouched.
        /// </summary>
        private string _PMT_CODE = "";
        private string _PMT_NAME01 = "";
        private decimal _PMT_CR_DAY = 0.0M;
        private bool _PMT_AMS_BIT = false;
        private DateTime _ZADD_DATE = DateTime.MinValue;
        private string _ZADD_USER = "";
        private DateTime _ZCHG_DATE = DateTime.MinValue;
        private string _ZCHG_USER = "";
        private string _ZSECURITY_CODE1 = "";
        private string _ZSECURITY_CODE2 = "";
        private string _ZSECURITY_CODE3 = "";
        private string _ZSECURITY_CODE4 = "";
        private string _ZSECURITY_CODE5 = "";
        private string _ZSECURITY_CODE6 = "";
        private int _ZSECURITY_RIGHT = 0;
    }
}
