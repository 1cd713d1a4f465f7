-- The tables of AdventureWorks that AWQuery reads, for PostgreSQL.
CREATE SCHEMA "Person";
CREATE SCHEMA "HumanResources";
CREATE SCHEMA "Sales";

CREATE TABLE "Person"."Contact" (
    "ContactID" serial PRIMARY KEY,
    "FirstName" varchar(50) NOT NULL,
    "MiddleName" varchar(50),
    "LastName" varchar(50) NOT NULL
);

CREATE TABLE "HumanResources"."Employee" (
    "EmployeeID" serial PRIMARY KEY,
    "ContactID" int NOT NULL REFERENCES "Person"."Contact",
    "Title" varchar(50) NOT NULL
);

CREATE TABLE "Sales"."SalesPerson" (
    "SalesPersonID" int PRIMARY KEY REFERENCES "HumanResources"."Employee",
    "CommissionPct" numeric(10, 4) NOT NULL DEFAULT 0,
    "SalesLastYear" numeric(19, 4) NOT NULL DEFAULT 0
);
