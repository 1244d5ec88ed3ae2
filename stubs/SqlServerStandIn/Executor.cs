// A stand-in for Microsoft SQL Server used for development and tests of EvroLor Utils, not the product itself.
// Executor.cs: runs T-SQL statements on SQLite (interpreter for the control flow, DDL translation, result sets).
using System.Data;
using System.Globalization;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;
using static SqlServerStandIn.TSql;

namespace SqlServerStandIn;

sealed class SqlError(int number, string message) : Exception(message) { public readonly int Number = number; }
sealed class ReturnSignal : Exception;

/// <summary>Per-connection state.</summary>
sealed class Session { public string Db = "master"; public bool NoCount; public object Identity; }

/// <summary>Scope of a batch or procedure call: response, variables (keys "@name" in lower case) and their types.</summary>
sealed class Ctx(TdsWriter w, Dictionary<string, object> vars, bool inProc)
{
    public readonly TdsWriter W = w;
    public readonly Dictionary<string, object> Vars = vars;
    public readonly Dictionary<string, string> Types = [];
    public readonly bool InProc = inProc;
}

sealed record Result(List<string> Names, List<ColType> Types, List<object[]> Rows, int Affected);

sealed class Executor : IDisposable
{
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
    readonly SqliteConnection db;
    Session cur = new();

    public Executor(string file)
    {
        db = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = file, Pooling = false }.ToString());
        db.Open();
        db.CreateFunction("GETDATE", () => (string)ToDb(DateTime.Now));
        db.CreateFunction("GETUTCDATE", () => (string)ToDb(DateTime.UtcNow));
        db.CreateFunction("SYSDATETIMEOFFSET", () => (string)ToDb(DateTimeOffset.Now));
        db.CreateFunction("NEWID", () => (string)ToDb(Guid.NewGuid()));
        // SCOPE_IDENTITY returns the session's last identity, which Insert stores in cur.Identity.
        // An insert inside a called procedure therefore shows up in the caller too, unlike SQL
        // Server, where SCOPE_IDENTITY sees only inserts of the current scope.
        db.CreateFunction("SCOPE_IDENTITY", () => cur.Identity);
        db.CreateFunction("DB_NAME", () => cur.Db);
        Sql("""
            PRAGMA synchronous = OFF;
            CREATE TABLE IF NOT EXISTS __identity(tbl TEXT COLLATE NOCASE PRIMARY KEY, col TEXT COLLATE NOCASE, type TEXT);
            CREATE TABLE IF NOT EXISTS __procs(name TEXT COLLATE NOCASE PRIMARY KEY, params TEXT, body TEXT);
            CREATE TEMP VIEW sys_DATABASE_FILES AS SELECT 1 AS file_id, 0 AS type, 'ROWS' AS type_desc, DB_NAME() AS name, DB_NAME() || '.mdf' AS physical_name
              UNION ALL SELECT 2, 1, 'LOG', DB_NAME() || '_log', DB_NAME() || '_log.ldf';
            CREATE TEMP VIEW INFORMATION_SCHEMA_TABLES AS SELECT DB_NAME() AS TABLE_CATALOG, 'dbo' AS TABLE_SCHEMA, name COLLATE NOCASE AS TABLE_NAME,
              CASE type WHEN 'view' THEN 'VIEW' ELSE 'BASE TABLE' END AS TABLE_TYPE
              FROM main.sqlite_master WHERE type IN ('table', 'view') AND name NOT LIKE 'sqlite!_%' ESCAPE '!' AND name NOT LIKE '!_!_%' ESCAPE '!';
            CREATE TEMP VIEW INFORMATION_SCHEMA_COLUMNS AS SELECT t.TABLE_CATALOG, t.TABLE_SCHEMA, t.TABLE_NAME, c.name COLLATE NOCASE AS COLUMN_NAME,
              c.cid + 1 AS ORDINAL_POSITION, c.type AS DATA_TYPE, CASE c."notnull" WHEN 1 THEN 'NO' ELSE 'YES' END AS IS_NULLABLE
              FROM INFORMATION_SCHEMA_TABLES t JOIN pragma_table_info(t.TABLE_NAME, 'main') c;
            CREATE TEMP VIEW INFORMATION_SCHEMA_VIEWS AS SELECT TABLE_CATALOG, TABLE_SCHEMA, TABLE_NAME FROM INFORMATION_SCHEMA_TABLES WHERE TABLE_TYPE = 'VIEW';
            CREATE TEMP VIEW INFORMATION_SCHEMA_ROUTINES AS SELECT DB_NAME() AS ROUTINE_CATALOG, 'dbo' AS ROUTINE_SCHEMA, name AS ROUTINE_NAME,
              'PROCEDURE' AS ROUTINE_TYPE, body AS ROUTINE_DEFINITION FROM main.__procs;
            """);
    }

    public void Dispose() { lock (this) db.Dispose(); }

    /// <summary>Runs a SQL batch (proc == null; with the parameters of sp_executesql and their declaration)
    /// or a procedure call, and writes the whole response to <paramref name="w"/>.
    /// <paramref name="missing"/>: a parameter of sp_executesql sent without a value (error 8178).</summary>
    public void Batch(Session s, TdsWriter w, string sql, string decl, List<(string Name, object Value)> pars, string proc, string missing = null)
    {
        lock (this)
        {
            cur = s;
            bool rpc = pars != null;
            int status = 0;
            try
            {
                var c = new Ctx(w, [], rpc);
                if (missing != null)
                {   // SQL Server quotes the first 64 characters of "(declaration)statement"
                    string q = $"({decl}){sql}";
                    throw new SqlError(8178, $"The parameterized query '{q[..Math.Min(64, q.Length)]}' expects the parameter '{missing}', which was not supplied.");
                }
                if (proc != null) Call(proc, pars, c);
                else
                {
                    foreach (var (n, v) in pars ?? []) c.Vars[n.ToLowerInvariant()] = ToDb(v);
                    foreach (var item in Split(Tokenize(decl ?? "")))
                        if (item.Count > 1) { int j = 1; c.Types[item[0].T] = Type(item, ref j); }
                    foreach (var node in Parse(sql)) Run(node, c);
                }
            }
            catch (ReturnSignal) { }
            catch (Exception e)
            {
                var (num, msg) = Describe(e);
                w.Error(num, msg);
                status = 2;
            }
            if (rpc) { w.U8(0x79); w.U32(0); w.Done(status, 0xE0, 0, 0xFE); }
            else w.Done(status, 0, 0);
        }
    }

    void Run(Node n, Ctx c)
    {
        switch (n)
        {
            case Block b: foreach (var x in b.Body) Run(x, c); break;
            case IfNode f:
                if (Eval([.. L("CASE WHEN"), .. Clean(f.Cond), .. L("THEN 1 ELSE 0 END")], c) is 1L) Run(f.Then, c);
                else if (f.Else != null) Run(f.Else, c);
                break;
            case Stmt s: Exec(s, c); break;
        }
    }

    void Exec(Stmt st, Ctx c)
    {
        var t = Clean(st.T);
        switch (t[0].T.ToUpperInvariant())
        {
            case "SELECT" when t.Count > 2 && t[1].K == 'v' && t[2].Op("="): Assign(t, c); break;
            case "SELECT": Dml(t, c, 0xC1, Hints(t, c)); break;
            case "INSERT": Insert(t, c); break;
            case "UPDATE": Dml(t, c, 0xC5); break;
            case "DELETE": Delete(t, c); break;
            case "CREATE": case "ALTER": Create(t, st.Src, c); break;
            case "DROP": Drop(t); break;
            case "TRUNCATE":
                Sql($"DELETE FROM {Q(t[2].T)}");
                if (Scalar("SELECT 1 FROM __identity WHERE tbl = @a", t[2].T) != null) Sql("DELETE FROM sqlite_sequence WHERE name = @a COLLATE NOCASE", t[2].T);
                break;
            case "DECLARE":
                foreach (var item in Split(t[1..]))
                {
                    int j = item.Count > 1 && item[1].Is("AS") ? 2 : 1;
                    string type = Type(item, ref j);
                    c.Types[item[0].T] = type;
                    c.Vars[item[0].T] = j < item.Count && item[j].Op("=") ? Coerce(Eval(item[(j + 1)..], c), type) : null;
                }
                break;
            case "SET":
                if (t[1].K == 'v' && t.Count > 3 && t[2].Op("=")) SetVar(t[1].T, Eval(t[3..], c), c);
                else if (t[1].Is("NOCOUNT")) cur.NoCount = t[2].Is("ON");
                break;   // other SET options are accepted and ignored
            case "EXEC": case "EXECUTE": ExecProc(t, c); break;
            // DBCC SHRINKFILE and SHRINKDATABASE become a SQLite VACUUM, and every other DBCC
            // command is accepted and does nothing in this stub, unlike SQL Server, which runs
            // them.
            case "DBCC": if (t[1].Is("SHRINKFILE") || t[1].Is("SHRINKDATABASE")) Sql("VACUUM"); break;
            // PRINT sends nothing to the client in this stub, unlike SQL Server, which returns the
            // text as an informational message.
            case "PRINT": break;
            // Any value given after RETURN is dropped here, while SQL Server hands it back to the
            // caller as the procedure's return status.
            case "RETURN": throw new ReturnSignal();
            default: throw new SqlError(102, $"Incorrect syntax near '{t[0].T}'.");
        }
    }

    // ---- queries and DML ----

    /// <summary>Runs one statement and sends its result set (if any) and DONE with the row count.</summary>
    void Dml(List<Tok> t, Ctx c, int cmd, List<string> hints = null)
    {
        var r = Query(Render(Top(t)), t, c, hints);
        var w = new TdsWriter();
        if (r.Names != null)
        {
            w.Columns(r.Names, r.Types);
            foreach (var row in r.Rows) w.Row(r.Types, row);
        }
        w.Done(1 | (cur.NoCount ? 0 : 0x10), cmd, cmd == 0xC1 ? r.Rows.Count : r.Affected, c.InProc ? 0xFF : 0xFD);
        c.W.Append(w);
    }

    Result Query(string sql, List<Tok> toks, Ctx c, List<string> hints = null)
    {
        using var cmd = db.CreateCommand();
        cmd.CommandText = sql;
        foreach (var x in toks)
            if (x.K == 'v' && !x.T.StartsWith("@@") && !cmd.Parameters.Contains(x.T))
                cmd.Parameters.AddWithValue(x.T, c.Vars.TryGetValue(x.T, out var v) ? v ?? DBNull.Value
                    : throw new SqlError(137, $"Must declare the scalar variable \"{x.T}\"."));
        using var r = Guard(sql, cmd.ExecuteReader);
        if (r.FieldCount == 0) return new(null, null, null, r.RecordsAffected);
        var schema = r.GetSchemaTable();
        var rows = new List<object[]>();
        while (r.Read())
        {
            var row = new object[r.FieldCount];
            r.GetValues(row);
            rows.Add(row);
        }
        var names = new List<string>();
        var types = new List<ColType>();
        for (int i = 0; i < r.FieldCount; i++)
        {
            names.Add(r.GetName(i));
            var decl = hints?.ElementAtOrDefault(i) ?? Decl(schema.Rows[i]["BaseTableName"] as string, schema.Rows[i]["BaseColumnName"] as string);
            types.Add(ColType.Of(decl ?? FromValues(rows, i)));
        }
        return new(names, types, rows, r.RecordsAffected);
    }

    /// <summary>The declared T-SQL type of a table column.</summary>
    string Decl(string table, string col)
    {
        if (string.IsNullOrEmpty(table) || string.IsNullOrEmpty(col)) return null;
        var type = Scalar("SELECT type FROM pragma_table_info(@a) WHERE name = @b COLLATE NOCASE", table, col) as string;
        if ("INTEGER".Equals(type, StringComparison.OrdinalIgnoreCase))
            type = Scalar("SELECT type FROM __identity WHERE tbl = @a AND col = @b", table, col) as string ?? "int";
        return string.IsNullOrEmpty(type) ? null : type;
    }

    /// <summary>Type of an expression column, judged by its values.</summary>
    static string FromValues(List<object[]> rows, int i)
    {
        var vals = rows.Select(r => r[i]).Where(v => v is not DBNull).ToList();
        if (vals.Count == 0 || vals.Any(v => v is string)) return "nvarchar(max)";
        if (vals.Any(v => v is byte[])) return "varbinary(max)";
        if (vals.Any(v => v is double)) return "float";
        return vals.All(v => (long)v is >= int.MinValue and <= int.MaxValue) ? "int" : "bigint";
    }

    /// <summary>SQL Server types of function-call items in a SELECT list (by position; null = judge otherwise).
    /// MAX/MIN/SUM of a column take the column's declared type from the tables after FROM, @variables their declared type.</summary>
    List<string> Hints(List<Tok> t, Ctx c)
    {
        int i = 1, d = 0, end;
        if (i < t.Count && (t[i].Is("DISTINCT") || t[i].Is("ALL"))) i++;
        if (i + 1 < t.Count && t[i].Is("TOP")) i = t[i + 1].Op("(") ? Close(t, i + 1) + 1 : i + 2;
        for (end = i; end < t.Count && !(d == 0 && t[end].Is("FROM")); end++)
            if (t[end].Op("(")) d++; else if (t[end].Op(")")) d--;
        var items = Split(t[i..end]);
        if (items.Any(it => it.Count > 0 && it[^1].Op("*"))) return null;
        var tables = t.Where((x, k) => k > end && x.K is 'w' or 'q' && (t[k - 1].Is("FROM") || t[k - 1].Is("JOIN") || t[k - 1].Op(","))).Select(x => x.T).ToList();
        return items.Select(it => it[0].K == 'v' && (it.Count == 1 || it[1].K is 'w' or 'q') ? c.Types.GetValueOrDefault(it[0].T)
            : it.Count > 1 && it[0].K == 'w' && it[1].Op("(") ? it[0].T.ToUpperInvariant() switch
        {
            "COUNT" => "int", "COUNT_BIG" => "bigint", "SCOPE_IDENTITY" => "numeric(38,0)", "GETDATE" or "GETUTCDATE" => "datetime",
            "SYSDATETIMEOFFSET" => "datetimeoffset", "NEWID" => "uniqueidentifier",
            "MAX" or "MIN" or "SUM" when Close(it, 1) is var e && (e == 3 || e == 5 && it[3].Op(".")) => tables.Select(tb => Decl(tb, it[e - 1].T)).FirstOrDefault(x => x != null),
            _ => null,
        } : null).ToList();
    }

    void Insert(List<Tok> t, Ctx c)
    {
        if (!t[1].Is("INTO")) t.Insert(1, new('w', "INTO"));
        string table = t[2].T;
        List<string> hints = null;
        int o = t.FindIndex(x => x.Is("OUTPUT"));
        if (o > 0)
        {   // INSERT ... OUTPUT INSERTED.a, INSERTED.b VALUES ... -> INSERT ... VALUES ... RETURNING a, b
            int e = t.FindIndex(o, x => x.Is("VALUES") || x.Is("SELECT") || x.Is("DEFAULT"));
            var items = Split(t[(o + 1)..e]).Select(it => it.Count > 2 && it[0].Is("INSERTED") ? it[2..] : it).ToList();
            hints = items.Select(it => Decl(table, it[0].T)).ToList();
            t = [.. t[..o], .. t[e..], new('w', "RETURNING"), .. items.SelectMany((it, k) => k == 0 ? it : [new('o', ","), .. it])];
        }
        Dml(t, c, 0xC3, hints);
        if (Scalar("SELECT 1 FROM __identity WHERE tbl = @a", table) != null) cur.Identity = Scalar("SELECT last_insert_rowid()");
    }

    void Delete(List<Tok> t, Ctx c)
    {
        int i = 1;
        List<Tok> limit = null;
        if (t[i].Is("TOP"))
        {
            int e = t[i + 1].Op("(") ? Close(t, i + 1) : i + 1;
            limit = e > i + 1 ? t[(i + 2)..e] : [t[i + 1]];
            i = e + 1;
        }
        if (t[i].Is("FROM")) i++;
        var table = t[i];
        var rest = t[(i + 1)..];
        Dml(limit == null ? [.. L("DELETE FROM"), table, .. rest]
            : [.. L("DELETE FROM"), table, .. L("WHERE rowid IN (SELECT rowid FROM"), table, .. rest, new('w', "LIMIT"), .. limit, new('o', ")")], c, 0xC4);
    }

    // ---- variables ----

    void Assign(List<Tok> t, Ctx c)
    {   // SELECT @a = x, @b = y FROM ... : the last row wins, no row leaves the variables unchanged
        int end = 1, d = 0;
        for (; end < t.Count && !(d == 0 && t[end].Is("FROM")); end++)
            if (t[end].Op("(")) d++; else if (t[end].Op(")")) d--;
        var items = Split(t[1..end]);
        var r = Query(Render(Top([new('w', "SELECT"), .. items.SelectMany((it, k) => k == 0 ? it[2..] : [new('o', ","), .. it[2..]]), .. t[end..]])), t, c);
        if (r.Rows.Count > 0)
            for (int k = 0; k < items.Count; k++) SetVar(items[k][0].T, r.Rows[^1][k], c);
    }

    void SetVar(string name, object v, Ctx c)
    {
        if (!c.Vars.ContainsKey(name)) throw new SqlError(137, $"Must declare the scalar variable \"{name}\".");
        c.Vars[name] = Coerce(v is DBNull ? null : v, c.Types.GetValueOrDefault(name));
    }

    object Eval(List<Tok> expr, Ctx c)
    {
        var r = Query(Render(Top([new('w', "SELECT"), .. expr])), expr, c);
        return r.Rows.Count == 0 || r.Rows[0][0] is DBNull ? null : r.Rows[0][0];
    }

    static object Coerce(object v, string type)
    {
        if (v == null || type == null) return v;
        return ColType.Of(type).Kind switch
        {
            'i' or 'b' when v is string s => long.TryParse(s, out var l) ? l : v,
            'i' or 'b' when v is double d => (long)d,
            'f' or 'd' or 'm' when v is string s => double.TryParse(s, NumberStyles.Float, Inv, out var d) ? d : v,
            's' when v is long or double => Convert.ToString(v, Inv),
            _ => v,
        };
    }

    /// <summary>The form in which a .NET value is stored in SQLite.</summary>
    public static object ToDb(object v) => v switch
    {
        null or DBNull => null,
        bool b => b ? 1L : 0L,
        byte or short or int => Convert.ToInt64(v),
        float f => (double)f,
        decimal m => m == decimal.Truncate(m) && Math.Abs(m) < long.MaxValue ? (long)m : (double)m,
        DateTime d => d.ToString("yyyy-MM-dd HH:mm:ss.fff", Inv),
        DateTimeOffset o => o.ToString("yyyy-MM-dd HH:mm:ss.fffffff zzz", Inv),
        Guid g => g.ToString().ToUpperInvariant(),
        TimeSpan ts => ts.ToString("c", Inv),
        _ => v,
    };

    // ---- procedures ----

    void ExecProc(List<Tok> t, Ctx c)
    {
        // The @ret variable is skipped and never set in this stub, unlike SQL Server, which stores
        // the procedure's return status in it.
        int i = t[1].K == 'v' && t.Count > 2 && t[2].Op("=") ? 3 : 1;   // EXEC @ret = name
        if (t[i].Op("(")) throw new SqlError(102, "Dynamic SQL (EXEC with a string) is not supported by the stand-in.");
        var args = new List<(string, object)>();
        foreach (var a in Split(t[(i + 1)..]))
        {
            // OUTPUT and OUT are stripped, so the parameter is passed by value only and the
            // caller's variable keeps its old value after the call. SQL Server copies the output
            // value back.
            var arg = a.Count > 1 && a[^1].Is("OUTPUT") || a.Count > 1 && a[^1].Is("OUT") ? a[..^1] : a;
            string name = null;
            if (arg.Count > 2 && arg[0].K == 'v' && arg[1].Op("=")) { name = arg[0].T; arg = arg[2..]; }
            var x = arg[0];
            object v = arg.Count > 1 ? Eval(arg, c)
                : x.Is("NULL") ? null
                : x.K is 'w' or 'q' or 's' ? x.T
                : x.K == 'v' ? (c.Vars.TryGetValue(x.T, out var vv) ? vv : throw new SqlError(137, $"Must declare the scalar variable \"{x.T}\"."))
                : Eval(arg, c);
            args.Add((name, v));
        }
        Call(t[i].T, args, c);
    }

    void Call(string proc, List<(string Name, object Value)> args, Ctx caller)
    {
        string pars = null, body = null;
        using (var cmd = db.CreateCommand())
        {
            cmd.CommandText = "SELECT params, body FROM __procs WHERE name = @a";
            cmd.Parameters.AddWithValue("@a", proc);
            using var r = cmd.ExecuteReader();
            if (!r.Read()) throw new SqlError(2812, $"Could not find stored procedure '{proc}'.");
            (pars, body) = (r.GetString(0), r.GetString(1));
        }
        var c = new Ctx(caller.W, [], true);
        var decl = Tokenize(pars);
        if (decl.Count > 1 && decl[0].Op("(") && decl[^1].Op(")")) decl = decl[1..^1];
        var p = Split(decl);
        for (int k = 0; k < p.Count; k++)
        {
            var item = p[k];
            string name = item[0].T;
            int j = item.Count > 1 && item[1].Is("AS") ? 2 : 1;
            string type = Type(item, ref j);
            c.Types[name] = type;
            int named = args.FindIndex(a => name.Equals(a.Name, StringComparison.OrdinalIgnoreCase));
            object v;
            if (named >= 0) v = args[named].Value;
            else if (k < args.Count && args[k].Name == null) v = args[k].Value;
            else if (j < item.Count && item[j].Op("=")) v = Eval(item[(j + 1)..].Where(x => !x.Is("OUTPUT") && !x.Is("OUT") && !x.Is("READONLY")).ToList(), c);
            else throw new SqlError(201, $"Procedure or function '{proc}' expects parameter '{name}', which was not supplied.");
            c.Vars[name] = Coerce(ToDb(v), type);
        }
        bool nocount = cur.NoCount;
        try { foreach (var node in Parse(body)) Run(node, c); }
        catch (ReturnSignal) { }
        finally { cur.NoCount = nocount; }
    }

    // ---- DDL ----

    void Create(List<Tok> t, string src, Ctx c)
    {
        int i = t[1].Is("OR") && t[2].Is("ALTER") ? 3 : 1;
        bool alter = t[0].Is("ALTER") || i == 3;
        string kind = t[i].T.ToUpperInvariant();
        if (kind == "TABLE") { if (alter) AlterTable(t, c); else CreateTable(t); }
        else if (kind == "VIEW")
        {
            int a = t.FindIndex(i, x => x.Is("AS"));
            if (alter) Sql($"DROP VIEW IF EXISTS {Q(t[i + 1].T)}");
            Sql($"CREATE VIEW {Q(t[i + 1].T)} AS {Render(Top(t[(a + 1)..]))}");
        }
        else if (kind is "PROC" or "PROCEDURE")
        {
            int a = t.FindIndex(i, x => x.Is("AS"));
            string name = t[i + 1].T, pars = a > i + 2 ? src[t[i + 2].P..t[a].P] : "";
            if (!alter && Scalar("SELECT 1 FROM __procs WHERE name = @a", name) != null)
                throw new SqlError(2714, $"There is already an object named '{name}' in the database.");
            Sql("INSERT OR REPLACE INTO __procs VALUES (@a, @b, @c)", name, pars, src[t[a].E..]);
        }
        else if (t.FindIndex(x => x.Is("INDEX")) is var k and > 0)
        {   // CREATE [UNIQUE] [NON]CLUSTERED INDEX name ON table (cols) [INCLUDE (...)] [WITH (...)] [ON ...]
            string table = t[k + 3].T;
            int close = Close(t, k + 4);
            var cols = Split(t[(k + 5)..close]).Select(col => Q(col[0].T) + (col.Count > 1 && col[1].Is("DESC") ? " DESC" : ""));
            // The index name gets the table name as a prefix because SQLite index names must be
            // unique per database, while SQL Server's need only be unique per table. Drop builds
            // the same prefixed name, so the two must stay in step.
            Sql($"CREATE {(t[..k].Any(x => x.Is("UNIQUE")) ? "UNIQUE " : "")}INDEX {Q(table + "_" + t[k + 1].T)} ON {Q(table)} ({string.Join(", ", cols)})");
        }
        else throw new SqlError(102, $"Incorrect syntax near '{t[i].T}'.");
    }

    void CreateTable(List<Tok> t)
    {
        string name = t[2].T, ident = null, identType = null;
        var defs = new List<string>();
        foreach (var item in Split(t[4..Close(t, 3)]))
        {
            // A table-level FOREIGN KEY or CHECK is left out of the SQLite table, and so is any
            // CONSTRAINT name item that is not PRIMARY or UNIQUE. Unlike SQL Server, these
            // constraints are never enforced.
            int j = item[0].Is("CONSTRAINT") ? 2 : 0;
            if (item[j].Is("PRIMARY") || item[j].Is("UNIQUE"))
            {
                int open = item.FindIndex(x => x.Op("("));
                var keys = Split(item[(open + 1)..Close(item, open)]).Select(k => k[0].T).ToList();
                if (item[j].Is("PRIMARY") && keys.Count == 1 && keys[0].Equals(ident, StringComparison.OrdinalIgnoreCase)) continue;
                defs.Add((item[j].Is("PRIMARY") && ident == null ? "PRIMARY KEY (" : "UNIQUE (") + string.Join(", ", keys.Select(Q)) + ")");
            }
            else if (j == 0 && !item[0].Is("FOREIGN") && !item[0].Is("CHECK"))
            {
                var col = Column(item);
                if (col.Identity) (ident, identType) = (item[0].T, col.Type);
                defs.Add(col.Identity ? Q(ident) + " INTEGER PRIMARY KEY AUTOINCREMENT" : col.Def + (col.Default != null ? $" DEFAULT ({Render(col.Default)})" : ""));
            }
        }
        Sql($"CREATE TABLE {Q(name)} ({string.Join(", ", defs)})");
        if (ident != null) Sql("INSERT OR REPLACE INTO __identity VALUES (@a, @b, @c)", name, ident, identType);
    }

    /// <summary>A column definition: name type [IDENTITY(..)] [NOT NULL|NULL] [CONSTRAINT x] [DEFAULT (..)] [PRIMARY KEY] [UNIQUE].</summary>
    static (string Def, string Type, bool Identity, bool NotNull, List<Tok> Default) Column(List<Tok> it)
    {
        int j = 1;
        string type = Type(it, ref j), extra = "";
        bool ident = false, notNull = false;
        List<Tok> def = null;
        while (j < it.Count)
        {
            var x = it[j++];
            // The (seed, increment) after IDENTITY is skipped, and the column becomes an
            // AUTOINCREMENT rowid that counts up by one. SQL Server honours the given seed and
            // increment.
            if (x.Is("IDENTITY")) { ident = true; if (j < it.Count && it[j].Op("(")) j = Close(it, j) + 1; }
            else if (x.Is("NOT")) { notNull = true; j++; }
            else if (x.Is("CONSTRAINT") || x.Is("COLLATE")) j++;
            else if (x.Is("DEFAULT"))
            {
                int e = it[j].Op("(") ? Close(it, j) + 1 : it[j].Op("-") ? j + 2 : j + 1;
                def = it[j..e];
                j = e;
            }
            else if (x.Is("PRIMARY")) { extra += " PRIMARY KEY"; j++; }
            else if (x.Is("UNIQUE")) extra += " UNIQUE";
        }
        bool text = type.Contains("char") || type.Contains("text") || type == "uniqueidentifier" || type == "sysname" || type == "xml";
        return (Q(it[0].T) + " " + type + (text ? " COLLATE NOCASE" : "") + (notNull ? " NOT NULL" : "") + extra, type, ident, notNull, def);
    }

    void AlterTable(List<Tok> t, Ctx c)
    {
        string table = Q(t[2].T);
        // ALTER TABLE ... DROP CONSTRAINT is accepted and does nothing in this stub, unlike SQL
        // Server, which removes the constraint.
        if (t[3].Is("ADD"))
            foreach (var item in Split(t[4..]))
            {
                if (item[0].K == 'w' && item[0].T.ToUpperInvariant() is "CONSTRAINT" or "PRIMARY" or "FOREIGN" or "UNIQUE" or "CHECK") continue;
                var col = Column(item);
                object dv = col.Default == null ? null : Eval(col.Default, c);
                // SQLite fills existing rows with the default; SQL Server does so only for NOT NULL columns.
                string def = dv == null ? col.Def.Replace(" NOT NULL", "") : col.Def + " DEFAULT " + (dv is string s ? "'" + s.Replace("'", "''") + "'" : Convert.ToString(dv, Inv));
                Sql($"ALTER TABLE {table} ADD COLUMN {def}");
                if (dv != null && !col.NotNull) Sql($"UPDATE {table} SET {Q(item[0].T)} = NULL");
            }
        else if (t[3].Is("DROP") && t[4].Is("COLUMN"))
            foreach (var item in Split(t[5..])) Sql($"ALTER TABLE {table} DROP COLUMN {Q(item[0].T)}");
        else if (!(t[3].Is("DROP") && t[4].Is("CONSTRAINT")))
            throw new SqlError(102, $"ALTER TABLE ... {t[3].T} is not supported by the stand-in.");
    }

    void Drop(List<Tok> t)
    {
        bool ifExists = t[2].Is("IF");
        string kind = t[1].T.ToUpperInvariant();
        var names = Split(t[(ifExists ? 4 : 2)..]);
        foreach (var n in names)
        {
            string name = n[^1].T;
            if (kind is "TABLE" or "VIEW")
            {
                Sql($"DROP {kind} {(ifExists ? "IF EXISTS " : "")}{Q(name)}");
                Sql("DELETE FROM __identity WHERE tbl = @a", name);
            }
            else if (kind is "PROC" or "PROCEDURE")
            {
                if (Sql("DELETE FROM __procs WHERE name = @a", name) == 0 && !ifExists)
                    throw new SqlError(3701, $"Cannot drop the procedure '{name}', because it does not exist or you do not have permission.");
            }
            else if (kind == "INDEX")   // DROP INDEX name ON table | DROP INDEX table.name
                Sql($"DROP INDEX {(ifExists ? "IF EXISTS " : "")}{Q(n.Count > 2 && n[1].Is("ON") ? n[2].T + "_" + n[0].T : n[0].T + "_" + n[^1].T)}");
            else throw new SqlError(102, $"Incorrect syntax near '{t[1].T}'.");
        }
    }

    // ---- helpers ----

    int Sql(string sql, params object[] args)
    {
        using var cmd = Command(sql, args);
        return Guard(sql, cmd.ExecuteNonQuery);
    }
    /// <summary>Reports SQLite syntax errors together with the translated SQL.</summary>
    static T Guard<T>(string sql, Func<T> f)
    {
        try { return f(); }
        catch (SqliteException e) when (e.Message.Contains("syntax error")) { throw new SqlError(102, $"Incorrect syntax ({Describe(e).Item2}) in the SQL as translated for SQLite: {sql}"); }
    }
    object Scalar(string sql, params object[] args)
    {
        using var cmd = Command(sql, args);
        return cmd.ExecuteScalar() is var v and not DBNull ? v : null;
    }
    SqliteCommand Command(string sql, object[] args)
    {
        var cmd = db.CreateCommand();
        cmd.CommandText = sql;
        for (int i = 0; i < args.Length; i++) cmd.Parameters.AddWithValue("@" + (char)('a' + i), args[i] ?? DBNull.Value);
        return cmd;
    }

    static readonly (Regex Re, int Number, string Format)[] Errors =
    [
        (new("no such table: (.*)"), 208, "Invalid object name '{0}'."),
        (new("no such column: (.*)"), 207, "Invalid column name '{0}'."),
        (new("UNIQUE constraint failed: (.*)"), 2627, "Violation of PRIMARY KEY or UNIQUE KEY constraint. Cannot insert duplicate key ({0})."),
        (new(@"NOT NULL constraint failed: (.*)"), 515, "Cannot insert the value NULL into column '{0}'; column does not allow nulls."),
        (new("(?:table|index|view) (.*) already exists"), 2714, "There is already an object named '{0}' in the database."),
    ];

    static (int, string) Describe(Exception e)
    {
        if (e is SqlError s) return (s.Number, s.Message);
        var msg = e is SqliteException q ? q.Message.Replace($"SQLite Error {q.SqliteErrorCode}: ", "").Trim('\'', '.', ' ') : e.Message;
        foreach (var (re, num, format) in Errors)
            if (re.Match(msg) is { Success: true } m) return (num, string.Format(format, m.Groups[1].Value.Trim('"')));
        return (50000, msg);
    }
}
