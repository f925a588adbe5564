CREATE TABLE BINF_RationClass (
    RC_ID varchar(50) NOT NULL,
    RC_Name nvarchar(200) NULL,
    RC_WBS varchar(128) NULL,
    RC_PWBS varchar(128) NULL,
    DelFlag bit NULL,
    PRIMARY KEY (RC_ID)
);
