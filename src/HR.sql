CREATE TABLE Gen_Hotels (
    HotelID nvarchar(18) NOT NULL PRIMARY KEY,
    Transportation ntext NULL,
    TransportationCS ntext NULL,
    TransportationCT ntext NULL,
    TitlePic nvarchar(255) NULL
);

CREATE TABLE Gen_Rooms (
    RoomID nvarchar(18) NOT NULL PRIMARY KEY,
    HotelID nvarchar(18) NOT NULL,
    RefNo_ForRoom nvarchar(18) NULL
);

CREATE TABLE Gen_Photo (
    PhotoID nvarchar(50) NOT NULL PRIMARY KEY,
    HotelID nvarchar(18) NOT NULL,
    RoomID nvarchar(18) NULL,
    PhotoName nvarchar(1000) NOT NULL,
    PhotoTitle nvarchar(500) NULL,
    PhotoType int NOT NULL,
    Status int NULL,
    CreateBy nvarchar(50) NULL,
    CreateDate datetime NULL
);
