-- The tables and columns that the member page reads.
CREATE TABLE property (
  HeadOrBranch INT NOT NULL DEFAULT 1,
  QtyFormat VARCHAR(20),
  CurrencyFormat VARCHAR(20),
  CurrencyName VARCHAR(20)
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE members (
  MemberID INT NOT NULL PRIMARY KEY,
  MemberCode VARCHAR(50),
  MemberGroupID INT,
  MemberFirstName VARCHAR(100),
  MemberLastName VARCHAR(100),
  MemberGender INT,
  MemberBirthDay DATE,
  MemberEmail VARCHAR(100),
  MemberTelephone VARCHAR(50),
  MemberMobile VARCHAR(50),
  MemberAddress1 VARCHAR(255),
  MemberAddress2 VARCHAR(255),
  MemberProvince INT,
  MemberCity VARCHAR(100),
  MemberZipCode VARCHAR(20),
  InputDate DATETIME,
  MemberExpiration DATE,
  Activated INT NOT NULL DEFAULT 1,
  Deleted INT NOT NULL DEFAULT 0
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE membergroup (
  MemberGroupID INT NOT NULL PRIMARY KEY,
  MemberGroupName VARCHAR(100),
  Deleted INT NOT NULL DEFAULT 0
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE rewardpointsummary (
  MemberID INT NOT NULL PRIMARY KEY,
  TotalPoint DECIMAL(18,4)
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE provinces (
  ProvinceID INT NOT NULL,
  LangID INT NOT NULL,
  ProvinceName VARCHAR(100),
  PRIMARY KEY (ProvinceID, LangID)
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE productlevel (
  ProductLevelID INT NOT NULL PRIMARY KEY,
  ProductLevelName VARCHAR(100)
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE rewardpointtype (
  PointTypeID INT NOT NULL PRIMARY KEY,
  Description VARCHAR(100)
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE rewardpointhistory (
  TransactionID INT NOT NULL,
  ComputerID INT NOT NULL,
  ShopID INT NOT NULL,
  MemberID INT NOT NULL,
  ReceiptNumber VARCHAR(50),
  PointType INT NOT NULL,
  HistoryDateTime DATETIME,
  InsertAtHQDateTime DATETIME,
  PointDate DATETIME,
  ReceiptPrice DECIMAL(18,4),
  TotalPointPrice DECIMAL(18,4),
  PreviousPoint DECIMAL(18,4),
  TotalPoint DECIMAL(18,4),
  Reason VARCHAR(255),
  StaffID INT
) DEFAULT CHARSET=utf8mb4;

-- Program properties: PropertyValue 1 turns a property on.
CREATE TABLE programpropertyvalue (
  ProgramTypeID INT NOT NULL,
  PropertyTypeID INT NOT NULL,
  PropertyID INT NOT NULL,
  KeyID INT NOT NULL,
  PropertyValue INT NOT NULL,
  PRIMARY KEY (ProgramTypeID, PropertyTypeID, PropertyID, KeyID)
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE changemembercodehistory (
  MemberID INT NOT NULL,
  OldMemberCode VARCHAR(50),
  NewMemberCode VARCHAR(50),
  ChangeDateTime DATETIME NOT NULL
) DEFAULT CHARSET=utf8mb4;
