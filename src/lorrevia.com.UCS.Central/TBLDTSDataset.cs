/*
 * Maps one row of table E01T to an object and back, reading rows through SetRecord and writing
 * them with SQL text built from the current property values. Writes use optimistic concurrency on
 * the E01903 update count: Update and Delete match both the key and the expected count, and throw
 * unless exactly one row is affected. A group of extended settings has no columns of its own; the
 * private Information property packs them into the single E01900 column and unpacks them again.
 * EncodeString packs the whole record into one encrypted string, and Restore_Insert or
 * Restore_Update write such a string back into the table.
 */
namespace lorrevia.com.UCS.Central
{
    using lorrevia.com.Bridge.Common;
    using lorrevia.com.Bridge.DB;
    using System;
    using System.Collections.Generic;
    using System.Data.SqlClient;

    public class TBLDTSDataset : TBLBaseOwner
    {
        /// <summary>
        /// Key handed to CryptoP2 both by EncodeString when encoding and by doSetEncodeString when
        /// decoding, so both sides always use this one value.
        /// </summary>
        private const string c_EncodeKey = "ENCODE_KEY_PLACEHOLDER";
        /// <summary>
        /// The {0} slot receives the key already formatted by SetDBString, so callers pass the raw
        /// DatasetID.
        /// </summary>
        private const string c_UniqueSelect = "Select * From E01T Where E01000 = {0}";
        /// <summary>
        /// UPDLOCK makes SQL Server hold an update lock on the row until the transaction ends,
        /// which is why only the transaction overloads use this text.
        /// </summary>
        private const string c_UniqueSelectLock = "Select * From E01T with (UPDLOCK) Where E01000 = {0}";

        /// <summary>
        /// Gives a fresh record with a new GUID key and the defaults from ClearRecord, ready for
        /// Insert.
        /// </summary>
        public TBLDTSDataset()
        {
            this.ClearRecord();
        }

        /// <summary>
        /// The reader must already be on a row, because SetRecord reads every E01T column by name.
        /// </summary>
        public TBLDTSDataset(SqlDataReader inSqlReader)
        {
            this.SetRecord(inSqlReader);
        }

        public string DatasetCD { get; set; }

        /// <summary>
        /// E01000 primary key, used in every WHERE clause; it is set only by ClearRecord, SetRecord
        /// and doSetEncodeString.
        /// </summary>
        public string DatasetID { get; private set; }

        public string AWSCertificateID { get; set; }

        public bool AllowUpload { get; set; }

        public DTSDatasetTypeCode DTSDatasetType { get; set; }

        public DTSStorageTypeCode DTSStorageType { get; set; }

        /// <summary>
        /// Row version kept in E01903; Update raises it by one and matches the old value, so a
        /// stale object cannot overwrite a newer row.
        /// </summary>
        public int UpdateCount { get; private set; }

        public UTCDateTime CreateTime { get; private set; }

        public UTCDateTime UpdateTime { get; private set; }

        public void Delete(UCSDBTransactionOwner inUCSDBTransactionOwner, int inUpCount)
        {
            this.Delete(inUCSDBTransactionOwner, inUpCount, TBLBaseOwner.CommandTimeout);
        }

        /// <summary>
        /// Uses the count loaded into this object, so the delete fails if another writer has
        /// updated the row since it was read.
        /// </summary>
        public void Delete(UCSDBTransactionOwner inUCSDBTransactionOwner)
        {
            this.Delete(inUCSDBTransactionOwner, this.UpdateCount);
        }

        public void Delete(UCSDBTransactionOwner inUCSDBTransactionOwner, int inUpCount, int inCommandTimeout)
        {
            // Matching on both the key and the count means a missing row or a changed E01903
            // affects 0 rows instead of deleting the wrong version.
            using (SqlCommand cmd = TBLBaseOwner.GetSQLCommand("Delete from E01T WHERE E01000 = " + DBTableSQLBase.SetDBString(this.DatasetID) + " and E01903 = " + DBTableSQLBase.SetDBInt(inUpCount), inUCSDBTransactionOwner, inCommandTimeout))
            {
                int tmpUpCount = cmd.ExecuteNonQuery();
                // Zero rows means the row is gone or its count no longer matches; either way the
                // caller gets an exception, not a silent no-op.
                if (tmpUpCount != 1)
                {
                    throw new SQLNonQueryException("Delete Error : UpCount=" + tmpUpCount.ToString());
                }
            }
        }

        /// <summary>
        /// The value order must match the column list; E01900 receives the packed Information
        /// string, and a blank AWSCertificateID goes through SetDBString_Null.
        /// </summary>
        private string doGetInsertSQL()
        {
            return ("insert into E01T (E01000,E01001,E01002,E01003,E01100,E01110,E01900,E01901,E01902,E01903) values (" + DBTableSQLBase.SetDBString(this.DatasetID) + "," + DBTableSQLBase.SetDBString(this.DatasetCD) + "," + DBTableSQLBase.SetDBBoolString(this.AllowUpload) + "," + DBTableSQLBase.SetDBInt((int) this.DTSDatasetType) + "," + DBTableSQLBase.SetDBInt((int) this.DTSStorageType) + "," + DBTableSQLBase.SetDBString_Null(this.AWSCertificateID) + "," + DBTableSQLBase.SetDBString(this.Information) + "," + DBTableSQLBase.SetDBUTCDateTime(this.CreateTime) + "," + DBTableSQLBase.SetDBUTCDateTime(this.UpdateTime) + "," + DBTableSQLBase.SetDBInt(this.UpdateCount) + ")");
        }

        /// <summary>
        /// Disposes the passed command along with the reader, so each call needs a freshly built
        /// command; returns null when no row matches and reads only the first row.
        /// </summary>
        private static TBLDTSDataset doGetTBLDTSDataset(SqlCommand incmd)
        {
            using (incmd)
            using (SqlDataReader reader = incmd.ExecuteReader())
            {
                if (!reader.HasRows)
                {
                    return null;
                }
                if (!reader.Read())
                {
                    return null;
                }
                return new TBLDTSDataset(reader);
            }
        }

        /// <summary>
        /// Reads every row the command returns; no rows gives an empty array, not null.
        /// </summary>
        private static TBLDTSDataset[] doGetTBLDTSDatasets(SqlCommand incmd)
        {
            List<TBLDTSDataset> list = new List<TBLDTSDataset>();
            using (incmd)
            using (SqlDataReader reader = incmd.ExecuteReader())
            {
                while (reader.Read())
                {
                    TBLDTSDataset item = new TBLDTSDataset(reader);
                    list.Add(item);
                }
            }
            return list.ToArray();
        }

        /// <summary>
        /// SET writes the already raised UpdateCount while WHERE checks inUpCount. For example, an
        /// object loaded with 3 is raised to 4 by UpdateSQL, giving E01903=4 ... WHERE E01903=3.
        /// </summary>
        private string doGetUpdateSQL(int inUpCount)
        {
            return ("UPDATE E01T SET E01001=" + DBTableSQLBase.SetDBString(this.DatasetCD) + ",E01002=" + DBTableSQLBase.SetDBBoolString(this.AllowUpload) + ",E01003=" + DBTableSQLBase.SetDBInt((int) this.DTSDatasetType) + ",E01100=" + DBTableSQLBase.SetDBInt((int) this.DTSStorageType) + ",E01110=" + DBTableSQLBase.SetDBString_Null(this.AWSCertificateID) + ",E01900=" + DBTableSQLBase.SetDBString(this.Information) + ",E01901=" + DBTableSQLBase.SetDBUTCDateTime(this.CreateTime) + ",E01902=" + DBTableSQLBase.SetDBUTCDateTime(this.UpdateTime) + ",E01903=" + DBTableSQLBase.SetDBInt(this.UpdateCount) + " WHERE E01000 = " + DBTableSQLBase.SetDBString(this.DatasetID) + " and   E01903 = " + DBTableSQLBase.SetDBInt(inUpCount));
        }

        /// <summary>
        /// Slots 6 to 8 are written empty by EncodeString and are not read here; int.Parse and
        /// bool.Parse throw FormatException on malformed slots, and assigning Information unpacks
        /// every extended setting as well.
        /// </summary>
        private void doSetEncodeString(string inDatasetID, string inEncodeString)
        {
            BSTRX bstrx = new BSTRX(new CryptoP2(c_EncodeKey).Decode(inEncodeString), BSTRX.StringStyle.OnlyCR);
            this.DatasetID = bstrx[0];
            this.DatasetCD = bstrx[1];
            this.AllowUpload = bool.Parse(bstrx[2]);
            this.DTSDatasetType = (DTSDatasetTypeCode) int.Parse(bstrx[3]);
            this.DTSStorageType = (DTSStorageTypeCode) int.Parse(bstrx[4]);
            this.AWSCertificateID = bstrx[5];
            this.Information = bstrx[9];
            this.CreateTime = new UTCDateTime(bstrx[10]);
            this.UpdateTime = new UTCDateTime(bstrx[11]);
            this.UpdateCount = int.Parse(bstrx[12]);
        }

        /// <summary>
        /// Connection overloads read outside a transaction; all four plain getters return null when
        /// the key is not found.
        /// </summary>
        public static TBLDTSDataset GetTBLDTSDataset(UCSDBConnectOwner inUCSDBConnectOwner, string inPrimaryKey)
        {
            return doGetTBLDTSDataset(TBLBaseOwner.GetSQLCommand(string.Format(c_UniqueSelect, DBTableSQLBase.SetDBString(inPrimaryKey)), inUCSDBConnectOwner));
        }

        public static TBLDTSDataset GetTBLDTSDataset(UCSDBConnectOwner inUCSDBConnectOwner, string inPrimaryKey, int inCommandTimeout)
        {
            return doGetTBLDTSDataset(TBLBaseOwner.GetSQLCommand(string.Format(c_UniqueSelect, DBTableSQLBase.SetDBString(inPrimaryKey)), inUCSDBConnectOwner, inCommandTimeout));
        }

        public static TBLDTSDataset GetTBLDTSDataset(UCSDBTransactionOwner inUCSDBTransactionOwner, string inPrimaryKey)
        {
            return doGetTBLDTSDataset(TBLBaseOwner.GetSQLCommand(string.Format(c_UniqueSelect, DBTableSQLBase.SetDBString(inPrimaryKey)), inUCSDBTransactionOwner));
        }

        public static TBLDTSDataset GetTBLDTSDataset(UCSDBTransactionOwner inUCSDBTransactionOwner, string inPrimaryKey, int inCommandTimeout)
        {
            return doGetTBLDTSDataset(TBLBaseOwner.GetSQLCommand(string.Format(c_UniqueSelect, DBTableSQLBase.SetDBString(inPrimaryKey)), inUCSDBTransactionOwner, inCommandTimeout));
        }

        /// <summary>
        /// Lock variants accept only a transaction, because the row lock lasts until that
        /// transaction commits or rolls back.
        /// </summary>
        public static TBLDTSDataset GetTBLDTSDatasetWithLock(UCSDBTransactionOwner inUCSDBTransactionOwner, string inPrimaryKey)
        {
            return doGetTBLDTSDataset(TBLBaseOwner.GetSQLCommand(string.Format(c_UniqueSelectLock, DBTableSQLBase.SetDBString(inPrimaryKey)), inUCSDBTransactionOwner));
        }

        public static TBLDTSDataset GetTBLDTSDatasetWithLock(UCSDBTransactionOwner inUCSDBTransactionOwner, string inPrimaryKey, int inCommandTimeout)
        {
            return doGetTBLDTSDataset(TBLBaseOwner.GetSQLCommand(string.Format(c_UniqueSelectLock, DBTableSQLBase.SetDBString(inPrimaryKey)), inUCSDBTransactionOwner, inCommandTimeout));
        }

        /// <summary>
        /// Uses the shared default TBLBaseOwner.CommandTimeout.
        /// </summary>
        public static TBLDTSDataset[] GetTBLDTSDatasetPage(string inSelect, int inRowNumber, int inOffset, UCSDBConnectOwner inUCSDBConnectOwner)
        {
            return GetTBLDTSDatasetPage(inSelect, inRowNumber, inOffset, inUCSDBConnectOwner, TBLBaseOwner.CommandTimeout);
        }

        public static TBLDTSDataset[] GetTBLDTSDatasetPage(string inSelect, int inRowNumber, int inOffset, UCSDBConnectOwner inUCSDBConnectOwner, int inCommandTimeout)
        {
            List<TBLDTSDataset> list = new List<TBLDTSDataset>();
            // PageControl wraps inSelect with the row number and offset to build the paged query,
            // so inSelect must return the E01T columns that SetRecord reads.
            using (SqlCommand cmd = TBLBaseOwner.GetSQLCommand(PageControl.GetPageControlSelectString(inSelect, inRowNumber, inOffset), inUCSDBConnectOwner, inCommandTimeout))
            {
                using (SqlDataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        list.Add(new TBLDTSDataset(reader));
                        reader.NextResult();
                    }
                }
            }
            return list.ToArray();
        }

        /// <summary>
        /// Runs caller-supplied SQL as is; the result must contain every E01T column that SetRecord
        /// reads by name.
        /// </summary>
        public static TBLDTSDataset[] GetTBLDTSDatasets(string inSelect, UCSDBConnectOwner inUCSDBConnectOwner)
        {
            return doGetTBLDTSDatasets(TBLBaseOwner.GetSQLCommand(inSelect, inUCSDBConnectOwner));
        }

        public static TBLDTSDataset[] GetTBLDTSDatasets(string inSelect, UCSDBConnectOwner inUCSDBConnectOwner, int inCommandTimeout)
        {
            return doGetTBLDTSDatasets(TBLBaseOwner.GetSQLCommand(inSelect, inUCSDBConnectOwner, inCommandTimeout));
        }

        public static TBLDTSDataset[] GetTBLDTSDatasets(string inSelect, UCSDBTransactionOwner inUCSDBTransactionOwner)
        {
            return doGetTBLDTSDatasets(TBLBaseOwner.GetSQLCommand(inSelect, inUCSDBTransactionOwner));
        }

        public static TBLDTSDataset[] GetTBLDTSDatasets(string inSelect, UCSDBTransactionOwner inUCSDBTransactionOwner, int inCommandTimeout)
        {
            return doGetTBLDTSDatasets(TBLBaseOwner.GetSQLCommand(inSelect, inUCSDBTransactionOwner, inCommandTimeout));
        }

        public void Insert(UCSDBTransactionOwner inUCSDBTransactionOwner)
        {
            this.Insert(inUCSDBTransactionOwner, TBLBaseOwner.CommandTimeout);
        }

        /// <summary>
        /// Unlike Update, a failed insert leaves the timestamps that InsertSQL set, because nothing
        /// is restored.
        /// </summary>
        public void Insert(UCSDBTransactionOwner inUCSDBTransactionOwner, int inCommandTimeout)
        {
            using (SqlCommand cmd = TBLBaseOwner.GetSQLCommand(this.InsertSQL(), inUCSDBTransactionOwner, inCommandTimeout))
            {
                int tmpUpCount = cmd.ExecuteNonQuery();
                if (tmpUpCount != 1)
                {
                    throw new SQLNonQueryException("Insert Error : UpCount=" + tmpUpCount.ToString());
                }
            }
        }

        /// <summary>
        /// Stamps the current time into CreateTime and copies the same value into the existing
        /// UpdateTime instance before building the SQL, so the object holds the times the row
        /// receives; UpdateCount is written unchanged.
        /// </summary>
        private string InsertSQL()
        {
            this.CreateTime = UTCDateTime.NowDateTime;
            this.UpdateTime.DateTime = this.CreateTime.DateTime;
            return this.doGetInsertSQL();
        }

        /// <summary>
        /// Decodes an EncodeString value and inserts it as it stands, keeping the encoded
        /// timestamps and count instead of restamping them as Insert does.
        /// </summary>
        public void Restore_Insert(UCSDBTransactionOwner inUCSDBTransactionOwner, string inDatasetID, string inEncodeString)
        {
            this.doSetEncodeString(inDatasetID, inEncodeString);
            using (SqlCommand cmd = TBLBaseOwner.GetSQLCommand(this.doGetInsertSQL(), inUCSDBTransactionOwner, TBLBaseOwner.CommandTimeout))
            {
                int tmpUpCount = cmd.ExecuteNonQuery();
                if (tmpUpCount != 1)
                {
                    throw new SQLNonQueryException("Restore_Insert  Error : UpCount=" + tmpUpCount.ToString());
                }
            }
        }

        public void Restore_Update(UCSDBTransactionOwner inUCSDBTransactionOwner, string inDatasetID, string inEncodeString)
        {
            // Saved before decoding, because decoding overwrites UpdateCount; the WHERE clause
            // must match the count this object held, while SET writes the decoded one.
            int tmpSaveUpdateCount = this.UpdateCount;
            this.doSetEncodeString(inDatasetID, inEncodeString);
            using (SqlCommand cmd = TBLBaseOwner.GetSQLCommand(this.doGetUpdateSQL(tmpSaveUpdateCount), inUCSDBTransactionOwner, TBLBaseOwner.CommandTimeout))
            {
                int tmpUpCount = cmd.ExecuteNonQuery();
                if (tmpUpCount != 1)
                {
                    throw new SQLNonQueryException("Restore_Update Error : UpCount=" + tmpUpCount.ToString());
                }
            }
        }

        /// <summary>
        /// Reverses doGetInsertSQL column by column; a NULL E01110 becomes an empty string.
        /// </summary>
        private void SetRecord(SqlDataReader inSqlReader)
        {
            this.DatasetID = DBSQLControl.GetDBString(inSqlReader["E01000"]);
            this.DatasetCD = DBSQLControl.GetDBString(inSqlReader["E01001"]);
            this.AllowUpload = DBSQLControl.GetDBBoolString(inSqlReader["E01002"]);
            this.DTSDatasetType = (DTSDatasetTypeCode) DBSQLControl.GetDBInt(inSqlReader["E01003"]);
            this.DTSStorageType = (DTSStorageTypeCode) DBSQLControl.GetDBInt(inSqlReader["E01100"]);
            this.AWSCertificateID = DBSQLControl.GetDBString_Null(inSqlReader["E01110"], string.Empty);
            // Assigning Information parses the Base64 package and fills all thirteen extended
            // properties.
            this.Information = DBSQLControl.GetDBString(inSqlReader["E01900"]);
            this.CreateTime = DBSQLControl.GetDBUTCDateTime(inSqlReader["E01901"]);
            this.UpdateTime = DBSQLControl.GetDBUTCDateTime(inSqlReader["E01902"]);
            this.UpdateCount = DBSQLControl.GetDBInt(inSqlReader["E01903"]);
        }

        public void Update(UCSDBTransactionOwner inUCSDBTransactionOwner)
        {
            // Passes the object's own count, so the update succeeds only when the row still has
            // the version that was loaded.
            this.Update(inUCSDBTransactionOwner, this.UpdateCount, TBLBaseOwner.CommandTimeout);
        }

        public void Update(UCSDBTransactionOwner inUCSDBTransactionOwner, int inUpCount)
        {
            this.Update(inUCSDBTransactionOwner, inUpCount, TBLBaseOwner.CommandTimeout);
        }

        public void Update(UCSDBTransactionOwner inUCSDBTransactionOwner, int inUpCount, int inCommandTimeout)
        {
            // Both values are saved because UpdateSQL changes them before the SQL runs; the time
            // is copied into a separate instance that holds the same DateTime.
            int tmpSaveUpdateCount = this.UpdateCount;
            UTCDateTime tmpSaveUpdateTime = new UTCDateTime(this.UpdateTime.DateTime);
            try
            {
                using (SqlCommand cmd = TBLBaseOwner.GetSQLCommand(this.UpdateSQL(inUpCount), inUCSDBTransactionOwner, inCommandTimeout))
                {
                    int tmpUpCount = cmd.ExecuteNonQuery();
                    // Zero rows means a stale count or a deleted row; the object's count and time
                    // are put back before throwing.
                    if (tmpUpCount != 1)
                    {
                        this.UpdateCount = tmpSaveUpdateCount;
                        this.UpdateTime = tmpSaveUpdateTime;
                        throw new SQLNonQueryException("Update Error : UpCount=" + tmpUpCount.ToString());
                    }
                }
            }
            catch
            {
                // Also undoes the changes on any other failure, such as a timeout, so after a
                // failed call the object holds the count it had before and can be retried or
                // reloaded.
                this.UpdateCount = tmpSaveUpdateCount;
                this.UpdateTime = tmpSaveUpdateTime;
                throw;
            }
        }

        private string UpdateSQL(int inUpCount)
        {
            // Raises the count before building the SQL, so the row and the object end with the
            // same new value.
            this.UpdateCount++;
            this.UpdateTime = UTCDateTime.NowDateTime;
            return this.doGetUpdateSQL(inUpCount);
        }

        /// <summary>
        /// Also resets the extended settings, so a new record's Information packs the values set
        /// here, such as 10 and 30 minutes and -1 for the expiry and generation limits.
        /// </summary>
        private void ClearRecord()
        {
            this.DatasetID = GUID.GetGUID();
            this.DatasetCD = string.Empty;
            this.AllowUpload = true;
            this.DTSDatasetType = DTSDatasetTypeCode.Standard;
            this.DTSStorageType = DTSStorageTypeCode.Standard;
            this.AWSCertificateID = string.Empty;
            this.CreateTime = UTCDateTime.InitialDateTime;
            this.UpdateTime = UTCDateTime.InitialDateTime;
            this.UpdateCount = 0;
            this.DatasetName = string.Empty;
            this.UploadTimeoutMinutes = 10;
            this.UploadTimeoutRepeatMinutes = 30;
            this.DownloadTimeoutMinutes = 10;
            this.DownloadTimeoutRepeatMinutes = 30;
            this.AllowUploadOtherLinkUsers = false;
            this.AllowDownloadOtherLinkUsers = false;
            this.DataExpireDays = -1;
            this.DataMaximumGeneration = -1;
            this.AllowPipelineDownload = false;
            this.S3ServerSideEncoding = false;
            this.S3RegionSystemName = string.Empty;
            this.S3BucketName = string.Empty;
        }

        /// <summary>
        /// Thirteen slots, with 6 to 8 left empty; slot 9 nests the packed Information, so the
        /// extended settings travel inside it, and times keep milliseconds. doSetEncodeString reads
        /// the same slot order back.
        /// </summary>
        public string EncodeString
        {
            get
            {
                BSTRX bstrx = new BSTRX(13);
                bstrx[0] = this.DatasetID;
                bstrx[1] = this.DatasetCD;
                bstrx[2] = this.AllowUpload.ToString();
                bstrx[3] = ((int) this.DTSDatasetType).ToString();
                bstrx[4] = ((int) this.DTSStorageType).ToString();
                bstrx[5] = this.AWSCertificateID;
                bstrx[6] = string.Empty;
                bstrx[7] = string.Empty;
                bstrx[8] = string.Empty;
                bstrx[9] = this.Information;
                bstrx[10] = this.CreateTime.SaveDateTimeWithMillisec;
                bstrx[11] = this.UpdateTime.SaveDateTimeWithMillisec;
                bstrx[12] = this.UpdateCount.ToString();
                CryptoP2 tmpCrypto = new CryptoP2(c_EncodeKey);
                return tmpCrypto.Encode(bstrx.Plain);
            }
        }

        /// <summary>
        /// Getter and setter must use the same thirteen slot order; any change to the order breaks
        /// every stored E01900 value.
        /// </summary>
        private string Information
        {
            get
            {
                BSTRX bstrx = new BSTRX(13);
                bstrx[0] = this.DatasetName;
                bstrx[1] = this.UploadTimeoutMinutes.ToString();
                bstrx[2] = this.UploadTimeoutRepeatMinutes.ToString();
                bstrx[3] = this.DownloadTimeoutMinutes.ToString();
                bstrx[4] = this.DownloadTimeoutRepeatMinutes.ToString();
                bstrx[5] = this.AllowUploadOtherLinkUsers.ToString();
                bstrx[6] = this.AllowDownloadOtherLinkUsers.ToString();
                bstrx[7] = this.DataExpireDays.ToString();
                bstrx[8] = this.DataMaximumGeneration.ToString();
                bstrx[9] = this.AllowPipelineDownload.ToString();
                bstrx[10] = this.S3ServerSideEncoding.ToString();
                bstrx[11] = this.S3RegionSystemName;
                bstrx[12] = this.S3BucketName;
                // Read back in the setter with StringStyle.Base64.
                return bstrx.Base64Extension;
            }
            set
            {
                // Each numeric or boolean slot must parse, or the setter throws FormatException
                // partway through and leaves earlier fields already changed.
                BSTRX bstrx = new BSTRX(value, BSTRX.StringStyle.Base64);
                this.DatasetName = bstrx[0];
                this.UploadTimeoutMinutes = int.Parse(bstrx[1]);
                this.UploadTimeoutRepeatMinutes = int.Parse(bstrx[2]);
                this.DownloadTimeoutMinutes = int.Parse(bstrx[3]);
                this.DownloadTimeoutRepeatMinutes = int.Parse(bstrx[4]);
                this.AllowUploadOtherLinkUsers = bool.Parse(bstrx[5]);
                this.AllowDownloadOtherLinkUsers = bool.Parse(bstrx[6]);
                this.DataExpireDays = int.Parse(bstrx[7]);
                this.DataMaximumGeneration = int.Parse(bstrx[8]);
                this.AllowPipelineDownload = bool.Parse(bstrx[9]);
                this.S3ServerSideEncoding = bool.Parse(bstrx[10]);
                this.S3RegionSystemName = bstrx[11];
                this.S3BucketName = bstrx[12];
            }
        }

        /// <summary>
        /// This and the following settings have no columns of their own; they are stored only
        /// inside the packed E01900 value.
        /// </summary>
        public string DatasetName { get; set; }

        public int UploadTimeoutMinutes { get; set; }

        public int UploadTimeoutRepeatMinutes { get; set; }

        public int DownloadTimeoutMinutes { get; set; }

        public int DownloadTimeoutRepeatMinutes { get; set; }

        public bool AllowUploadOtherLinkUsers { get; set; }

        public bool AllowDownloadOtherLinkUsers { get; set; }

        public int DataExpireDays { get; set; }

        public int DataMaximumGeneration { get; set; }

        public bool AllowPipelineDownload { get; set; }

        public bool S3ServerSideEncoding { get; set; }

        public string S3RegionSystemName { get; set; }

        public string S3BucketName { get; set; }
    }
}
