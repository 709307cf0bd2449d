CREATE TABLE Companies (
    Id INT NOT NULL PRIMARY KEY,
    Name NVARCHAR(100) NOT NULL
);
GO
CREATE TABLE Accounts (
    Code NVARCHAR(20) NOT NULL PRIMARY KEY,
    Description NVARCHAR(200) NOT NULL,
    CompanyId INT NOT NULL REFERENCES Companies (Id)
);
GO
INSERT INTO Companies (Id, Name) VALUES (1, 'Εταιρεία επίδειξης');
INSERT INTO Accounts (Code, Description, CompanyId) VALUES ('30', 'Πελάτες', 1);
INSERT INTO Accounts (Code, Description, CompanyId) VALUES ('50', 'Προμηθευτές', 1);
GO
