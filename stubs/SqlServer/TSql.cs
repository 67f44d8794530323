// Part of the SQL Server stand-in: turns the T-SQL that SCRAP_WEB and db/ send into
// PostgreSQL, statement by statement, runs it, and gives column names back in the spelling
// that the batch or the DDL uses.
using System.Collections.Concurrent;
using System.Text;
using Npgsql;
using Npgsql.Schema;
using NpgsqlTypes;

namespace SqlServerStandIn;

enum Kind { Word, Str, Num, Sym, Space }

record Tok(Kind Kind, string Text)
{
    public string Lower => Text.ToLowerInvariant();
    public bool Is(string s) => Kind != Kind.Str && string.Equals(Text, s, StringComparison.OrdinalIgnoreCase);
}

class StatementResult
{
    public string[] Names;
    public NpgsqlDbColumn[] Columns;
    public List<object[]> Rows;
    public long RecordsAffected;
    public string Error;
}

class TSql
{
    // Helpers that let PostgreSQL take what the T-SQL leaves as it is.
    public static readonly string CompatibilitySql = @"
create function charindex(text, text) returns int language sql immutable as $$ select strpos(lower($2), lower($1)) $$;
create function dateadd(text, numeric, timestamp) returns timestamp language sql immutable as $$ select $3 + ($2 || ' ' || $1)::interval $$;
create function dateadd(text, numeric, text) returns timestamp language sql immutable as $$ select dateadd($1, $2, $3::timestamp) $$;
create function datepart(text, timestamp) returns int language sql immutable as $$
  select case when lower($1) = 'week'
    then (floor((extract(doy from $2) + extract(dow from date_trunc('year', $2)) - 1) / 7) + 1)::int
    else date_part($1, $2)::int end $$;
" + CompareOperators;

    // A string compared with a datetime compares as a datetime, as in SQL Server.
    static string CompareOperators => string.Concat(
        new[] { ("<", "lt"), ("<=", "le"), (">", "gt"), (">=", "ge"), ("=", "eq"), ("<>", "ne") }.Select(op =>
            $"create function text_{op.Item2}_ts(text, timestamp) returns boolean language sql immutable as $$ select $1::timestamp {op.Item1} $2 $$;\n" +
            $"create operator {op.Item1} (leftarg = text, rightarg = timestamp, function = text_{op.Item2}_ts);\n" +
            $"create function ts_{op.Item2}_text(timestamp, text) returns boolean language sql immutable as $$ select $1 {op.Item1} $2::timestamp $$;\n" +
            $"create operator {op.Item1} (leftarg = timestamp, rightarg = text, function = ts_{op.Item2}_text);\n"));

    // Inline table-valued functions: name -> (parameters, body), expanded where they are called.
    static readonly ConcurrentDictionary<string, (string[] Params, List<Tok> Body)> functions = new();
    // Identifier spelling from the DDL, for PostgreSQL's lower-cased column names.
    static readonly ConcurrentDictionary<string, string> ddlNames = new();

    static readonly HashSet<string> statementStarts = new() { "insert", "update", "delete", "create" };
    static readonly HashSet<string> notAlias = new() { "where", "on", "inner", "left", "right", "full", "cross", "join", "group", "order", "union", "having", "outer" };
    /// <summary>
    /// Only these three names are mapped; tinyint passes unchanged and nvarchar(max) becomes
    /// varchar(max), both of which PostgreSQL rejects though SQL Server takes them.
    /// </summary>
    static readonly Dictionary<string, string> types = new()
    {
        ["datetime"] = "timestamp", ["nvarchar"] = "varchar", ["float"] = "double precision",
    };

    readonly NpgsqlConnection conn;

    public TSql(NpgsqlConnection conn) => this.conn = conn;

    public static IEnumerable<string> SplitGo(string script)
    {
        var batch = new StringBuilder();
        foreach (string line in script.Split('\n'))
        {
            if (line.Trim().Equals("GO", StringComparison.OrdinalIgnoreCase))
            {
                yield return batch.ToString();
                batch.Clear();
            }
            else
                batch.Append(line).Append('\n');
        }
        yield return batch.ToString();
    }

    public IEnumerable<StatementResult> Execute(string batch, Dictionary<string, object> parameters = null)
    {
        List<Tok> toks = Expand(DropDbo(Tokenize(batch)));
        var names = new Dictionary<string, string>();
        foreach (Tok t in toks.Where(t => t.Kind == Kind.Word))
            names.TryAdd(t.Lower, t.Text);

        foreach (List<Tok> statement in SplitStatements(toks))
        {
            List<Tok> words = statement.Where(t => t.Kind != Kind.Space).ToList();
            if (words.Count == 0)
                continue;
            if (words[0].Is("create") && words[1].Is("function"))
            {
                DefineFunction(words);
                yield return new StatementResult();
                continue;
            }
            List<Tok> pg = statement;
            if (words[0].Is("create"))
            {
                LearnNames(words);
                // CREATE DATABASE makes a schema, and DropDbo turns Db.dbo.T into Db.T, so each
                // SQL Server database becomes a schema of one PostgreSQL database.
                pg = words[1].Is("database") ? Tokenize("create schema " + words[2].Text) : DdlTypes(statement);
            }
            pg = Top(DeleteJoin(Calls(Concat(pg))));
            var values = new List<object>();
            yield return Run(Join(Bind(pg, parameters, values)), names, values);
        }
    }

    StatementResult Run(string sql, Dictionary<string, string> names, List<object> values)
    {
        var result = new StatementResult();
        try
        {
            using var cmd = new NpgsqlCommand(sql, conn);
            // A text value stays untyped, as a quoted literal would, and PostgreSQL takes its type from where it is used.
            foreach (object v in values)
                cmd.Parameters.Add(v is string ? new NpgsqlParameter { Value = v, NpgsqlDbType = NpgsqlDbType.Unknown } : new NpgsqlParameter { Value = v ?? DBNull.Value });
            using var reader = cmd.ExecuteReader();
            if (reader.FieldCount > 0)
            {
                result.Columns = reader.GetColumnSchema().ToArray();
                result.Names = result.Columns.Select(c => c.ColumnName == "?column?" ? "" :
                    names.TryGetValue(c.ColumnName, out string n) || ddlNames.TryGetValue(c.ColumnName, out n) ? n : c.ColumnName).ToArray();
                result.Rows = new List<object[]>();
                while (reader.Read())
                {
                    var row = new object[reader.FieldCount];
                    reader.GetValues(row);
                    result.Rows.Add(row);
                }
                result.RecordsAffected = result.Rows.Count;
            }
            else
                result.RecordsAffected = Math.Max(reader.RecordsAffected, 0);
        }
        catch (PostgresException ex)
        {
            result.Error = ex.MessageText;
        }
        catch (NpgsqlException ex)
        {
            result.Error = ex.Message;
        }
        return result;
    }

    // CREATE FUNCTION name(@p type, ...) RETURNS TABLE AS RETURN (select ...)
    static void DefineFunction(List<Tok> words)
    {
        int open = words.FindIndex(t => t.Is("("));
        int close = Match(words, open);
        string[] parameters = Args(words, open, close).Where(a => a.Count > 0).Select(a => a[0].Lower).ToArray();
        int ret = words.FindIndex(close, t => t.Is("return"));
        List<Tok> body = words.Skip(ret + 1).ToList();
        if (body[0].Is("(") && Match(body, 0) == body.Count - 1)
            body = body.Skip(1).Take(body.Count - 2).ToList();
        LearnNames(words);
        // A second CREATE FUNCTION of the same name replaces the first for every session, where
        // SQL Server reports that the object exists; nothing is created in PostgreSQL.
        functions[words[2].Lower] = (parameters, Spaced(body));
    }

    static void LearnNames(List<Tok> words)
    {
        foreach (Tok t in words.Where(t => t.Kind == Kind.Word))
            ddlNames.TryAdd(t.Lower, t.Text);
    }

    static List<Tok> Spaced(List<Tok> words) =>
        words.SelectMany(t => new[] { t, new Tok(Kind.Space, " ") }).ToList();

    static List<Tok> Expand(List<Tok> t)
    {
        var o = new List<Tok>();
        for (int i = 0; i < t.Count; i++)
        {
            int open = Next(t, i);
            int before = Prev(t, i);
            if (t[i].Kind != Kind.Word || !functions.TryGetValue(t[i].Lower, out var fn) || open < 0 || !t[open].Is("(")
                || before >= 0 && t[before].Is("function"))
            {
                o.Add(t[i]);
                continue;
            }
            int close = Match(t, open);
            List<List<Tok>> args = Args(t, open, close);
            o.Add(new Tok(Kind.Sym, "("));
            o.AddRange(Expand(fn.Body.SelectMany(b =>
            {
                int p = Array.IndexOf(fn.Params, b.Lower);
                return b.Kind == Kind.Word && p >= 0 && p < args.Count
                    ? args[p].Prepend(new Tok(Kind.Sym, "(")).Append(new Tok(Kind.Sym, ")"))
                    : new[] { b };
            }).ToList()));
            o.Add(new Tok(Kind.Sym, ")"));
            int after = Next(t, close);
            if (after < 0 || t[after].Kind != Kind.Word || notAlias.Contains(t[after].Lower))
                o.AddRange(Tokenize(" as " + t[i].Text));
            i = close;
        }
        return o;
    }

    // @name -> $n, the statement's n-th parameter, its value added to values.
    static List<Tok> Bind(List<Tok> t, Dictionary<string, object> parameters, List<object> values)
    {
        var bound = new List<string>();
        return t.Select(x =>
        {
            if (parameters == null || x.Kind != Kind.Word || !parameters.TryGetValue(x.Text, out object v))
                return x;
            if (!bound.Contains(x.Lower))
            {
                bound.Add(x.Lower);
                values.Add(v);
            }
            return new Tok(Kind.Sym, "$" + (bound.IndexOf(x.Lower) + 1));
        }).ToList();
    }

    // Db.dbo.Table -> Db.Table (a schema); dbo.Table -> Table.
    static List<Tok> DropDbo(List<Tok> t) =>
        t.Where((x, i) => !(x.Is("dbo") && i + 1 < t.Count && t[i + 1].Is(".")) && !(x.Is(".") && i > 0 && t[i - 1].Is("dbo"))).ToList();

    static IEnumerable<List<Tok>> SplitStatements(List<Tok> t)
    {
        var cur = new List<Tok>();
        int depth = 0;
        foreach (Tok tok in t)
        {
            if (tok.Is("(")) depth++;
            if (tok.Is(")")) depth--;
            // Only insert, update, delete and create start a statement without a semicolon, so
            // 'select 1 select 2', two statements in SQL Server, stays one statement here.
            bool starts = depth == 0 && tok.Kind == Kind.Word && statementStarts.Contains(tok.Lower) && cur.Any(c => c.Kind != Kind.Space);
            if (depth == 0 && tok.Is(";") || starts)
            {
                yield return cur;
                cur = new List<Tok>();
                if (!starts)
                    continue;
            }
            cur.Add(tok);
        }
        yield return cur;
    }

    static List<Tok> DdlTypes(List<Tok> t)
    {
        var o = new List<Tok>();
        for (int i = 0; i < t.Count; i++)
        {
            int open = Next(t, i);
            // IDENTITY(seed, increment) loses its arguments, so numbering starts at 1 and steps by
            // 1 whatever the DDL says.
            if (t[i].Is("identity") && open > 0 && t[open].Is("("))
            {
                o.AddRange(Tokenize("generated by default as identity"));
                i = Match(t, open);
                continue;
            }
            o.Add(t[i].Kind == Kind.Word && types.TryGetValue(t[i].Lower, out string pg) ? new Tok(Kind.Word, pg) : t[i]);
        }
        return o;
    }

    // '+' between strings -> '||'.
    static List<Tok> Concat(List<Tok> t)
    {
        var o = new List<Tok>(t);
        for (int i = 0; i < o.Count; i++)
        {
            if (!o[i].Is("+"))
                continue;
            int p = Prev(o, i), n = Next(o, i);
            if (p < 0 || n < 0)
                continue;
            // Two text columns joined by '+', which SQL Server concatenates, keep '+' here, and
            // PostgreSQL rejects it.
            bool stringy = o[p].Kind == Kind.Str || o[n].Kind == Kind.Str || StringCall(o, n)
                || o[p].Is(")") && StringCall(o, Prev(o, OpenOf(o, p)));
            if (stringy)
                o[i] = new Tok(Kind.Sym, "||");
        }
        return o;
    }

    static bool StringCall(List<Tok> t, int w)
    {
        int open = w < 0 ? -1 : Next(t, w);
        if (open < 0 || t[w].Kind != Kind.Word || !t[open].Is("("))
            return false;
        if (t[w].Is("replace"))
            return true;
        int first = Next(t, open);
        return t[w].Is("convert") && first > 0 && t[first].Lower.Contains("char");
    }

    // convert, DateAdd, DatePart -> PostgreSQL forms.
    static List<Tok> Calls(List<Tok> t)
    {
        var o = new List<Tok>();
        for (int i = 0; i < t.Count; i++)
        {
            int open = Next(t, i);
            string name = t[i].Kind == Kind.Word ? t[i].Lower : null;
            if (name is not ("convert" or "dateadd" or "datepart") || open < 0 || !t[open].Is("("))
            {
                o.Add(t[i]);
                continue;
            }
            int close = Match(t, open);
            List<string> a = Args(t, open, close).Select(x => Join(Calls(x)).Trim()).ToList();
            string sql = name switch
            {
                "convert" when a.Count > 2 && a[2] == "102" => $"to_char({a[1]}, 'YYYY.MM.DD')",
                "convert" => $"cast({a[1]} as {Join(DdlTypes(Tokenize(a[0])))})",
                _ => $"{name}('{a[0].ToLowerInvariant()}', {string.Join(", ", a.Skip(1))})",
            };
            o.AddRange(Tokenize(sql));
            i = close;
        }
        return o;
    }

    // select top N ... -> select ... limit N
    static List<Tok> Top(List<Tok> t)
    {
        var w = Enumerable.Range(0, t.Count).Where(i => t[i].Kind != Kind.Space).Take(3).ToList();
        // TOP (n), TOP ... PERCENT and TOP inside a subquery, all valid in SQL Server, reach
        // PostgreSQL unchanged.
        if (w.Count < 3 || !t[w[0]].Is("select") || !t[w[1]].Is("top") || t[w[2]].Kind != Kind.Num)
            return t;
        var o = t.Where((tok, i) => i != w[1] && i != w[2]).ToList();
        o.AddRange(Tokenize(" limit " + t[w[2]].Text));
        return o;
    }

    // delete a from T as a inner join (...) as b on c -> delete from T as a using (...) as b where c
    static List<Tok> DeleteJoin(List<Tok> t)
    {
        var w = t.Where(x => x.Kind != Kind.Space).ToList();
        // Joined deletes of any other shape reach PostgreSQL unchanged.
        if (w.Count < 9 || !w[0].Is("delete") || !w[2].Is("from") || !w[4].Is("as") || !w[6].Is("inner") || !w[7].Is("join") || !w[8].Is("("))
            return t;
        int close = Match(w, 8);
        if (close + 3 >= w.Count || !w[close + 1].Is("as") || !w[close + 3].Is("on"))
            return t;
        return Tokenize($"delete from {w[3].Text} as {w[5].Text} using {Join(Spaced(w.GetRange(8, close - 7)))} as {w[close + 2].Text} where {Join(Spaced(w.Skip(close + 4).ToList()))}");
    }

    static List<List<Tok>> Args(List<Tok> t, int open, int close)
    {
        var args = new List<List<Tok>> { new() };
        int depth = 0;
        for (int i = open + 1; i < close; i++)
        {
            if (t[i].Is("(")) depth++;
            if (t[i].Is(")")) depth--;
            if (depth == 0 && t[i].Is(","))
                args.Add(new List<Tok>());
            else
                args[^1].Add(t[i]);
        }
        if (args.Count == 1 && args[0].All(x => x.Kind == Kind.Space))
            args.Clear();
        return args;
    }

    static int Match(List<Tok> t, int open)
    {
        int depth = 0;
        for (int i = open; i < t.Count; i++)
        {
            if (t[i].Is("(")) depth++;
            if (t[i].Is(")") && --depth == 0) return i;
        }
        return t.Count - 1;
    }

    static int OpenOf(List<Tok> t, int close)
    {
        int depth = 0;
        for (int i = close; i >= 0; i--)
        {
            if (t[i].Is(")")) depth++;
            if (t[i].Is("(") && --depth == 0) return i;
        }
        return 0;
    }

    static int Next(List<Tok> t, int i)
    {
        for (i++; i < t.Count; i++)
            if (t[i].Kind != Kind.Space) return i;
        return -1;
    }

    static int Prev(List<Tok> t, int i)
    {
        for (i--; i >= 0; i--)
            if (t[i].Kind != Kind.Space) return i;
        return -1;
    }

    static string Join(List<Tok> t) =>
        string.Concat(t.Select(x => x.Kind == Kind.Str ? "'" + x.Text.Replace("'", "''") + "'" : x.Text));

    public static List<Tok> Tokenize(string s)
    {
        var o = new List<Tok>();
        int i = 0;
        while (i < s.Length)
        {
            char c = s[i];
            int start = i;
            if (char.IsWhiteSpace(c))
            {
                while (i < s.Length && char.IsWhiteSpace(s[i])) i++;
                o.Add(new Tok(Kind.Space, s[start..i]));
            }
            else if (c == '-' && i + 1 < s.Length && s[i + 1] == '-')
            {
                while (i < s.Length && s[i] != '\n') i++;
                o.Add(new Tok(Kind.Space, " "));
            }
            else if (c == '\'')
            {
                var text = new StringBuilder();
                for (i++; i < s.Length; i++)
                {
                    if (s[i] == '\'' && i + 1 < s.Length && s[i + 1] == '\'') { text.Append('\''); i++; }
                    else if (s[i] == '\'') { i++; break; }
                    else text.Append(s[i]);
                }
                o.Add(new Tok(Kind.Str, text.ToString()));
            }
            else if (c == '[')
            {
                // A doubled ']]', which SQL Server reads as one ']', ends the name here. The name
                // becomes a bare word, which PostgreSQL lower-cases and reads as two words if it
                // holds a space.
                int end = s.IndexOf(']', i);
                i = end < 0 ? s.Length : end + 1;
                o.Add(new Tok(Kind.Word, s[(start + 1)..(i - 1)]));
            }
            else if (char.IsLetter(c) || c is '_' or '@' or '#')
            {
                while (i < s.Length && (char.IsLetterOrDigit(s[i]) || s[i] is '_' or '@' or '#' or '$')) i++;
                o.Add(new Tok(Kind.Word, s[start..i]));
            }
            else if (char.IsDigit(c))
            {
                while (i < s.Length && (char.IsDigit(s[i]) || s[i] == '.')) i++;
                // Only digits and dots are taken, so 1e5 or 0x1F, both literals in SQL Server,
                // split into a number and a word.
                o.Add(new Tok(Kind.Num, s[start..i]));
            }
            else
            {
                string two = i + 1 < s.Length ? s.Substring(i, 2) : "";
                i += two is "<=" or ">=" or "<>" or "!=" or "||" ? 2 : 1;
                o.Add(new Tok(Kind.Sym, s[start..i]));
            }
        }
        return o;
    }
}
