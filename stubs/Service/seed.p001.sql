-- Stand-in seed, part 001: the company's territory captions, which no screen creates.
INSERT INTO OE000010 VALUES ('C01', 'Provinsi', 'Kotamadya', 'Kecamatan', 'Kelurahan');
