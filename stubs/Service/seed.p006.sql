-- Stand-in seed, part 006: the setup records of each sales point that the screens only edit, the
-- GL accounts, the sites and the transaction types, and one sales point whose setup is not entered yet.
INSERT INTO SY103010 VALUES ('C01', 'P01', 'BA2', 'SP3', 'Sales Point Barat');
INSERT INTO SY100020 VALUES ('C01', 'P01', 'BA1', 'SP1', 'SETUP', '2026-01-02 00:00:00'),
    ('C01', 'P01', 'BA1', 'SP2', 'SETUP2', '2026-01-03 00:00:00'), ('C01', 'P02', 'BA1', 'SP1', 'SETUP', '2026-01-02 00:00:00');
INSERT INTO AR100010 VALUES ('C01', 'P01', 'BA1', 'SP1', 'SETUP', '2026-01-02 00:00:00'),
    ('C01', 'P01', 'BA1', 'SP2', 'SETUP2', '2026-01-03 00:00:00'), ('C01', 'P02', 'BA1', 'SP1', 'SETUP', '2026-01-02 00:00:00');
INSERT INTO GL001020 VALUES ('C01', 1101, 'Cash'), ('C01', 1201, 'Trade Receivable'), ('C01', 2101, 'Trade Payable'),
    ('C01', 4101, 'Sales'), ('C01', 5101, 'Cost of Goods Sold');
INSERT INTO IN000060 VALUES ('C01', 'P01', 'WH1', 'Main Warehouse'), ('C01', 'P01', 'WH2', 'Transit Warehouse'),
    ('C01', 'P02', 'WH1', 'Bandung Warehouse');
INSERT INTO IN109020 (COMPANYCD, PLANTCD, BACD, SALESPOINTCD, TRANSTP, WRITETOGL, MODIFYBY, MODIFYDT) VALUES
    ('C01', 'P01', 'BA1', 'SP1', 'RCV', 'N', 'SETUP', '2026-01-02 00:00:00'),
    ('C01', 'P01', 'BA1', 'SP1', 'ISS', 'N', 'SETUP', '2026-01-02 00:00:00'),
    ('C01', 'P01', 'BA1', 'SP2', 'RCV', 'N', 'SETUP2', '2026-01-03 00:00:00');
