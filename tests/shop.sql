-- Test database for the tests: two tables, each with a few rows.
DROP DATABASE IF EXISTS shop;
CREATE DATABASE shop;
USE shop;

CREATE TABLE customer
(
	id INT PRIMARY KEY,
	name VARCHAR(40) NOT NULL,
	email VARCHAR(60),
	city VARCHAR(30) NOT NULL,
	INDEX (city)
);
INSERT INTO customer VALUES (1, 'Ann', 'ann@mail.example', 'Oslo'), (2, 'Bob', NULL, 'Rome'), (3, 'Cy', 'cy@mail.example', 'Oslo');

CREATE TABLE product
(
	code CHAR(4) PRIMARY KEY,
	price DECIMAL(8,2) NOT NULL
);
INSERT INTO product VALUES ('A100', 9.50), ('B200', 12.00);
