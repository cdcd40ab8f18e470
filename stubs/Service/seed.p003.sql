-- Part 003 seed: staff, vehicles, expense documents, delivery expenses, monthly targets and report
-- headers that no screen creates. The login's open date is 2026-12-01.
INSERT INTO FORMULAREPORT VALUES
    ('C01', 'P01', 'BA1', 'SP1', 'OEED45', 'Made by', 'Checked by', 'Approved by', '', '', 'Rina', 'Sari', 'Joko', '', '',
     'Admin', 'Supervisor', 'Manager', '', '', 'VEHICLE REPORT', 'Sales Point Kota'),
    ('C01', 'P01', 'BA1', 'SP1', 'OEM083', 'Made by', 'Approved by', '', '', '', 'Rina', 'Joko', '', '', '',
     'Admin', 'Manager', '', '', '', 'TARGET AND RESULT', 'Sales Point Kota'),
    ('C01', 'P01', 'BA1', 'SP1', 'GLR04', 'Made by', 'Checked by', '', '', '', 'Rina', 'Sari', '', '', '',
     'Cashier', 'Accounting', '', '', '', 'EXPENSE JOURNAL', 'Sales Point Kota'),
    ('C01', 'P01', 'BA1', 'SP1', 'GLR03', 'Made by', 'Approved by', '', '', '', 'Rina', 'Joko', '', '', '',
     'Cashier', 'Manager', '', '', '', 'EXPENSES BY STAFF', 'Sales Point Kota');

INSERT INTO OE002030 VALUES ('C01', 'P01', 'BA1', 'M01', 'Andi'), ('C01', 'P01', 'BA1', 'M02', 'Budi'), ('C01', 'P01', 'BA2', 'M03', 'Citra');
INSERT INTO OE002020 VALUES ('C01', 'P01', 'BA1', 'S01', 'Dewi'), ('C01', 'P01', 'BA1', 'S02', 'Eko');
INSERT INTO OE002010 VALUES ('C01', 'P01', 'BA1', 'SP1', 'SL01', 'Fajar'), ('C01', 'P01', 'BA1', 'SP1', 'SL02', 'Gita'),
    ('C01', 'P01', 'BA1', 'SP1', 'SL03', 'Hadi'), ('C01', 'P01', 'BA1', 'SP2', 'SL04', 'Indra');
INSERT INTO IN002040 VALUES ('C01', 'P01', 'BA1', 'SP1', 'D01', 'Joni'), ('C01', 'P01', 'BA1', 'SP1', 'D02', 'Kiki');
INSERT INTO IN002030 VALUES ('C01', 'P01', 'BA1', 'SP1', 'DR01', 'Lukas'), ('C01', 'P01', 'BA1', 'SP1', 'DR02', 'Maya');
INSERT INTO IN002050 VALUES ('C01', 'P01', 'BA1', 'SP1', 'H01', 'Nina');
INSERT INTO IN002020 VALUES ('C01', 'P01', 'BA1', 'SP1', 'B1001', 'Truck 1'), ('C01', 'P01', 'BA1', 'SP1', 'B1002', 'Truck 2'),
    ('C01', 'P01', 'BA1', 'SP1', 'B1003', 'Van 1'), ('C01', 'P01', 'BA1', 'SP2', 'B2001', 'Truck 3');

INSERT INTO OE201011 VALUES
    ('C01', 'P01', 'BA1', 'SP1', 1001, '2026-12-01 00:00:00', '3', 'SL01', 'EXP01', 'Fuel', 'Fuel route A', 100000),
    ('C01', 'P01', 'BA1', 'SP1', 1002, '2026-12-01 00:00:00', '3', 'SL02', 'EXP02', 'Parking', 'Parking market', 50000),
    ('C01', 'P01', 'BA1', 'SP1', 1003, '2026-12-01 00:00:00', '1', 'M01', 'EXP01', 'Fuel', 'Fuel visit', 75000),
    ('C01', 'P01', 'BA1', 'SP1', 1004, '2026-12-01 00:00:00', '7', 'OFFICE', 'EXP03', 'Stationery', 'Paper', 20000),
    ('C01', 'P01', 'BA1', 'SP1', 1005, '2026-12-02 00:00:00', '3', 'SL03', 'EXP01', 'Fuel', 'Fuel route C', 30000),
    ('C01', 'P01', 'BA1', 'SP1', 1006, '2026-11-15 00:00:00', '2', 'S01', 'EXP02', 'Parking', 'Parking office', 40000),
    ('C01', 'P01', 'BA1', 'SP1', 1007, '2026-11-15 00:00:00', '1', 'M02', 'EXP01', 'Fuel', 'Fuel trip', 60000),
    ('C01', 'P01', 'BA1', 'SP1', 1008, '2026-11-16 00:00:00', '4', 'D01', 'EXP04', 'Toll', 'Toll delivery', 15000),
    ('C01', 'P01', 'BA1', 'SP2', 2001, '2026-12-01 00:00:00', '3', 'SL04', 'EXP01', 'Fuel', 'Fuel route T', 90000);

INSERT INTO DELIVERY_EXPENSE VALUES
    ('C01', 'P01', 'BA1', 'SP1', 5001, '2026-12-01 00:00:00', 'B1001', 'BR01', 'Brand A', 'Menteng', 10, 50000),
    ('C01', 'P01', 'BA1', 'SP1', 5002, '2026-12-01 00:00:00', 'B1001', 'BR02', 'Brand B', 'Menteng', 5, 25000),
    ('C01', 'P01', 'BA1', 'SP1', 5003, '2026-12-01 00:00:00', 'B1002', 'BR01', 'Brand A', 'Gambir', 8, 40000),
    ('C01', 'P01', 'BA1', 'SP1', 5004, '2026-12-01 00:00:00', 'B1003', 'BR02', 'Brand B', 'Gambir', 3, 15000),
    ('C01', 'P01', 'BA1', 'SP1', 5005, '2026-11-20 00:00:00', 'B1002', 'BR01', 'Brand A', 'Menteng', 4, 20000),
    ('C01', 'P01', 'BA1', 'SP2', 5101, '2026-12-01 00:00:00', 'B2001', 'BR01', 'Brand A', 'Cempaka', 7, 35000);

INSERT INTO OE229000 VALUES
    ('C01', 'P01', 'BA1', 'SP1', '2026', 3, 'SL01', 1000000, 900000), ('C01', 'P01', 'BA1', 'SP1', '2026', 3, 'SL02', 800000, 850000),
    ('C01', 'P01', 'BA1', 'SP1', '2026', 4, 'SL01', 1000000, 700000), ('C01', 'P01', 'BA1', 'SP2', '2026', 3, 'SL04', 500000, 450000);
