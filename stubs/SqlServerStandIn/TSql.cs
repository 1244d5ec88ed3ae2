// A stand-in for Microsoft SQL Server used for development and tests of EvroLor Utils, not the product itself.
// TSql.cs: T-SQL tokenizer, statement splitter (BEGIN/END, IF/ELSE) and token-level rewrites into SQLite SQL.
using System.Text;

namespace SqlServerStandIn;

/// <summary>A token. K: w=word, q=quoted identifier, s=string literal, n=number, v=@variable (lower case), o=operator.</summary>
sealed record Tok(char K, string T, int P = 0, int E = 0)
{
    public bool Is(string kw) => K == 'w' && T.Equals(kw, StringComparison.OrdinalIgnoreCase);
    public bool Op(string s) => K == 'o' && T == s;
}

abstract record Node;
sealed record Stmt(List<Tok> T, string Src) : Node;
sealed record Block(List<Node> Body) : Node;
sealed record IfNode(List<Tok> Cond, Node Then, Node Else) : Node;

static class TSql
{
    public static List<Tok> Tokenize(string s)
    {
        var r = new List<Tok>();
        int i = 0, n = s.Length;
        char At(int k) => k < n ? s[k] : '\0';
        while (i < n)
        {
            char c = s[i];
            int st = i;
            if (char.IsWhiteSpace(c)) { i++; continue; }
            if (c == '-' && At(i + 1) == '-') { while (i < n && s[i] != '\n') i++; continue; }
            if (c == '/' && At(i + 1) == '*') { int e = s.IndexOf("*/", i + 2, StringComparison.Ordinal); i = e < 0 ? n : e + 2; continue; }
            if (c is 'N' or 'n' && At(i + 1) == '\'') c = s[++i];
            if (c is '\'' or '[' or '"')
            {
                char close = c == '[' ? ']' : c;
                var sb = new StringBuilder();
                for (i++; ; i++)
                {
                    if (i >= n) throw new SqlError(105, $"Unclosed quotation mark after the character string '{sb}'.");
                    if (s[i] != close) sb.Append(s[i]);
                    else if (At(i + 1) == close) sb.Append(s[i++]);
                    else break;
                }
                r.Add(new(c == '\'' ? 's' : 'q', sb.ToString(), st, ++i));
            }
            else if (char.IsLetter(c) || c is '_' or '#' or '@')
            {
                for (i++; i < n && (char.IsLetterOrDigit(s[i]) || s[i] is '_' or '#' or '@' or '$'); i++) { }
                r.Add(c == '@' ? new('v', s[st..i].ToLowerInvariant(), st, i) : new('w', s[st..i], st, i));
            }
            else if (c == '0' && At(i + 1) is 'x' or 'X')
            {
                for (i += 2; i < n && char.IsAsciiHexDigit(s[i]); i++) { }
                r.Add(new('n', $"X'{s[(st + 2)..i]}'", st, i));
            }
            else if (char.IsDigit(c) || c == '.' && char.IsDigit(At(i + 1)))
            {
                for (i++; i < n && (char.IsDigit(s[i]) || s[i] == '.'); i++) { }
                r.Add(new('n', s[st..i], st, i));
            }
            else
            {
                i += At(i + 1) is var d && (c, d) is ('<', '>') or ('<', '=') or ('>', '=') or ('!', '=') or ('|', '|') ? 2 : 1;
                r.Add(new('o', s[st..i], st, i));
            }
        }
        return r;
    }

    /// <summary>Renders tokens as SQLite SQL.</summary>
    public static string Render(IEnumerable<Tok> toks)
    {
        var sb = new StringBuilder();
        Tok prev = null;
        foreach (var t in toks)
        {
            if (prev != null && !prev.Op(".") && !t.Op(".")) sb.Append(' ');
            sb.Append(t.K switch { 'q' => Q(t.T), 's' => "'" + t.T.Replace("'", "''") + "'", _ => t.T });
            prev = t;
        }
        return sb.ToString();
    }
    public static string Q(string name) => "\"" + name.Replace("\"", "\"\"") + "\"";
    public static List<Tok> L(string sql) => Tokenize(sql);

    /// <summary>Index of the ")" matching the "(" at <paramref name="open"/>.</summary>
    public static int Close(List<Tok> t, int open)
    {
        for (int i = open, d = 0; i < t.Count; i++)
            if (t[i].Op("(")) d++;
            else if (t[i].Op(")") && --d == 0) return i;
        throw new SqlError(102, "Incorrect syntax: missing ')'.");
    }

    /// <summary>Splits at commas outside parentheses.</summary>
    public static List<List<Tok>> Split(List<Tok> t)
    {
        var r = new List<List<Tok>>();
        if (t.Count == 0) return r;
        var cur = new List<Tok>();
        int d = 0;
        foreach (var x in t)
        {
            if (x.Op("(")) d++; else if (x.Op(")")) d--;
            if (d == 0 && x.Op(",")) { r.Add(cur); cur = []; } else cur.Add(x);
        }
        r.Add(cur);
        return r;
    }

    /// <summary>Reads a type name such as [decimal] (5, 2) at <paramref name="j"/> as "decimal(5,2)"; (max) becomes (-1).</summary>
    public static string Type(List<Tok> t, ref int j)
    {
        var s = t[j++].T.ToLowerInvariant();
        if (j < t.Count && t[j].Op("("))
        {
            int e = Close(t, j);
            s += "(" + string.Join(",", t[(j + 1)..e].Where(x => !x.Op(",")).Select(x => x.Is("MAX") ? "-1" : x.T.ToLowerInvariant())) + ")";   // SQLite takes numbers only
            j = e + 1;
        }
        return s;
    }

    /// <summary>Drops dbo. prefixes, maps catalog views and functions to the stand-in's names, makes + beside a string literal || and
    /// writes datetime literals (yyyy-MM-dd[T ]hh:mm[:ss[.fff]]) as datetimes are stored.</summary>
    public static List<Tok> Clean(List<Tok> t)
    {
        var r = new List<Tok>();
        for (int i = 0; i < t.Count; i++)
        {
            var x = t[i];
            bool dot = i + 2 < t.Count && t[i + 1].Op(".") && t[i + 2].K is 'w' or 'q';
            // Only the dbo schema prefix is dropped; other schema names stay in the SQL passed to
            // SQLite.
            if (x.K is 'w' or 'q' && x.T.Equals("dbo", StringComparison.OrdinalIgnoreCase) && dot) i++;
            else if ((x.Is("INFORMATION_SCHEMA") || x.Is("sys")) && dot) { r.Add(x with { K = 'q', T = x.T + "_" + t[i + 2].T.ToUpperInvariant() }); i += 2; }
            else if (x.K == 'v' && x.T == "@@identity") r.AddRange(L("SCOPE_IDENTITY()"));
            else if (x.Op("+") && (i > 0 && t[i - 1].K == 's' || i + 1 < t.Count && t[i + 1].K == 's')) r.Add(x with { T = "||" });
            else if (x.K == 'w' && i + 1 < t.Count && t[i + 1].Op("(") && Funcs.TryGetValue(x.T, out var f)) r.Add(x with { T = f });
            else if (x.K == 's' && DateTimeLiteral.IsMatch(x.T)) r.Add(x with { T = (string)Executor.ToDb(DateTime.Parse(x.T, System.Globalization.CultureInfo.InvariantCulture)) });   // compares like a stored datetime
            else r.Add(x);
        }
        return r;
    }
    static readonly System.Text.RegularExpressions.Regex DateTimeLiteral = new(@"^\d{4}-\d{2}-\d{2}[T ]\d{2}:\d{2}(:\d{2}(\.\d{1,3})?)?$");
    /// <summary>
    /// SQLite LENGTH counts trailing spaces that SQL Server's LEN ignores, and IFNULL does not cut
    /// the fallback to the first argument's type as ISNULL does.
    /// </summary>
    static readonly Dictionary<string, string> Funcs = new(StringComparer.OrdinalIgnoreCase) { ["ISNULL"] = "IFNULL", ["LEN"] = "LENGTH" };

    /// <summary>Turns SELECT [DISTINCT] TOP n / TOP (n) into LIMIT at the end of that SELECT.</summary>
    public static List<Tok> Top(List<Tok> t)
    {
        var r = new List<Tok>();
        var pending = new Stack<(int Depth, List<Tok> Limit)>();
        int d = 0;
        for (int i = 0; i < t.Count; i++)
        {
            var x = t[i];
            if (x.Op("(")) d++;
            if (x.Op(")"))
            {
                if (pending.Count > 0 && pending.Peek().Depth == d) { r.Add(new('w', "LIMIT")); r.AddRange(pending.Pop().Limit); }
                d--;
            }
            r.Add(x);
            if (!x.Is("SELECT")) continue;
            if (i + 1 < t.Count && (t[i + 1].Is("DISTINCT") || t[i + 1].Is("ALL"))) r.Add(t[++i]);
            // TOP is handled only right after SELECT: TOP n PERCENT, WITH TIES and TOP in UPDATE,
            // DELETE or INSERT are not rewritten the way SQL Server would apply them.
            if (i + 2 < t.Count && t[i + 1].Is("TOP"))
            {
                int e = t[i + 2].Op("(") ? Close(t, i + 2) : i + 2;
                pending.Push((d, e > i + 2 ? t[(i + 3)..e] : [t[i + 2]]));
                i = e;
            }
        }
        while (pending.Count > 0) { r.Add(new('w', "LIMIT")); r.AddRange(pending.Pop().Limit); }
        return r;
    }

    static readonly HashSet<string> Starts = new(StringComparer.OrdinalIgnoreCase)
        { "SELECT", "INSERT", "UPDATE", "DELETE", "CREATE", "ALTER", "DROP", "TRUNCATE", "DECLARE", "SET", "IF", "ELSE", "BEGIN", "END", "EXEC", "EXECUTE", "DBCC", "PRINT", "RETURN" };

    /// <summary>Splits a batch (or procedure body) into statements; statements need no ";".</summary>
    public static List<Node> Parse(string src)
    {
        var t = Tokenize(src);
        int i = 0;
        bool More() { while (i < t.Count && t[i].Op(";")) i++; return i < t.Count; }
        bool Start(int k) => t[k].K == 'w' && Starts.Contains(t[k].T) && !(k + 1 < t.Count && (t[k + 1].Is("COLUMN") || t[k + 1].Is("CONSTRAINT")));

        Node Statement()
        {
            var x = t[i];
            if (x.Is("BEGIN"))
            {
                var body = new List<Node>();
                for (i++; More() && !t[i].Is("END");) body.Add(Statement());
                if (i++ >= t.Count) throw new SqlError(102, "Incorrect syntax: BEGIN without END.");
                return new Block(body);
            }
            if (x.Is("IF"))
            {
                var cond = new List<Tok>();
                for (int d = 0, k = ++i; i < t.Count && (d > 0 || i == k || !Start(i)); i++)
                {
                    if (t[i].Op("(")) d++; else if (t[i].Op(")")) d--;
                    cond.Add(t[i]);
                }
                if (!More()) throw new SqlError(102, "Incorrect syntax near IF.");
                var then = Statement();
                bool hasElse = More() && t[i].Is("ELSE");
                if (hasElse) i++;
                return new IfNode(cond, then, hasElse && More() ? Statement() : null);
            }
            if (x.Is("ELSE") || x.Is("END")) throw new SqlError(156, $"Incorrect syntax near the keyword '{x.T}'.");
            var r = new List<Tok> { x };
            // CREATE/ALTER PROCEDURE and VIEW take the rest of the batch.
            bool all = (x.Is("CREATE") || x.Is("ALTER")) && i + 1 < t.Count && t[i + 1].K == 'w' &&
                       t[i + 1].T.ToUpperInvariant() is "PROC" or "PROCEDURE" or "VIEW" or "OR";
            bool set = false, sel = false, vals = false;
            int depth = 0, cases = 0;
            for (i++; i < t.Count; i++)
            {
                var y = t[i];
                if (y.Op("(")) depth++;
                else if (y.Op(")")) depth--;
                else if (depth == 0 && !all)
                {
                    if (y.Op(";")) break;
                    if (y.Is("CASE")) cases++;
                    else if (y.Is("END") && cases > 0) cases--;
                    else if (y.Is("ELSE") && cases > 0) { }
                    else if (Start(i))
                    {
                        if (y.Is("SET") && x.Is("UPDATE") && !set) set = true;
                        else if (y.Is("SELECT") && x.Is("INSERT") && !sel && !vals) sel = true;
                        else break;
                    }
                    else if (y.Is("VALUES")) vals = true;
                }
                r.Add(y);
            }
            return new Stmt(r, src);
        }

        var list = new List<Node>();
        while (More()) list.Add(Statement());
        return list;
    }
}
