-- Part 004: the user groups (no screen creates them).
INSERT INTO SY109021 VALUES ('ADM', 'Administrators'), ('SLS', 'Sales'), ('FIN', 'Finance');
