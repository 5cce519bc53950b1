CREATE TABLE Cards (
    ID INTEGER PRIMARY KEY,
    IdentificationNumber TEXT,
    UserPinAdmin TEXT,
    SignAdminPin TEXT,
    SerialNumber TEXT
);
