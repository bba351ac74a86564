-- RunDB.mdb 的表结构和示例奖品；非 Windows 构建时由 sqlite3 生成输出目录中的 RunDB.mdb（已有则不覆盖）
-- 列的顺序即 FormMain.AL_Prize_Refresh 按序号读取的顺序；HotKey/HotKeySure 为 Keys 值（112=F1）
CREATE TABLE tab_Prize (
	PrizeID INTEGER PRIMARY KEY AUTOINCREMENT,
	Awards TEXT,
	PrizeName TEXT,
	[Count] INTEGER,
	Total INTEGER,
	Probability INTEGER,
	HotKey INTEGER,
	HotKeySure INTEGER,
	IsEnable INTEGER,
	RunSound TEXT
);
INSERT INTO tab_Prize (Awards, PrizeName, [Count], Total, Probability, HotKey, HotKeySure, IsEnable, RunSound) VALUES
	('特等奖', '笔记本电脑', 0, 1, 1, 112, 113, 1, '[AppPath]/Sound/Win.wav'),
	('一等奖', '平板电脑', 0, 3, 5, 114, 115, 1, '[AppPath]/Sound/Win.wav'),
	('二等奖', '蓝牙耳机', 0, 10, 20, 116, 117, 1, '[AppPath]/Sound/Win.wav'),
	('三等奖', '纪念水杯', 0, 50, 74, 118, 119, 1, '[AppPath]/Sound/Win.wav');
