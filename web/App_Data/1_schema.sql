-- The shop's tables (T-SQL). The SQL Server stand-in in stubs/SqlServer runs this file on a new
-- database file.
CREATE TABLE YX_WebInfo (YX_ID int IDENTITY(1,1) PRIMARY KEY, YX_WebName nvarchar(100), YX_WebUrl nvarchar(200),
  YX_Email nvarchar(100), YX_Email_Server nvarchar(100), YX_Email_User nvarchar(100), YX_Email_Pwd nvarchar(100),
  YX_Send int DEFAULT 0, YX_ArticleNum int DEFAULT 0, YX_TemplateID int DEFAULT 1, YX_SkinName nvarchar(50));
CREATE TABLE YX_UserParameter (YX_ID int IDENTITY(1,1) PRIMARY KEY, YX_UserReg int DEFAULT 1, YX_UserVer int DEFAULT 0,
  YX_SenderEmail int DEFAULT 0);
CREATE TABLE YX_UserRank (YX_ID int IDENTITY(1,1) PRIMARY KEY, YX_Rankname nvarchar(50));
CREATE TABLE YX_UserInfo (YX_UserID int IDENTITY(1,1) PRIMARY KEY, YX_User nvarchar(50), YX_UserPassWd nvarchar(50),
  YX_UserTname nvarchar(50), YX_UserPwdQuestion nvarchar(100), YX_UserAnswer nvarchar(100), YX_UserEmail nvarchar(100),
  YX_UserTel nvarchar(50), YX_Mobel nvarchar(50), YX_UserAddr nvarchar(200), YX_UserCode nvarchar(20),
  YX_UserSex int DEFAULT 1, YX_UserBrithday nvarchar(50), YX_UserMSN nvarchar(100), YX_UserQQ nvarchar(50),
  YX_UserHttp nvarchar(200), YX_ProductPerson nvarchar(50), YX_ProductEmail nvarchar(100), YX_ProductTel nvarchar(50),
  YX_ProductCode nvarchar(20), YX_ProductAddr nvarchar(200), YX_LoginIP nvarchar(50), YX_SHE int DEFAULT 0,
  YX_UserRank int DEFAULT 1, YX_JF int DEFAULT 0, YX_Contract ntext);
CREATE TABLE YX_Article_CMSClass (YX_ID int IDENTITY(1,1) PRIMARY KEY, YX_ClassName nvarchar(100), YX_KeyWords nvarchar(200),
  YX_Content ntext, YX_ParentID int DEFAULT 0, YX_ParentPath nvarchar(200), YX_DePath int DEFAULT 0, YX_RootID int DEFAULT 0,
  YX_OrderID int DEFAULT 0, YX_Child int DEFAULT 0, YX_PrevID int DEFAULT 0, YX_NextID int DEFAULT 0,
  YX_ChannelClass int DEFAULT 1, YX_ArticleType int DEFAULT 0);
CREATE TABLE YX_CmsArticle (YX_ID int IDENTITY(1,1) PRIMARY KEY, YX_NewsTitle nvarchar(200), YX_NewsClass int,
  YX_Content ntext, YX_PicUrl nvarchar(200), YX_ShowPic int DEFAULT 0, YX_SH int DEFAULT 0, YX_Stat1 int DEFAULT 0,
  YX_Stat2 int DEFAULT 0, YX_Stat3 int DEFAULT 0, YX_ViewNum int DEFAULT 0, YX_ChannelID int DEFAULT 1,
  YX_AddTime datetime DEFAULT (getdate()));
CREATE TABLE YX_ProductClass (YX_ID int IDENTITY(1,1) PRIMARY KEY, YX_ClassName nvarchar(100), YX_ParentID int DEFAULT 0,
  YX_ParentPath nvarchar(200) DEFAULT '0', YX_DePath int DEFAULT 0, YX_RootID int DEFAULT 0, YX_OrderID int DEFAULT 0,
  YX_Child int DEFAULT 0);
CREATE TABLE YX_PinPai (YX_ID int IDENTITY(1,1) PRIMARY KEY, YX_PinPaiName nvarchar(100), YX_ClassID nvarchar(200));
CREATE TABLE YX_Product (YX_ID int IDENTITY(1,1) PRIMARY KEY, YX_ProductName nvarchar(200), YX_BMa nvarchar(50),
  YX_KeysWords nvarchar(200), YX_Class int DEFAULT 0, YX_PinPai nvarchar(20) DEFAULT '0', YX_Spic nvarchar(200),
  YX_Bpic nvarchar(200), YX_ProCon ntext, YX_ProXXCon ntext, YX_ProWeight int DEFAULT 0, YX_ProDw nvarchar(20),
  YX_YnNum int DEFAULT 0, YX_KcNum int DEFAULT 0, YX_ProPrice float DEFAULT 0, YX_ProDZ nvarchar(200) DEFAULT '10,10,10',
  YX_StarNum int DEFAULT 3, YX_JF float DEFAULT 0, YX_YnDs int DEFAULT 0, YX_TPrice int DEFAULT 0, YX_Tj int DEFAULT 0,
  YX_Sm int DEFAULT 0, YX_Display int DEFAULT 1, YX_ViewNum int DEFAULT 0,
  zdname1 nvarchar(100), zdname2 nvarchar(100), zdname3 nvarchar(100), zdname4 nvarchar(100), zdname5 nvarchar(100),
  zdname6 nvarchar(100), zdname7 nvarchar(100), zdname8 nvarchar(100), zdname9 nvarchar(100), zdname10 nvarchar(100),
  zdvalue1 nvarchar(200), zdvalue2 nvarchar(200), zdvalue3 nvarchar(200), zdvalue4 nvarchar(200), zdvalue5 nvarchar(200),
  zdvalue6 nvarchar(200), zdvalue7 nvarchar(200), zdvalue8 nvarchar(200), zdvalue9 nvarchar(200), zdvalue10 nvarchar(200));
CREATE TABLE YX_Product_ziduan (YX_ID int IDENTITY(1,1) PRIMARY KEY, zdname varchar(200), zd1 varchar(200),
  zd2 varchar(200), zd3 varchar(200), zd4 varchar(200), zd5 varchar(200), zd6 varchar(200), zd7 varchar(200),
  zd8 varchar(200), zd9 varchar(200), zd10 varchar(200));
CREATE TABLE YX_Collection (YX_ID int IDENTITY(1,1) PRIMARY KEY, YX_CollUser varchar(50), YX_CollName varchar(50),
  YX_CollID int, YX_CollTime datetime);
CREATE TABLE Yx_PingLun (Yx_ID int IDENTITY(1,1) PRIMARY KEY, Yx_UserName varchar(50), Yx_Email varchar(50),
  Yx_Number varchar(10), Yx_Content varchar(500), YX_MID varchar(10), Yx_ProName varchar(50), Yx_Reply nvarchar(500),
  Yx_Time datetime DEFAULT (getdate()));
CREATE TABLE Yx_Messages (Yx_ID int IDENTITY(1,1) PRIMARY KEY, Yx_SendID int, Yx_Title nvarchar(200),
  Yx_IsRead int DEFAULT 0, Yx_Hf int DEFAULT 0, Yx_Time datetime DEFAULT (getdate()));
CREATE TABLE YX_OrderForm (YX_ID int IDENTITY(1,1) PRIMARY KEY, YX_OrderFormID nvarchar(50), YX_OrderUser nvarchar(50),
  YX_OrderDate datetime DEFAULT (getdate()), YX_RGoodsUser nvarchar(50), YX_RGoodsEmail nvarchar(100),
  YX_RGoodsTel nvarchar(50), YX_RGoodsAddr nvarchar(200), YX_RGoodsCode nvarchar(20), YX_RGoodsFY nvarchar(50),
  YX_SumPrice float DEFAULT 0, YX_SumWB float DEFAULT 0, YX_Ok int DEFAULT 0, YX_OrderStart int DEFAULT 0);
CREATE TABLE YX_Shoping (YX_ID int IDENTITY(1,1) PRIMARY KEY, YX_OrderID nvarchar(50), YX_ProBianMa nvarchar(50),
  YX_ProName nvarchar(200), YX_OrderProNum int DEFAULT 1, YX_Price float DEFAULT 0, YX_ShopPrice float DEFAULT 0);
CREATE TABLE YX_Onlinepayment (YX_ID int IDENTITY(1,1) PRIMARY KEY, YX_HankOk int DEFAULT 0);
CREATE TABLE YX_CMSModel (YX_ID int IDENTITY(1,1) PRIMARY KEY, YX_CMSModelName nvarchar(50), YX_TemplateType int DEFAULT 1,
  YX_Content ntext);
CREATE TABLE YX_UserLabel (YX_ID int IDENTITY(1,1) PRIMARY KEY, YX_LabelName nvarchar(50), YX_LabelContent ntext);
GO
CREATE VIEW YX_NewsClass AS SELECT YX_ID, YX_ClassName FROM YX_Article_CMSClass;
GO
INSERT INTO YX_WebInfo (YX_WebName, YX_WebUrl, YX_Email, YX_Email_Server, YX_Email_User, YX_Email_Pwd, YX_Send,
  YX_ArticleNum, YX_TemplateID, YX_SkinName)
  VALUES ('网上商城', 'http://127.0.0.1:8080/', 'shop@localhost', '127.0.0.1', '', '', 0, 0, 1, 'Default');
INSERT INTO YX_UserParameter (YX_UserReg, YX_UserVer, YX_SenderEmail) VALUES (1, 0, 0);
INSERT INTO YX_UserRank (YX_Rankname) VALUES ('普通会员');
INSERT INTO YX_UserRank (YX_Rankname) VALUES ('高级会员');
INSERT INTO YX_UserRank (YX_Rankname) VALUES ('VIP会员');
INSERT INTO YX_Product_ziduan (zdname, zd1, zd2, zd3) VALUES ('默认类型', '产地', '规格', '包装');
INSERT INTO YX_Onlinepayment (YX_HankOk) VALUES (0);
INSERT INTO YX_UserLabel (YX_LabelName, YX_LabelContent) VALUES ('Hope_Menu',
  '<div class="menu"><a href="/Default.aspx">首页</a> | <a href="/Productlist_1.aspx">商品</a> | <a href="/Basket.aspx?mode=view">购物车</a> | <a href="/Help.aspx">帮助</a> | <a href="/Map.aspx">网站地图</a></div>');
