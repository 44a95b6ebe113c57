-- UCS Central: schema of the common DB (Z..) and of the owner DBs (A.. to V..), T-SQL.
-- Stored forms (DBTableSQLBase): strings as nvarchar, bools as '1'/'0' in nchar(1),
-- dates (UTCDateTime) as their 17-digit UTC save text yyyyMMddHHmmssfff in nvarchar(17), ints as int;
-- packed columns (BSTRX, Base64Extension) as nvarchar(max).

-- ===== Common DB =====

-- Z01T: owners (TBLOwner)
CREATE TABLE Z01T (
    Z01000 nvarchar(50) NOT NULL,      -- OwnerID
    Z01001 nvarchar(50) NOT NULL,      -- OwnerCD
    Z01002 nchar(1) NOT NULL,          -- IsEnablePutMessages
    Z01101 nvarchar(max) NOT NULL,     -- Information (BSTRX: owner DB, web-service password, flags, ...)
    Z01201 nvarchar(32) NULL,          -- SharedID (Z31T), NULL when not shared
    Z01301 nchar(1) NULL,              -- UseKicker
    Z01801 nvarchar(17) NOT NULL,      -- PutMessageStartTime
    Z01802 nvarchar(17) NOT NULL,      -- PutMessageEndTime
    Z01901 nvarchar(17) NOT NULL,      -- CreateTime
    Z01902 nvarchar(17) NOT NULL,      -- UpdateTime
    Z01903 int NOT NULL,               -- UpdateCount
    PRIMARY KEY (Z01000)
);

-- Z22T: rows of an owner, deleted with it (only the owner column is used here)
CREATE TABLE Z22T (
    Z22000 nvarchar(32) NOT NULL,
    Z22001 nvarchar(50) NOT NULL,      -- OwnerID
    PRIMARY KEY (Z22000)
);

-- Z31T: shared owner-DB servers (TBLSharedDB)
CREATE TABLE Z31T (
    Z31000 nvarchar(32) NOT NULL,      -- SharedID
    Z31001 nvarchar(50) NOT NULL,      -- SharedCD
    Z31101 nvarchar(max) NOT NULL,     -- FQDN (Base64Extension)
    Z31102 int NOT NULL,               -- Port
    Z31201 nvarchar(128) NOT NULL,     -- DBName
    Z31202 nvarchar(128) NOT NULL,     -- UserCD
    Z31203 nvarchar(128) NOT NULL,     -- Password
    Z31301 nchar(1) NOT NULL,          -- IsEnableNewOwner
    Z31401 nvarchar(max) NULL,         -- Information (BSTRX: Enable)
    Z31901 nvarchar(17) NOT NULL,      -- CreateTime
    Z31902 nvarchar(17) NOT NULL,      -- UpdateTime
    Z31903 int NOT NULL,               -- UpdateCount
    PRIMARY KEY (Z31000)
);

-- Z41T: MO keyword relay (TBLMORelay)
CREATE TABLE Z41T (
    Z41000 nvarchar(100) NOT NULL,     -- MOKeyword
    Z41101 nvarchar(50) NOT NULL,      -- OwnerCD
    Z41201 nvarchar(32) NOT NULL,      -- NodeID
    Z41901 nvarchar(17) NOT NULL,      -- CreateTime
    Z41902 nvarchar(17) NOT NULL,      -- UpdateTime
    Z41903 int NOT NULL,               -- UpdateCount
    PRIMARY KEY (Z41000)
);

-- ===== Owner DB =====

-- D99T: rows per owner code; the owner's rows are deleted at teardown, the table is kept (only the owner column is used here)
CREATE TABLE D99T (
    D99000 nvarchar(32) NOT NULL,
    D99001 nvarchar(50) NOT NULL,      -- OwnerCD
    PRIMARY KEY (D99000)
);

-- A11T: error conditions (TBLErrorCondition)
CREATE TABLE A11T (
    A11000 nvarchar(32) NOT NULL,      -- ErrorConditionID
    A11001 nvarchar(32) NOT NULL,      -- NodeID (empty: the owner's default)
    A11002 nchar(1) NOT NULL,          -- IsStartupRecord
    A11101 int NOT NULL,               -- ErrorConditionType
    A11102 nvarchar(max) NOT NULL,     -- ErrorConditionValue (BSTRX)
    A11901 nvarchar(17) NOT NULL,      -- CreateTime
    A11902 nvarchar(17) NOT NULL,      -- UpdateTime
    A11903 int NOT NULL,               -- UpdateCount
    PRIMARY KEY (A11000)
);

-- C11T: mail notifications (TBLMailNotification)
CREATE TABLE C11T (
    C11000 nvarchar(32) NOT NULL,      -- MailNotificationID
    C11001 nvarchar(50) NOT NULL,      -- MailNotificationCD
    C11002 nchar(1) NOT NULL,          -- IsEnable
    C11101 nvarchar(max) NOT NULL,     -- Information (BSTRX: name)
    C11901 nvarchar(17) NOT NULL,      -- CreateTime
    C11902 nvarchar(17) NOT NULL,      -- UpdateTime
    C11903 int NOT NULL,               -- UpdateCount
    PRIMARY KEY (C11000)
);

-- C13T: ad-hoc mail addresses (TBLMailNotificationOnDemand)
CREATE TABLE C13T (
    C13000 nvarchar(32) NOT NULL,      -- MailNotificationOnDemandID
    C13001 nvarchar(32) NOT NULL,      -- MailNotificationID
    C13002 nchar(1) NOT NULL,          -- IsEnable
    C13101 nvarchar(max) NOT NULL,     -- Information (BSTRX: address, destination, remarks)
    C13901 nvarchar(17) NOT NULL,      -- CreateTime
    C13902 nvarchar(17) NOT NULL,      -- UpdateTime
    C13903 int NOT NULL,               -- UpdateCount
    PRIMARY KEY (C13000)
);

-- C31T: notification routes (TBLNotificationRoute)
CREATE TABLE C31T (
    C31000 nvarchar(32) NOT NULL,      -- NotificationRouteID
    C31001 nvarchar(50) NOT NULL,      -- NotificationRouteCD
    C31002 nchar(1) NOT NULL,          -- IsEnable
    C31003 int NOT NULL,               -- SequenceNumber
    C31101 nvarchar(max) NOT NULL,     -- Information (BSTRX: name, routing conditions)
    C31201 nvarchar(32) NOT NULL,      -- MailNotificationID (empty when unused)
    C31202 nvarchar(32) NOT NULL,      -- PhoneNotificationID (empty when unused)
    C31801 nchar(1) NOT NULL,          -- UseServiceEndTime
    C31802 nvarchar(17) NOT NULL,      -- ServiceStartTime
    C31803 nvarchar(17) NOT NULL,      -- ServiceEndTime
    C31851 nvarchar(max) NULL,         -- SelectTags (Base64Extension)
    C31901 nvarchar(17) NOT NULL,      -- CreateTime
    C31902 nvarchar(17) NOT NULL,      -- UpdateTime
    C31903 int NOT NULL,               -- UpdateCount
    PRIMARY KEY (C31000)
);

-- A01T: TBLNode
CREATE TABLE A01T (
    A01000  nvarchar(100)  NOT NULL, -- NodeID
    A01001  nvarchar(max)  NULL,     -- NodeCD
    A01002  nchar(1)       NULL,     -- UseIntelligence
    A01101  nvarchar(max)  NULL,     -- Information
    A01202  int            NULL,     -- HeartBeatIntervalMinutes
    A01203  int            NULL,     -- HeartBeatRepeatMinutes
    A01801  nvarchar(17)   NULL,     -- PutMessageStartTime
    A01802  nvarchar(17)   NULL,     -- PutMessageEndTime
    A01851  nvarchar(max)  NULL,     -- SelectTag_DBString
    A01901  nvarchar(17)   NULL,     -- CreateTime
    A01902  nvarchar(17)   NULL,     -- UpdateTime
    A01903  int            NULL,     -- UpdateCount
    PRIMARY KEY (A01000)
);

-- A03T: TBLEndpoint
CREATE TABLE A03T (
    A03000  nvarchar(100)  NOT NULL, -- EndpointID
    A03001  nvarchar(max)  NULL,     -- NodeID
    A03002  nchar(1)       NULL,     -- IsEnable
    A03101  int            NULL,     -- EndpointType (EndpointTypeCode)
    A03110  int            NULL,     -- WatchLocationType (WatchLocationTypeCode)
    A03201  nvarchar(max)  NULL,     -- Information
    A03901  nvarchar(17)   NULL,     -- CreateTime
    A03902  nvarchar(17)   NULL,     -- UpdateTime
    A03903  int            NULL,     -- UpdateCount
    PRIMARY KEY (A03000)
);

-- A21T: TBLErrorExcept
CREATE TABLE A21T (
    A21000  nvarchar(100)  NOT NULL, -- ErrorExceptID
    A21001  nvarchar(max)  NULL,     -- NodeID
    A21002  nchar(1)       NULL,     -- IsEnable
    A21101  int            NULL,     -- ErrorExceptType (ErrorExceptTypeCode)
    A21102  nvarchar(max)  NULL,     -- ErrorExceptValue
    A21802  nvarchar(17)   NULL,     -- ServiceStartTime
    A21803  nvarchar(17)   NULL,     -- ServiceEndTime
    A21851  nvarchar(max)  NULL,     -- SelectTag_DBString
    A21901  nvarchar(17)   NULL,     -- CreateTime
    A21902  nvarchar(17)   NULL,     -- UpdateTime
    A21903  int            NULL,     -- UpdateCount
    PRIMARY KEY (A21000)
);

-- A31T: TBLNodeINIFile
CREATE TABLE A31T (
    A31000  nvarchar(100)  NOT NULL, -- NodeID
    A31201  nvarchar(max)  NULL,     -- INIFileInfo
    A31202  nvarchar(17)   NULL,     -- UploadTime
    A31203  int            NULL,     -- UploadNumber
    A31901  nvarchar(17)   NULL,     -- CreateTime
    A31902  nvarchar(17)   NULL,     -- UpdateTime
    A31903  int            NULL,     -- UpdateCount
    PRIMARY KEY (A31000)
);

-- B03T: TBLMonitorInstance
CREATE TABLE B03T (
    B03000  nvarchar(100)  NOT NULL, -- NodeInstanceID
    B03001  nvarchar(max)  NULL,     -- NodeID
    B03101  int            NULL,     -- NodeStatusType (NodeStatusTypeCode)
    B03201  nvarchar(17)   NULL,     -- HeartBeatTime
    B03301  nvarchar(max)  NULL,     -- OSVersion
    B03302  nvarchar(max)  NULL,     -- WatcherVersion
    B03401  int            NULL,     -- NodeInstanceAdditionalType (NodeInstanceAdditionalTypeCode)
    B03402  nvarchar(max)  NULL,     -- NodeInstanceAdditionalInfo
    B03800  nvarchar(max)  NULL,     -- Information
    B03802  nvarchar(max)  NULL,     -- NodeInstanceName
    B03901  nvarchar(17)   NULL,     -- CreateTime
    B03902  nvarchar(17)   NULL,     -- UpdateTime
    B03903  int            NULL,     -- UpdateCount
    PRIMARY KEY (B03000)
);

-- C12T: TBLMailNotificationLink
CREATE TABLE C12T (
    C12000  nvarchar(100)  NOT NULL, -- MailNotificationLinkID
    C12001  nvarchar(max)  NULL,     -- MailNotificationID
    C12002  nvarchar(max)  NULL,     -- UserID
    C12101  int            NULL,     -- MailDestination (MailDestinationCode)
    C12901  nvarchar(17)   NULL,     -- CreateTime
    C12902  nvarchar(17)   NULL,     -- UpdateTime
    C12903  int            NULL,     -- UpdateCount
    PRIMARY KEY (C12000)
);

-- C21T: TBLPhoneNotification
CREATE TABLE C21T (
    C21000  nvarchar(100)  NOT NULL, -- PhoneNotificationID
    C21001  nvarchar(max)  NULL,     -- PhoneNotificationCD
    C21002  nchar(1)       NULL,     -- IsEnable
    C21003  int            NULL,     -- PhoneCallType (PhoneCallTypeCode)
    C21101  nvarchar(max)  NULL,     -- Information
    C21901  nvarchar(17)   NULL,     -- CreateTime
    C21902  nvarchar(17)   NULL,     -- UpdateTime
    C21903  int            NULL,     -- UpdateCount
    PRIMARY KEY (C21000)
);

-- C22T: TBLPhoneNotificationLink
CREATE TABLE C22T (
    C22000  nvarchar(100)  NOT NULL, -- PhoneNotificationLinkID
    C22001  nvarchar(max)  NULL,     -- PhoneNotificationID
    C22002  nvarchar(max)  NULL,     -- UserID
    C22101  int            NULL,     -- SequenceNumber
    C22901  nvarchar(17)   NULL,     -- CreateTime
    C22902  nvarchar(17)   NULL,     -- UpdateTime
    C22903  int            NULL,     -- UpdateCount
    PRIMARY KEY (C22000)
);

-- C99T: TBLMessageCustomize
CREATE TABLE C99T (
    C99000  nvarchar(100)  NOT NULL, -- MessageCustomizeID
    C99001  nvarchar(max)  NULL,     -- MessageCD
    C99002  nvarchar(10)   NULL,     -- IsEnable (bool string); StatusUpdate writes a ConsoleStatusTypeCode int
    C99201  nvarchar(max)  NULL,     -- Remarks (StatusUpdate, Base64Extension)
    C99301  nvarchar(max)  NULL,     -- Information
    C99901  nvarchar(17)   NULL,     -- CreateTime
    C99902  nvarchar(17)   NULL,     -- UpdateTime
    C99903  int            NULL,     -- UpdateCount
    PRIMARY KEY (C99000)
);

-- D02T: TBLPhoneHistory
CREATE TABLE D02T (
    D02000  nvarchar(100)  NOT NULL, -- PhoneHistoryID
    D02001  nvarchar(max)  NULL,     -- PhoneIncidentID
    D02002  int            NULL,     -- PhoneCallStatus (PhoneCallStatusCode)
    D02003  nvarchar(17)   NULL,     -- StatusUpdateTime
    D02101  nvarchar(max)  NULL,     -- Information
    D02201  nvarchar(max)  NULL,     -- TwilioSID
    D02901  nvarchar(17)   NULL,     -- CreateTime
    D02902  nvarchar(17)   NULL,     -- UpdateTime
    D02903  int            NULL,     -- UpdateCount
    PRIMARY KEY (D02000)
);

-- E01T: TBLDTSDataset
CREATE TABLE E01T (
    E01000  nvarchar(100)  NOT NULL, -- DatasetID
    E01001  nvarchar(max)  NULL,     -- DatasetCD
    E01002  nchar(1)       NULL,     -- AllowUpload
    E01003  int            NULL,     -- DTSDatasetType (DTSDatasetTypeCode)
    E01100  int            NULL,     -- DTSStorageType (DTSStorageTypeCode)
    E01110  nvarchar(max)  NULL,     -- AWSCertificateID
    E01900  nvarchar(max)  NULL,     -- Information
    E01901  nvarchar(17)   NULL,     -- CreateTime
    E01902  nvarchar(17)   NULL,     -- UpdateTime
    E01903  int            NULL,     -- UpdateCount
    PRIMARY KEY (E01000)
);

-- E04T: TBLDTSLinkUser
CREATE TABLE E04T (
    E04001  nvarchar(100)  NOT NULL, -- DatasetID
    E04002  nvarchar(100)  NOT NULL, -- UserID
    E04100  nchar(1)       NULL,     -- AllowUpload
    E04110  nchar(1)       NULL,     -- AllowDownload
    E04900  nvarchar(max)  NULL,     -- Information
    E04901  nvarchar(17)   NULL,     -- CreateTime
    E04902  nvarchar(17)   NULL,     -- UpdateTime
    E04903  int            NULL,     -- UpdateCount
    PRIMARY KEY (E04001, E04002)
);

-- K01T: TBLExtension
CREATE TABLE K01T (
    K01000  nvarchar(100)  NOT NULL, -- RecordID
    K01001  nvarchar(max)  NULL,     -- ExtensionType
    K01002  nvarchar(17)   NULL,     -- ReceiveTime
    K01003  int            NULL,     -- ReceiveNumber
    K01050  nvarchar(max)  NULL,     -- TransactionID
    K01100  nvarchar(max)  NULL,     -- KeyString
    K01200  nvarchar(max)  NULL,     -- ExtensionData
    K01901  nvarchar(17)   NULL,     -- CreateTime
    K01902  nvarchar(17)   NULL,     -- UpdateTime
    K01903  int            NULL,     -- UpdateCount
    PRIMARY KEY (K01000)
);

-- S21T: TBLNodePriceJunction
CREATE TABLE S21T (
    S21000  nvarchar(100)  NOT NULL, -- NodePriceJunctionID
    S21001  nvarchar(max)  NULL,     -- NodeID
    S21003  nvarchar(max)  NULL,     -- Information
    S21101  nvarchar(17)   NULL,     -- ServiceStartTime
    S21102  nvarchar(17)   NULL,     -- ServiceEndTime
    S21901  nvarchar(17)   NULL,     -- CreateTime
    S21902  nvarchar(17)   NULL,     -- UpdateTime
    S21903  int            NULL,     -- UpdateCount
    PRIMARY KEY (S21000)
);

-- ===== Owner DB: definition changes, monitor nodes, monitor status and statistics =====

-- A22T: definition changes per owner and per node/tags (TBLDefineUp)
CREATE TABLE A22T (
    A22000  nvarchar(100)  NOT NULL, -- DefineUpID
    A22001  nvarchar(100)  NULL,     -- NodeID (empty: the whole owner)
    A22002  int            NULL,     -- DefineUpType (DefineUpTypeCode)
    A22851  nvarchar(max)  NULL,     -- SelectTags
    A22902  nvarchar(17)   NULL,     -- UpdateTime
    A22903  int            NULL,     -- UpdateCount
    PRIMARY KEY (A22000)
);

-- A99T: one row per node (TBLMonitorNode)
CREATE TABLE A99T (
    A99000  nvarchar(100)  NOT NULL, -- NodeID
    A99001  nvarchar(max)  NULL,     -- NodeCD
    A99901  nvarchar(17)   NULL,     -- CreateTime
    A99902  nvarchar(17)   NULL,     -- UpdateTime
    A99903  int            NULL,     -- UpdateCount
    PRIMARY KEY (A99000)
);

-- B01T: monitor status (TBLMonitorStatus)
CREATE TABLE B01T (
    B01000  nvarchar(100)  NOT NULL, -- MonitorStatusID
    B01101  nvarchar(100)  NULL,     -- NodeID
    B01102  nvarchar(100)  NULL,     -- NodeInstanceID
    B01103  int            NULL,     -- MonitorType (MonitorTypeCode)
    B01201  nvarchar(max)  NULL,     -- MonitorKey
    B01202  nvarchar(max)  NULL,     -- MonitorData
    B01301  int            NULL,     -- SortKey2
    B01302  nvarchar(max)  NULL,     -- SortKey3
    B01901  nvarchar(17)   NULL,     -- CreateTime
    B01902  nvarchar(17)   NULL,     -- UpdateTime
    B01903  int            NULL,     -- UpdateCount
    PRIMARY KEY (B01000)
);

-- J01T: statistics samples (TBLStatisticsMonitor)
CREATE TABLE J01T (
    J01000  nvarchar(100)  NOT NULL, -- StatisticsMonitorID
    J01001  nvarchar(100)  NULL,     -- NodeID
    J01002  int            NULL,     -- StatisticsMonitorType (StatisticsMonitorTypeCode)
    J01101  nvarchar(17)   NULL,     -- MonitorTime
    J01201  nvarchar(max)  NULL,     -- StatisticsData (BSTRX Base64Extension: the monitor-id list)
    J01901  nvarchar(17)   NULL,     -- CreateTime
    J01902  nvarchar(17)   NULL,     -- UpdateTime
    J01903  int            NULL,     -- UpdateCount
    PRIMARY KEY (J01000)
);

-- J11T (hourly) and J13T (daily): statistics sums (TBLStatisticsSum, columns named by JxxConst)
CREATE TABLE J11T (
    J11000  nvarchar(100)  NOT NULL, -- StatisticsSumID
    J11001  nvarchar(100)  NULL,     -- NodeID
    J11002  int            NULL,     -- StatisticsMonitorType
    J11101  int            NULL,     -- StatisticsSumType
    J11102  nvarchar(17)   NULL,     -- SumTime (start of the hour or day)
    J11201  nvarchar(max)  NULL,     -- StatisticsData
    J11401  int            NULL,     -- GetJxx401
    J11402  nvarchar(max)  NULL,     -- GetJxx402
    J11403  nvarchar(max)  NULL,     -- GetJxx403
    J11404  nvarchar(max)  NULL,     -- GetJxx404
    J11405  nvarchar(max)  NULL,     -- GetJxx405
    J11901  nvarchar(17)   NULL,     -- CreateTime
    J11902  nvarchar(17)   NULL,     -- UpdateTime
    J11903  int            NULL,     -- UpdateCount
    PRIMARY KEY (J11000)
);

CREATE TABLE J13T (
    J13000  nvarchar(100)  NOT NULL, -- StatisticsSumID
    J13001  nvarchar(100)  NULL,     -- NodeID
    J13002  int            NULL,     -- StatisticsMonitorType
    J13101  int            NULL,     -- StatisticsSumType
    J13102  nvarchar(17)   NULL,     -- SumTime (start of the hour or day)
    J13201  nvarchar(max)  NULL,     -- StatisticsData
    J13401  int            NULL,     -- GetJxx401
    J13402  nvarchar(max)  NULL,     -- GetJxx402
    J13403  nvarchar(max)  NULL,     -- GetJxx403
    J13404  nvarchar(max)  NULL,     -- GetJxx404
    J13405  nvarchar(max)  NULL,     -- GetJxx405
    J13901  nvarchar(17)   NULL,     -- CreateTime
    J13902  nvarchar(17)   NULL,     -- UpdateTime
    J13903  int            NULL,     -- UpdateCount
    PRIMARY KEY (J13000)
);

-- ===== Tables no code here reads: the key and the columns the node delete uses =====

CREATE TABLE B02T (B02000 nvarchar(100) NOT NULL, PRIMARY KEY (B02000));
CREATE TABLE B04T (B04000 nvarchar(100) NOT NULL, PRIMARY KEY (B04000));
CREATE TABLE C01T (C01000 nvarchar(100) NOT NULL, C01001 nvarchar(100) NULL, PRIMARY KEY (C01000));
CREATE TABLE C02T (C02000 nvarchar(100) NOT NULL, C02001 nvarchar(100) NULL, PRIMARY KEY (C02000));
CREATE TABLE D01T (D01000 nvarchar(100) NOT NULL, D01001 nvarchar(100) NULL, D01002 int NULL, PRIMARY KEY (D01000));
CREATE TABLE J97T (J97000 nvarchar(100) NOT NULL, J97001 nvarchar(100) NULL, PRIMARY KEY (J97000));
CREATE TABLE J99T (J99000 nvarchar(100) NOT NULL, J99001 nvarchar(100) NULL, PRIMARY KEY (J99000));
CREATE TABLE S33T (S33000 nvarchar(100) NOT NULL, S33002 nvarchar(100) NULL, PRIMARY KEY (S33000));
CREATE TABLE V01T (V01000 nvarchar(100) NOT NULL, PRIMARY KEY (V01000));
CREATE TABLE V12T (V12000 nvarchar(100) NOT NULL, V12002 nvarchar(100) NULL, PRIMARY KEY (V12000));
CREATE TABLE V22T (V22000 nvarchar(100) NOT NULL, V22002 nvarchar(100) NULL, PRIMARY KEY (V22000));
CREATE TABLE V23T (V23000 nvarchar(100) NOT NULL, V23004 nvarchar(100) NULL, PRIMARY KEY (V23000));

-- ===== Tables only the owner teardown names (TBLOwner.CurrentTables): the key =====

CREATE TABLE E02T (E02000 nvarchar(100) NOT NULL, PRIMARY KEY (E02000));
CREATE TABLE E03T (E03000 nvarchar(100) NOT NULL, PRIMARY KEY (E03000));
CREATE TABLE J98T (J98000 nvarchar(100) NOT NULL, PRIMARY KEY (J98000));
CREATE TABLE Q01T (Q01000 nvarchar(100) NOT NULL, PRIMARY KEY (Q01000));
CREATE TABLE Q02T (Q02000 nvarchar(100) NOT NULL, PRIMARY KEY (Q02000));
CREATE TABLE Q03T (Q03000 nvarchar(100) NOT NULL, PRIMARY KEY (Q03000));
CREATE TABLE Q04T (Q04000 nvarchar(100) NOT NULL, PRIMARY KEY (Q04000));
CREATE TABLE Q05T (Q05000 nvarchar(100) NOT NULL, PRIMARY KEY (Q05000));
CREATE TABLE Q11T (Q11000 nvarchar(100) NOT NULL, PRIMARY KEY (Q11000));
CREATE TABLE Q12T (Q12000 nvarchar(100) NOT NULL, PRIMARY KEY (Q12000));
CREATE TABLE Q13T (Q13000 nvarchar(100) NOT NULL, PRIMARY KEY (Q13000));
CREATE TABLE Q14T (Q14000 nvarchar(100) NOT NULL, PRIMARY KEY (Q14000));
CREATE TABLE Q17T (Q17000 nvarchar(100) NOT NULL, PRIMARY KEY (Q17000));
CREATE TABLE Q18T (Q18000 nvarchar(100) NOT NULL, PRIMARY KEY (Q18000));
CREATE TABLE Q19T (Q19000 nvarchar(100) NOT NULL, PRIMARY KEY (Q19000));
CREATE TABLE Q21T (Q21000 nvarchar(100) NOT NULL, PRIMARY KEY (Q21000));
CREATE TABLE Q22T (Q22000 nvarchar(100) NOT NULL, PRIMARY KEY (Q22000));
CREATE TABLE Q31T (Q31000 nvarchar(100) NOT NULL, PRIMARY KEY (Q31000));
CREATE TABLE Q99T (Q99000 nvarchar(100) NOT NULL, PRIMARY KEY (Q99000));
