INSERT INTO Project VALUES (1, 'Shop'), (2, 'Billing');
INSERT INTO Solution VALUES (1, 1, 'Web'), (2, 1, 'Api'), (3, 2, 'Web');
INSERT INTO Environment VALUES (1, 'Test'), (2, 'Live');
INSERT INTO SolutionSetting VALUES (1, 1, 'Db', 'db'), (2, 1, 'Cdn', NULL), (3, 2, 'Port', '80');
INSERT INTO SettingValue VALUES (1, 1, 1, 'test-db'), (2, 1, 2, 'live-db'), (3, 2, 2, 'cdn'), (4, 3, 2, '8080');
