CREATE DATABASE IF NOT EXISTS `drarivel`;
USE `drarivel`;

CREATE TABLE IF NOT EXISTS `tabformular` (
  `NazovSuboru` VARCHAR(255),
  `DataSuboru` MEDIUMBLOB,
  `PoznamkaFormulara` TEXT
);

CREATE TABLE IF NOT EXISTS `tabvykres` (
  `IDVykres` INT AUTO_INCREMENT PRIMARY KEY,
  `IDVyrobok` INT,
  `IndexVykresu` INT,
  `VykresData` MEDIUMBLOB
);

CREATE TABLE IF NOT EXISTS `tabziadankanakres` (
  `IDZiadanka` INT,
  `NakresData` MEDIUMBLOB
);

CREATE USER IF NOT EXISTS 'drarivel'@'localhost' IDENTIFIED BY 'drarivel';
GRANT ALL PRIVILEGES ON `drarivel`.* TO 'drarivel'@'localhost';
