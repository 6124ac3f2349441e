-- Tables the redeem option page reads and writes, with a small sample.
-- Loading it again puts the sample back.
DROP TABLE IF EXISTS ProductDept, Products, VoucherType, RedeemPointSetting, RedeemPointProduct;

CREATE TABLE ProductDept (
    ProductDeptID INT PRIMARY KEY,
    ProductDeptCode VARCHAR(20) NOT NULL,
    ProductDeptName VARCHAR(100) NOT NULL
);

CREATE TABLE Products (
    ProductID INT PRIMARY KEY,
    ProductCode VARCHAR(20) NOT NULL,
    ProductName VARCHAR(100) NOT NULL,
    ProductDeptID INT NOT NULL,
    ProductLevel1ID INT NOT NULL DEFAULT 0,
    ProductLevel2ID INT NOT NULL DEFAULT 0,
    ProductLevel3ID INT NOT NULL DEFAULT 0,
    ProductLevel4ID INT NOT NULL DEFAULT 0,
    MasterProductCategoryID INT NOT NULL DEFAULT 0,
    Deleted TINYINT NOT NULL DEFAULT 0
);

CREATE TABLE VoucherType (
    VoucherTypeID INT PRIMARY KEY,
    VoucherTypeName VARCHAR(100) NOT NULL
);

-- CouponVoucherTypeID -1: no coupon/voucher chosen
CREATE TABLE RedeemPointSetting (
    RedeemID INT PRIMARY KEY,
    CouponVoucherTypeID INT NOT NULL DEFAULT -1,
    UpdateStaffID INT NULL,
    UpdateDate DATETIME NULL
);

CREATE TABLE RedeemPointProduct (
    RedeemID INT NOT NULL,
    ProductID INT NOT NULL,
    PRIMARY KEY (RedeemID, ProductID)
);

INSERT INTO ProductDept VALUES (1, 'D01', 'Drinks'), (2, 'D02', 'Bakery'), (3, 'D03', 'Snacks');
INSERT INTO Products (ProductID, ProductCode, ProductName, ProductDeptID, Deleted) VALUES
    (1, 'P001', 'Coffee', 1, 0), (2, 'P002', 'Tea', 1, 0), (3, 'P003', 'Croissant', 2, 0),
    (4, 'P004', 'Bagel', 2, 1), (5, 'P005', 'Muffin', 2, 0), (6, 'P006', 'Chips', 3, 0);
INSERT INTO VoucherType VALUES (1, 'Coupon 50 Baht'), (2, 'Voucher 100 Baht'), (3, 'Free Drink Coupon');
INSERT INTO RedeemPointSetting (RedeemID, CouponVoucherTypeID) VALUES (1, 2), (2, -1);
INSERT INTO RedeemPointProduct VALUES (1, 1), (1, 3);
