-- Schema of the 13 tables of BaseDbContext (MariaDB / MySQL), with the seeded sign-in:
-- organisation "总部", role "系统管理员", system user admin / admin123 and its relation to that role.
-- Tables and seed rows are made only where they are missing, so a second run keeps the stored rows.
SET NAMES utf8mb4;

CREATE TABLE IF NOT EXISTS Base_Organize (
  OrganizeId varchar(64) NOT NULL PRIMARY KEY,
  Category int NOT NULL DEFAULT 0,
  ParentId varchar(64) NULL,
  EnCode varchar(250) NULL,
  ShortName varchar(250) NULL,
  FullName varchar(250) NULL,
  Nature varchar(250) NULL,
  OuterPhone varchar(250) NULL,
  InnerPhone varchar(250) NULL,
  Fax varchar(250) NULL,
  Postalcode varchar(250) NULL,
  Email varchar(250) NULL,
  ManagerId varchar(64) NULL,
  Manager varchar(250) NULL,
  ProvinceId varchar(64) NULL,
  CityId varchar(64) NULL,
  CountyId varchar(64) NULL,
  Address varchar(250) NULL,
  WebAddress varchar(250) NULL,
  FoundedTime datetime NULL,
  BusinessScope varchar(250) NULL,
  Layer int NOT NULL DEFAULT 0,
  SortCode int NOT NULL DEFAULT 0,
  DeleteMark int NOT NULL DEFAULT 0,
  EnabledMark int NOT NULL DEFAULT 0,
  Description varchar(250) NULL,
  CreateDate datetime NULL,
  CreateUserId varchar(64) NULL,
  CreateUserName varchar(250) NULL,
  ModifyDate datetime NULL,
  ModifyUserId varchar(64) NULL,
  ModifyUserName varchar(250) NULL
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS Base_Role (
  RoleId varchar(64) NOT NULL PRIMARY KEY,
  OrganizeId varchar(64) NULL,
  OrganizeName varchar(250) NULL,
  EnCode varchar(250) NULL,
  FullName varchar(250) NULL,
  SortCode int NOT NULL DEFAULT 0,
  DeleteMark int NOT NULL DEFAULT 0,
  EnabledMark int NOT NULL DEFAULT 0,
  Description varchar(250) NULL,
  CreateDate datetime NULL,
  CreateUserId varchar(64) NULL,
  CreateUserName varchar(250) NULL,
  ModifyDate datetime NULL,
  ModifyUserId varchar(64) NULL,
  ModifyUserName varchar(250) NULL
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS Base_User (
  UserId varchar(64) NOT NULL PRIMARY KEY,
  EnCode varchar(250) NULL,
  Account varchar(250) NULL,
  Password varchar(250) NULL,
  Secretkey varchar(250) NULL,
  RealName varchar(250) NULL,
  NickName varchar(250) NULL,
  HeadIcon varchar(250) NULL,
  QuickQuery varchar(250) NULL,
  SimpleSpelling varchar(250) NULL,
  Gender int NOT NULL DEFAULT 0,
  Birthday datetime NULL,
  Mobile varchar(250) NULL,
  Telephone varchar(250) NULL,
  Email varchar(250) NULL,
  OICQ varchar(250) NULL,
  WeChat varchar(250) NULL,
  MSN varchar(250) NULL,
  ManagerId varchar(64) NULL,
  Manager varchar(250) NULL,
  OrganizeId varchar(64) NULL,
  DepartmentId varchar(64) NULL,
  RoleId varchar(64) NULL,
  DutyId varchar(64) NULL,
  DutyName varchar(250) NULL,
  PostId varchar(64) NULL,
  PostName varchar(250) NULL,
  WorkGroupId varchar(64) NULL,
  SecurityLevel int NOT NULL DEFAULT 0,
  UserOnLine int NOT NULL DEFAULT 0,
  OpenId varchar(250) NULL,
  Question varchar(250) NULL,
  AnswerQuestion varchar(250) NULL,
  CheckOnLine int NOT NULL DEFAULT 0,
  AllowStartTime datetime NULL,
  AllowEndTime datetime NULL,
  LockStartDate datetime NULL,
  LockEndDate datetime NULL,
  FirstVisit datetime NULL,
  PreviousVisit datetime NULL,
  LastVisit datetime NULL,
  LogOnCount int NOT NULL DEFAULT 0,
  SortCode int NOT NULL DEFAULT 0,
  DeleteMark int NOT NULL DEFAULT 0,
  EnabledMark int NOT NULL DEFAULT 0,
  Description varchar(250) NULL,
  ISystem int NULL,
  CreateDate datetime NULL,
  CreateUserId varchar(64) NULL,
  CreateUserName varchar(250) NULL,
  ModifyDate datetime NULL,
  ModifyUserId varchar(64) NULL,
  ModifyUserName varchar(250) NULL
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS Base_Module (
  ModuleId varchar(64) NOT NULL PRIMARY KEY,
  ParentId varchar(64) NULL,
  EnCode varchar(250) NULL,
  FullName varchar(250) NULL,
  Icon varchar(250) NULL,
  UrlAddress varchar(250) NULL,
  Target varchar(250) NULL,
  IsMenu int NOT NULL DEFAULT 0,
  AllowExpand int NOT NULL DEFAULT 0,
  IsPublic int NOT NULL DEFAULT 0,
  AllowEdit int NOT NULL DEFAULT 0,
  AllowDelete int NOT NULL DEFAULT 0,
  SortCode int NOT NULL DEFAULT 0,
  DeleteMark int NOT NULL DEFAULT 0,
  EnabledMark int NOT NULL DEFAULT 0,
  Description varchar(250) NULL,
  CreateDate datetime NULL,
  CreateUserId varchar(64) NULL,
  CreateUserName varchar(250) NULL,
  ModifyDate datetime NULL,
  ModifyUserId varchar(64) NULL,
  ModifyUserName varchar(250) NULL
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS Base_ModuleButton (
  ModuleButtonId varchar(64) NOT NULL PRIMARY KEY,
  ModuleId varchar(64) NULL,
  ParentId varchar(64) NULL,
  Icon varchar(250) NULL,
  EnCode varchar(250) NULL,
  FullName varchar(250) NULL,
  ActionAddress varchar(250) NULL,
  SortCode int NOT NULL DEFAULT 0
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS Base_UserRelation (
  UserRelationId varchar(64) NOT NULL PRIMARY KEY,
  UserId varchar(64) NULL,
  ObjectId varchar(64) NULL
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS Base_DataItem (
  ItemId varchar(64) NOT NULL PRIMARY KEY,
  ParentId varchar(64) NULL,
  ItemCode varchar(250) NULL,
  ItemName varchar(250) NULL,
  IsTree int NOT NULL DEFAULT 0,
  IsNav int NOT NULL DEFAULT 0,
  SortCode int NOT NULL DEFAULT 0,
  DeleteMark int NOT NULL DEFAULT 0,
  EnabledMark int NOT NULL DEFAULT 0,
  Description varchar(250) NULL,
  CreateDate datetime NULL,
  CreateUserId varchar(64) NULL,
  CreateUserName varchar(250) NULL,
  ModifyDate datetime NULL,
  ModifyUserId varchar(64) NULL,
  ModifyUserName varchar(250) NULL
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS Base_DataItemDetail (
  ItemDetailId varchar(64) NOT NULL PRIMARY KEY,
  ItemId varchar(64) NULL,
  ParentId varchar(64) NULL,
  ItemCode varchar(250) NULL,
  ItemName varchar(250) NULL,
  ItemValue varchar(250) NULL,
  QuickQuery varchar(250) NULL,
  SimpleSpelling varchar(250) NULL,
  IsDefault int NOT NULL DEFAULT 0,
  SortCode int NOT NULL DEFAULT 0,
  DeleteMark int NULL,
  EnabledMark int NULL,
  Description varchar(250) NULL,
  CreateDate datetime NULL,
  CreateUserId varchar(64) NULL,
  CreateUserName varchar(250) NULL,
  ModifyDate datetime NULL,
  ModifyUserId varchar(64) NULL,
  ModifyUserName varchar(250) NULL
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS Base_Authorize (
  AuthorizeId varchar(64) NOT NULL PRIMARY KEY,
  Category int NOT NULL DEFAULT 0,
  ObjectId varchar(64) NULL,
  ItemType int NOT NULL DEFAULT 0,
  ItemId varchar(64) NULL,
  SortCode int NOT NULL DEFAULT 0,
  CreateDate datetime NULL,
  CreateUserId varchar(64) NULL,
  CreateUserName varchar(250) NULL
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS base_config (
  Id int NOT NULL AUTO_INCREMENT PRIMARY KEY,
  BName varchar(250) NULL,
  BValues varchar(250) NULL,
  BMark varchar(250) NULL,
  BGroup varchar(250) NULL,
  CreateUser varchar(250) NULL,
  CreateDate datetime NULL,
  ModifyUser varchar(250) NULL,
  ModifyDate datetime NULL,
  Enabled varchar(250) NULL,
  Sort float NULL
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS Base_AppClient (
  AppClientId varchar(64) NOT NULL PRIMARY KEY,
  AppKey varchar(250) NULL,
  AppSecret varchar(250) NULL
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS Base_AppLog (
  Id int NOT NULL AUTO_INCREMENT PRIMARY KEY,
  Application varchar(250) NULL,
  Logged datetime NOT NULL,
  Message text NULL,
  Logger varchar(250) NULL
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS OperationLog (
  Id varchar(64) NOT NULL PRIMARY KEY,
  Enabled int NULL,
  OperationName varchar(250) NULL,
  OperationId varchar(64) NULL,
  OperationDate datetime NOT NULL,
  Modular varchar(250) NULL,
  Content text NULL,
  Data text NULL,
  Type varchar(250) NULL
) DEFAULT CHARSET=utf8mb4;

INSERT IGNORE INTO Base_Organize (OrganizeId, ParentId, EnCode, FullName, SortCode, DeleteMark, EnabledMark, CreateDate)
VALUES ('org-root', '0', 'HQ', '总部', 1, 0, 1, NOW());

INSERT IGNORE INTO Base_Role (RoleId, OrganizeId, OrganizeName, EnCode, FullName, SortCode, DeleteMark, EnabledMark, CreateDate)
VALUES ('role-admin', 'org-root', '总部', 'admin', '系统管理员', 1, 0, 1, NOW());

-- Password is CryptoUnit.Encrypt("admin123", Secretkey)
INSERT IGNORE INTO Base_User (UserId, EnCode, Account, Password, Secretkey, RealName, NickName, OrganizeId, RoleId, EnabledMark, DeleteMark, ISystem, CreateDate)
VALUES ('user-admin', 'admin', 'admin', 'E0316B41EB9A3D4DB594955816240259', '8391047265', '管理员', 'admin', 'org-root', 'role-admin', 1, 0, 1, NOW());

INSERT IGNORE INTO Base_UserRelation (UserRelationId, UserId, ObjectId)
VALUES ('relation-admin', 'user-admin', 'role-admin');
