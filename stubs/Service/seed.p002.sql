-- Stand-in seed, part 002: the banks.
INSERT INTO AP001060 VALUES ('1', 'Cash on Hand'), ('B01', 'Bank Nusantara'), ('B02', 'Bank Samudra');
