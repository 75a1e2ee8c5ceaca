CREATE TABLE Accounts (Id INTEGER PRIMARY KEY, username TEXT, email TEXT, password TEXT, secretquestion TEXT, secretanswer TEXT, type TEXT, dppath TEXT);
CREATE TABLE Products (Id INTEGER PRIMARY KEY, pname TEXT, aname TEXT, category TEXT, price INTEGER NOT NULL, path TEXT);
CREATE TABLE Orders (oid INTEGER PRIMARY KEY, uid INTEGER NOT NULL, pid INTEGER NOT NULL, pname TEXT, price TEXT, path TEXT);
