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

-- Z22T: rows of an owner, deleted with it (only the owner column is known)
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

-- D99T: rows kept per owner code across the owner tables' teardown (only the owner column is known)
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
