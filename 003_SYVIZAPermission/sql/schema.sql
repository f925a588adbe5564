CREATE TABLE T_E_Sys_Department (
    DeptID varchar(50) NOT NULL,
    DT_WBS varchar(128) NULL,
    DT_PWBS varchar(128) NULL,
    DeptCode varchar(50) NULL,
    DeptName nvarchar(100) NULL,
    DeptType int NULL,
    DeptFlag int NULL,
    DeptDuty nvarchar(1000) NULL,
    DeptState int NULL,
    IsDel bit NULL,
    Remark nvarchar(500) NULL,
    PRIMARY KEY (DeptID)
);

CREATE TABLE T_E_Sys_DepartmentType (
    DeptTypeID int NOT NULL,
    DeptTypeName nvarchar(100) NULL,
    PRIMARY KEY (DeptTypeID)
);

CREATE TABLE T_E_Sys_Employee (
    EmployeeID varchar(50) NOT NULL,
    EmployeeName nvarchar(100) NULL,
    Sex nvarchar(10) NULL,
    Birthday datetime NULL,
    Folk nvarchar(50) NULL,
    Marriage nvarchar(20) NULL,
    IDcard varchar(50) NULL,
    Address nvarchar(200) NULL,
    City nvarchar(100) NULL,
    ZipCode varchar(20) NULL,
    Degree nvarchar(50) NULL,
    TechTitle nvarchar(100) NULL,
    Political nvarchar(50) NULL,
    Picture ntext NULL,
    HeadShip nvarchar(100) NULL,
    Homephone varchar(50) NULL,
    Cellphone varchar(50) NULL,
    Officephone1 varchar(50) NULL,
    Officephone2 varchar(50) NULL,
    EnglishLevel nvarchar(50) NULL,
    Speciality nvarchar(200) NULL,
    Major nvarchar(100) NULL,
    GraduateSchool nvarchar(200) NULL,
    IsDel bit NULL,
    Remark nvarchar(500) NULL,
    PRIMARY KEY (EmployeeID)
);

CREATE TABLE T_E_Sys_Role (
    RoleID varchar(50) NOT NULL,
    RoleName nvarchar(100) NULL,
    RoleState int NULL,
    RoleNotes nvarchar(500) NULL,
    PRIMARY KEY (RoleID)
);

CREATE TABLE T_E_Sys_Headship (
    HeadshipID varchar(50) NOT NULL,
    HeadshipName nvarchar(100) NULL,
    PRIMARY KEY (HeadshipID)
);

CREATE TABLE T_E_Sys_Dept_Role (
    DeptRoleID varchar(50) NOT NULL,
    RoleID varchar(50) NULL,
    DeptID varchar(50) NULL,
    HeadshipID varchar(50) NULL,
    Remark nvarchar(500) NULL,
    PRIMARY KEY (DeptRoleID)
);

CREATE TABLE T_E_Sys_Role_Employee (
    RoleEmployeeID varchar(50) NOT NULL,
    RoleID varchar(50) NULL,
    EmployeeID varchar(50) NULL,
    RoleEmployeeType int NULL,
    PRIMARY KEY (RoleEmployeeID)
);

CREATE TABLE T_E_Sys_User (
    UserName varchar(50) NOT NULL,
    LoginPass varchar(100) NULL,
    EmployeeID varchar(50) NULL,
    isOnline bit NULL,
    ISLock bit NULL,
    RePass int NULL,
    ISDefault int NULL,
    CreateDate datetime NULL,
    RecentDate datetime NULL,
    LockReason nvarchar(200) NULL,
    LoginType int NULL,
    SignPWD varchar(100) NULL,
    LoginIP varchar(50) NULL,
    CanMultiLogin int NULL,
    Remark nvarchar(500) NULL,
    PRIMARY KEY (UserName)
);

CREATE TABLE T_E_Sys_Manager (
    UserName varchar(50) NOT NULL,
    DeptID varchar(50) NOT NULL,
    CanDealSonDept bit NULL,
    CanCreateUser bit NULL,
    CanCreateDept bit NULL,
    CanCreateGroup bit NULL,
    CanCreateManager bit NULL,
    Impower_Group varchar(500) NULL,
    ImPower_User varchar(500) NULL,
    PRIMARY KEY (UserName, DeptID)
);

CREATE TABLE T_E_Sys_FunNode (
    FunNo varchar(50) NOT NULL,
    FunName nvarchar(200) NULL,
    LinkState int NULL,
    LinkFile nvarchar(500) NULL,
    DispState bit NULL,
    DispStyle int NULL,
    TreeFont nvarchar(50) NULL,
    TreeFontSize int NULL,
    TreeStaticColor varchar(50) NULL,
    TreeDynamicColor varchar(50) NULL,
    Ws_WebID varchar(50) NULL,
    OrderId int NULL,
    IsNavMenu bit NULL,
    TreeNo_PWBS varchar(128) NULL DEFAULT '',
    TreeNo_WBS varchar(128) NULL,
    FunType int NULL,
    ParamCollection nvarchar(1000) NULL,
    PRIMARY KEY (FunNo)
);

CREATE TABLE T_E_Sys_Rolelimit (
    RoleFunctionID varchar(50) NOT NULL,
    FunNo varchar(50) NOT NULL,
    RoleID varchar(50) NOT NULL,
    FunLimit varchar(50) NULL,
    DeptLimit smallint NOT NULL,
    IsDealOwen smallint NULL,
    PRIMARY KEY (FunNo, RoleID, DeptLimit)
);

CREATE TABLE T_E_Sys_DeptLimit (
    TreeNo varchar(50) NOT NULL,
    DeptID varchar(50) NOT NULL,
    Limit varchar(50) NULL,
    PRIMARY KEY (TreeNo, DeptID)
);

CREATE TABLE T_E_SYS_Template (
    TemplateID varchar(50) NOT NULL,
    TemplateName nvarchar(100) NULL,
    PRIMARY KEY (TemplateID)
);

CREATE TABLE T_E_SYS_TemplateLimit (
    TempFunctionID varchar(50) NOT NULL,
    FunNo varchar(50) NULL,
    TemplateID varchar(50) NULL,
    FunLimit varchar(50) NULL,
    IsDealOwen varchar(10) NULL,
    PRIMARY KEY (TempFunctionID)
);
