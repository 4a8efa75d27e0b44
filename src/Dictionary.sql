CREATE TABLE Project (ProjectId INTEGER PRIMARY KEY, ProjectName TEXT);
CREATE TABLE Solution (SolutionId INTEGER PRIMARY KEY, ProjectId INTEGER, SolutionName TEXT);
CREATE TABLE SolutionSetting (SolutionSettingId INTEGER PRIMARY KEY, SolutionId INTEGER, SettingTag TEXT, DefaultValue TEXT);
CREATE TABLE Environment (EnvironmentId INTEGER PRIMARY KEY, EnvironmentName TEXT);
CREATE TABLE SettingValue (SettingValueId INTEGER PRIMARY KEY, SolutionSettingId INTEGER, EnvironmentId INTEGER, SettingValue TEXT);
