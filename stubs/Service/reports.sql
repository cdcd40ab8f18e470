-- Stand-in for the back-end's report procedures: each section, headed "-- @Name", is one procedure;
-- each statement in it returns one table of the DataSet, in order. Parameters are @KEY of the
-- dictionary the screen passes.

-- @Mig_RptOEM01
SELECT * FROM OE001010 WHERE COMPANYCD = @COMPANYCD ORDER BY PLANTCD, AREACD;
SELECT * FROM SY100010 WHERE COMPANYCD = @COMPANYCD;
