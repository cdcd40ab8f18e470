-- Stand-in seed, part 005: customers of the login's sales point (and one of another).
INSERT INTO OE003010 VALUES ('C01', 'P01', 'BA1', 'SP1', 1001, 'Toko Makmur'), ('C01', 'P01', 'BA1', 'SP1', 1002, 'Toko Jaya'),
    ('C01', 'P01', 'BA1', 'SP1', 1003, 'Warung Sentosa'), ('C01', 'P01', 'BA1', 'SP2', 2001, 'Toko Timur');
