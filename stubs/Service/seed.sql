-- Stand-in seed: one company, its plants, business areas and sales points, and one user.
INSERT INTO SY100010 VALUES ('C01', 'NorreVex Trading', 'Jalan Merdeka 1', 'Blok A', 'Jakarta', '10110');
INSERT INTO SY101010 VALUES ('C01', 'P01', 'Plant Jakarta'), ('C01', 'P02', 'Plant Bandung');
INSERT INTO SY102010 VALUES ('C01', 'P01', 'BA1', 'Business Area East'), ('C01', 'P01', 'BA2', 'Business Area West'),
    ('C01', 'P02', 'BA1', 'Business Area Bandung');
INSERT INTO SY103010 VALUES ('C01', 'P01', 'BA1', 'SP1', 'Sales Point Kota'), ('C01', 'P01', 'BA1', 'SP2', 'Sales Point Timur'),
    ('C01', 'P02', 'BA1', 'SP1', 'Sales Point Bandung');
INSERT INTO SY109031 VALUES ('ADMIN', 'Administrator', 'admin', 'C01', 'P01', 'BA1', 'SP1', 1, 0,
    '2026-12-01 00:00:00', '2026-01-01 00:00:00', '2026-12-31 00:00:00', '2026');
