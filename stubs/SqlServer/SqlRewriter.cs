// Stand-in for Microsoft SQL Server (not the real product): speaks the part of TDS that System.Data.SqlClient uses and stores each database in SQLite. For the UCS libraries' tests and example only.
// SqlRewriter: the few T-SQL to SQLite rewrites (table hints, TRUNCATE, N'' literals, LIKE bracket escapes, owner-qualified tables, the schema script) and the PageControl cursor batch match.
using System.Text;
using System.Text.RegularExpressions;

namespace SqlServerStandIn;

public static class SqlRewriter
{
    const RegexOptions Opt = RegexOptions.IgnoreCase | RegexOptions.CultureInvariant;
    static readonly Regex Hint = new Regex(@"\bwith\s*\(\s*(?:updlock|tablockx)\s*\)", Opt);
    static readonly Regex Truncate = new Regex(@"\btruncate\s+table\b", Opt);
    // owner.A01T: an identifier, a dot, a table named letter + two digits + T.
    static readonly Regex Owner = new Regex(@"(?<![\w.@#$\]])\[?([A-Za-z_][A-Za-z0-9_]*)\]?\.\[?[A-Za-z][0-9]{2}T\]?(?![\w])", Opt);
    // A literal right after LIKE, and the T-SQL bracket escapes [%] [_] [[] inside it.
    static readonly Regex LikeEnd = new Regex(@"\blike\s*$", Opt);
    static readonly Regex Bracket = new Regex(@"\[([%_\[])\]");
    static readonly Regex Cursor = new Regex(
        @"^\s*DECLARE\s+@curRow\s+int\s+DECLARE\s+Select_Cur\s+cursor\s+SCROLL\s+READ_ONLY\s+FOR\s+(?<sel>.+?)\s+OPEN\s+Select_Cur\s+" +
        @"SET\s+@curRow\s*=\s*(?<start>-?\d+)\s+FETCH\s+ABSOLUTE\s+@curRow\s+FROM\s+Select_Cur\s+SET\s+@curRow\s*=\s*@curRow\s*\+\s*1\s+" +
        @"WHILE\s+@curRow\s*<\s*(?<end>-?\d+)\s+BEGIN\s+FETCH\s+NEXT\s+FROM\s+Select_Cur\s+SET\s+@curRow\s*=\s*@curRow\s*\+\s*1\s+" +
        @"IF\s+@@FETCH_STATUS\s*!=\s*0\s+BREAK\s+END\s+CLOSE\s+Select_Cur\s+DEALLOCATE\s+Select_Cur\s*;?\s*$",
        Opt | RegexOptions.Singleline);
    static readonly (Regex, string)[] Schema =
    {
        (new Regex(@"^\s*GO\s*$", Opt | RegexOptions.Multiline), ";"),
        (new Regex(@"^\s*(?:SET\s+\w+\s+(?:ON|OFF)|USE\s+\S+)\s*;?\s*$", Opt | RegexOptions.Multiline), ""),
        (new Regex(@"(\[dbo\]|\bdbo)\.", Opt), ""),
        (new Regex(@"\(\s*max\s*\)", Opt), ""),
        (new Regex(@"\b(?:NON)?CLUSTERED\b", Opt), ""),
        (new Regex(@"\bWITH\s*\(\s*PAD_INDEX[^)]*\)", Opt), ""),
        (new Regex(@"\b(?:TEXTIMAGE_)?ON\s+(?:\[PRIMARY\]|PRIMARY\b(?!\s+KEY))", Opt), ""),
        (new Regex(@"\bIDENTITY\b(\s*\(\s*-?\d+\s*,\s*-?\d+\s*\))?", Opt), ""),
        (new Regex(@"\bCREATE\s", Opt), ";CREATE "),
    };

    // Rewrites a client batch for SQLite and collects the owners it qualifies tables with.
    public static string Rewrite(string sql, ISet<string> owners) => Walk(sql, code =>
    {
        code = Hint.Replace(code, "");
        code = Truncate.Replace(code, "Delete From");
        foreach (Match m in Owner.Matches(code))
        {
            string o = m.Groups[1].Value;
            if (!o.Equals("dbo", StringComparison.OrdinalIgnoreCase) && !o.Equals("main", StringComparison.OrdinalIgnoreCase)
                && !o.Equals("temp", StringComparison.OrdinalIgnoreCase)) owners.Add(o);
        }
        return code;
    });

    // Turns the T-SQL schema script into SQLite DDL, keeping the declared type names.
    public static string ConvertSchema(string script) => Walk(script, code =>
    {
        foreach (var (re, by) in Schema) code = re.Replace(code, by);
        return code;
    });

    public static bool MatchCursor(string sql, out string select, out int start, out int end)
    {
        var m = Cursor.Match(sql);
        select = m.Success ? m.Groups["sel"].Value : null;
        start = m.Success ? int.Parse(m.Groups["start"].Value) : 0;
        end = m.Success ? int.Parse(m.Groups["end"].Value) : 0;
        return m.Success;
    }

    // Applies 'code' to the text outside string literals and comments; drops the N of N'...' literals.
    static string Walk(string s, Func<string, string> code)
    {
        var result = new StringBuilder();
        var part = new StringBuilder();
        int i = 0;
        void Flush() { result.Append(code(part.ToString())); part.Clear(); }
        while (i < s.Length)
        {
            char c = s[i];
            int j;
            string literal = null;
            if (c == '\'')
            {
                if (part.Length > 0 && (part[part.Length - 1] == 'N' || part[part.Length - 1] == 'n')
                    && (part.Length == 1 || !IsIdent(part[part.Length - 2]))) part.Length--;
                for (j = i + 1; j < s.Length; j++)
                    if (s[j] == '\'') { if (j + 1 < s.Length && s[j + 1] == '\'') j++; else break; }
                j = Math.Min(j + 1, s.Length);
                if (LikeEnd.IsMatch(part.ToString())) literal = EscapeLike(s.Substring(i, j - i));
            }
            else if (c == '-' && i + 1 < s.Length && s[i + 1] == '-')
            {
                j = s.IndexOf('\n', i); if (j < 0) j = s.Length;
            }
            else if (c == '/' && i + 1 < s.Length && s[i + 1] == '*')
            {
                j = s.IndexOf("*/", i + 2, StringComparison.Ordinal); j = j < 0 ? s.Length : j + 2;
            }
            else { part.Append(c); i++; continue; }
            Flush();
            result.Append(literal ?? s.Substring(i, j - i));
            i = j;
        }
        Flush();
        return result.ToString();
    }

    // SQLite's LIKE has no bracket escapes: [%] [_] become \% \_ with ESCAPE '\', and [[] a plain [.
    static string EscapeLike(string literal) => !Bracket.IsMatch(literal) ? literal
        : Bracket.Replace(literal.Replace("\\", "\\\\"), m => m.Groups[1].Value == "[" ? "[" : "\\" + m.Groups[1].Value) + " ESCAPE '\\'";

    static bool IsIdent(char c) => char.IsLetterOrDigit(c) || c == '_' || c == '@' || c == '#' || c == '$';
}
