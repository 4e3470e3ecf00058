-- Sample rows for the example, after schema.sql: two articles moved in December 2026 (年 2026, 月 12).
INSERT INTO WBBST VALUES ('S001','R','T100','WHITE','01','A1','1',50000), ('S002','R','T100','WHITE','01','A1','1',48500),
 ('S003','R','T200','NAVY','02','B2','2',61200);
INSERT INTO WBBEW VALUES ('S001','R','T100','WHITE','01','A1',20261201,'10',50000,'D0001'),
 ('S002','R','T100','WHITE','01','A1',20261201,'10',48500,'D0001'), ('S001','R','T100','WHITE','01','A1',20261208,'31',50000,'D0002'),
 ('S003','R','T200','NAVY','02','B2',20261203,'13',61200,'D0003');
