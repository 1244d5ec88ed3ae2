using Microsoft.Data.Sqlite;
var c = new SqliteConnection("Data Source=:memory:"); c.Open();
var cmd = c.CreateCommand(); cmd.CommandText = "CREATE TABLE t(id INTEGER PRIMARY KEY AUTOINCREMENT, d decimal(5,2), n nvarchar(100) COLLATE NOCASE); CREATE VIEW v AS SELECT * FROM t; INSERT INTO t(d,n) VALUES (1.5,'x');"; cmd.ExecuteNonQuery();
cmd.CommandText = "SELECT id, v.d, n, 1+1, sub.d AS x, sqlite_version() FROM v, (SELECT d FROM t) sub"; using var r = cmd.ExecuteReader();
for (int i = 0; i < r.FieldCount; i++) Console.WriteLine(r.GetName(i) + " " + r.GetDataTypeName(i));
var st = r.GetSchemaTable(); foreach (System.Data.DataRow row in st.Rows) Console.WriteLine(row["BaseTableName"] + "." + row["BaseColumnName"] + " " + row["DataTypeName"]);
