// Stand-in for the Windows command interpreter (cmd.exe) under Mono: "cmd /c <batch> [args]" or
// "cmd /c <line>". It runs the batch lines that the SELBENOR plug-in (012) writes: @, REM, SET,
// IF [/I] [NOT] EXIST / "a" EQU "b" / ERRORLEVEL n, GOTO, labels, ECHO, EXIT, DEL, a nested
// "cmd /c", and a program with arguments and redirections (run through /bin/sh). %VAR%, %0-%9 and
// %% are expanded as in a batch file; backslashes in paths become slashes, "X.exe" that does not
// exist runs as "X" and one that exists runs with mono. USERDOMAIN and USERNAME are set as Windows
// sets them.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;

namespace CmdStandIn
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            if (Environment.GetEnvironmentVariable("USERDOMAIN") == null)
            {
                Environment.SetEnvironmentVariable("USERDOMAIN", Environment.UserDomainName);
            }
            if (Environment.GetEnvironmentVariable("USERNAME") == null)
            {
                Environment.SetEnvironmentVariable("USERNAME", Environment.UserName);
            }
            if (args.Length < 2 || !args[0].Equals("/c", StringComparison.OrdinalIgnoreCase))
            {
                Console.Error.WriteLine("Aufruf: cmd /c <Datei.bat> [Argumente] | cmd /c <Befehl>");
                return 1;
            }
            return RunCommand(args.Skip(1).ToList());
        }

        /// <summary>The tokens after "/c": a batch file with its arguments, or one command line.</summary>
        private static int RunCommand(List<string> tokens)
        {
            if (IsBatch(tokens[0]))
            {
                return RunBatch(tokens[0], tokens.Skip(1).ToArray());
            }
            var batch = new Batch(new string[0], new string[0]);
            // The command line runs without any %VAR% expansion here, whereas cmd /c replaces
            // defined variables in it first.
            batch.Execute(String.Join(" ", tokens.Select(Quote)));
            return batch.ErrorLevel;
        }

        private static bool IsBatch(string token)
        {
            var t = Unquote(token).ToLowerInvariant();
            return t.EndsWith(".bat") || t.EndsWith(".cmd");
        }

        internal static int RunBatch(string file, string[] args)
        {
            var lines = File.ReadAllLines(MapPath(file), Encoding.GetEncoding("windows-1252"));
            // The arguments lose their enclosing quotes here, so %1 expands without them; in cmd,
            // %1 keeps the quotes and only %~1 drops them.
            var batch = new Batch(lines, new[] { Unquote(file) }.Concat(args.Select(Unquote)).ToArray());
            return batch.Run();
        }

        internal static string Unquote(string s)
        {
            return s.Length >= 2 && s[0] == '"' && s[s.Length - 1] == '"' ? s.Substring(1, s.Length - 2) : s;
        }

        private static string Quote(string s)
        {
            return s.Contains(' ') && Unquote(s) == s ? "\"" + s + "\"" : s;
        }

        internal static string MapPath(string path)
        {
            return Unquote(path).Replace('\\', '/');
        }

        /// <summary>"X.exe" that does not exist stands for the program "X".</summary>
        internal static string MapProgram(string path)
        {
            var p = MapPath(path);
            if (p.EndsWith(".exe", StringComparison.OrdinalIgnoreCase) && !File.Exists(p))
            {
                return p.Substring(0, p.Length - 4);
            }
            return p;
        }

        /// <summary>Splits at blanks outside double quotes; the quotes stay with their token.</summary>
        internal static List<string> Tokenize(string line)
        {
            var tokens = new List<string>();
            var current = new StringBuilder();
            var quoted = false;
            foreach (var c in line)
            {
                if (c == '"')
                {
                    quoted = !quoted;
                }
                if (!quoted && (c == ' ' || c == '\t'))
                {
                    if (current.Length > 0)
                    {
                        tokens.Add(current.ToString());
                        current.Clear();
                    }
                    continue;
                }
                current.Append(c);
            }
            if (current.Length > 0)
            {
                tokens.Add(current.ToString());
            }
            return tokens;
        }

        private static string ShQuote(string s)
        {
            return "'" + s.Replace("'", "'\\''") + "'";
        }

        /// <summary>Runs a program with its arguments and redirections (">", ">>", "2>", "2>&amp;1", "&lt;") and returns its exit code.</summary>
        internal static int RunProgram(List<string> tokens)
        {
            var script = new StringBuilder("exec");
            for (var i = 0; i < tokens.Count; i++)
            {
                var t = tokens[i];
                if (t == "2>&1")
                {
                    script.Append(" 2>&1");
                }
                else if ((t == ">" || t == ">>" || t == "2>" || t == "<") && i + 1 < tokens.Count)
                {
                    script.Append(" " + t + " " + ShQuote(MapPath(tokens[++i])));
                }
                else if (i == 0)
                {
                    var program = MapProgram(t);
                    // A Windows program that is here is a .NET program: Mono runs it.
                    script.Append((program.EndsWith(".exe", StringComparison.OrdinalIgnoreCase) ? " mono " : " ") + ShQuote(program));
                }
                else
                {
                    script.Append(" " + ShQuote(Unquote(t)));
                }
            }
            var startInfo = new ProcessStartInfo("/bin/sh", "-c " + ShQuote(script.ToString())) { UseShellExecute = false };
            using (var process = Process.Start(startInfo))
            {
                process.WaitForExit();
                return process.ExitCode;
            }
        }

        private class Batch
        {
            private readonly string[] _lines;
            private readonly string[] _args;
            private int _next;
            private bool _end;
            private int _exitCode = -1;

            public int ErrorLevel;

            public Batch(string[] lines, string[] args)
            {
                _lines = lines;
                _args = args;
            }

            public int Run()
            {
                while (!_end && _next < _lines.Length)
                {
                    // No line is echoed before it runs, as if ECHO OFF were in effect; cmd echoes
                    // each line without @ while echo is on.
                    Execute(Expand(_lines[_next++]));
                }
                return _exitCode >= 0 ? _exitCode : ErrorLevel;
            }

            /// <summary>%% gives %, %0-%9 the batch arguments, %NAME% the variable (empty when not set).</summary>
            private string Expand(string line)
            {
                // Only %%, %0-%9 and %NAME% are known; cmd's %*, modifiers such as %~dp0 and
                // substrings such as %VAR:~0,3% are not handled.
                var r = new StringBuilder();
                for (var i = 0; i < line.Length; i++)
                {
                    var c = line[i];
                    if (c != '%' || i + 1 >= line.Length)
                    {
                        r.Append(c);
                        continue;
                    }
                    var n = line[i + 1];
                    if (n == '%')
                    {
                        r.Append('%');
                        i++;
                    }
                    else if (Char.IsDigit(n))
                    {
                        var index = n - '0';
                        r.Append(index < _args.Length ? _args[index] : "");
                        i++;
                    }
                    else
                    {
                        var close = line.IndexOf('%', i + 1);
                        if (close < 0)
                        {
                            r.Append(c);
                            continue;
                        }
                        r.Append(Environment.GetEnvironmentVariable(line.Substring(i + 1, close - i - 1)) ?? "");
                        i = close;
                    }
                }
                return r.ToString();
            }

            public void Execute(string line)
            {
                var text = line.Trim();
                while (text.StartsWith("@"))
                {
                    text = text.Substring(1).TrimStart();
                }
                if (text.Length == 0 || text.StartsWith(":"))
                {
                    return;
                }
                // Separators such as &, &&, || and |, and parenthesised blocks, have no special
                // meaning here, unlike in cmd; they stay ordinary tokens.
                var tokens = Tokenize(text);
                var verb = tokens[0].ToLowerInvariant();
                var rest = text.Substring(tokens[0].Length).TrimStart();
                switch (verb)
                {
                    case "rem":
                        return;
                    case "set":
                        var eq = rest.IndexOf('=');
                        Environment.SetEnvironmentVariable(rest.Substring(0, eq), eq + 1 < rest.Length ? rest.Substring(eq + 1) : null);
                        return;
                    case "if":
                        If(tokens.Skip(1).ToList());
                        return;
                    case "goto":
                        Goto(tokens[1]);
                        return;
                    case "echo":
                        Echo(rest);
                        return;
                    case "exit":
                        var codeToken = tokens.Skip(1).FirstOrDefault(t => !t.Equals("/b", StringComparison.OrdinalIgnoreCase));
                        _exitCode = codeToken == null ? ErrorLevel : Int32.Parse(codeToken);
                        ErrorLevel = _exitCode;
                        _end = true;
                        return;
                    case "del":
                        foreach (var f in tokens.Skip(1).Where(t => !t.StartsWith("/")))
                        {
                            // File.Delete takes each name literally, so unlike cmd's DEL, * and ?
                            // match nothing, and switches are skipped without effect.
                            File.Delete(MapPath(f));
                        }
                        return;
                }
                var program = Path.GetFileName(MapPath(tokens[0])).ToLowerInvariant();
                if ((program == "cmd" || program == "cmd.exe") && tokens.Count > 2 && tokens[1].Equals("/c", StringComparison.OrdinalIgnoreCase))
                {
                    ErrorLevel = RunCommand(tokens.Skip(2).ToList());
                }
                else if (IsBatch(tokens[0]))
                {
                    ErrorLevel = RunBatch(tokens[0], tokens.Skip(1).ToArray());
                    _end = true;
                }
                else
                {
                    ErrorLevel = RunProgram(tokens);
                }
            }

            private void If(List<string> tokens)
            {
                var ignoreCase = false;
                var not = false;
                if (tokens[0].Equals("/i", StringComparison.OrdinalIgnoreCase))
                {
                    ignoreCase = true;
                    tokens.RemoveAt(0);
                }
                if (tokens[0].Equals("not", StringComparison.OrdinalIgnoreCase))
                {
                    not = true;
                    tokens.RemoveAt(0);
                }
                bool condition;
                int used;
                var keyword = tokens[0].ToLowerInvariant();
                if (keyword == "exist")
                {
                    var path = MapPath(tokens[1]);
                    var program = MapProgram(tokens[1]);
                    // Unlike in cmd, IF EXIST X.exe is also true when only X exists, in line with
                    // MapProgram.
                    condition = File.Exists(path) || Directory.Exists(path) || File.Exists(program);
                    used = 2;
                }
                else if (keyword == "errorlevel")
                {
                    condition = ErrorLevel >= Int32.Parse(tokens[1]);
                    used = 2;
                }
                else
                {
                    var op = tokens[1].ToLowerInvariant();
                    var comparison = ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
                    var equal = String.Equals(tokens[0], tokens[2], comparison);
                    // Only EQU, NEQ and == are known, always compared as strings; cmd also has
                    // LSS, LEQ, GTR and GEQ, compares numbers numerically and supports ELSE.
                    condition = op == "equ" || op == "==" ? equal : op == "neq" ? !equal : throw new NotSupportedException("if " + op);
                    used = 3;
                }
                if (condition != not)
                {
                    Execute(String.Join(" ", tokens.Skip(used)));
                }
            }

            private void Goto(string label)
            {
                var name = label.TrimStart(':').ToLowerInvariant();
                if (name == "eof")
                {
                    _end = true;
                    return;
                }
                for (var i = 0; i < _lines.Length; i++)
                {
                    var l = _lines[i].Trim().TrimStart('@');
                    if (l.StartsWith(":") && l.Substring(1).Trim().ToLowerInvariant() == name)
                    {
                        _next = i + 1;
                        return;
                    }
                }
                Console.Error.WriteLine("Das Sprungziel - " + label + " wurde nicht gefunden.");
                ErrorLevel = 1;
                _end = true;
            }

            /// <summary>Like cmd, the text keeps the blank before "&gt;", so "echo 0 &gt; x" writes "0 ".</summary>
            private void Echo(string rest)
            {
                var quoted = false;
                for (var i = 0; i < rest.Length; i++)
                {
                    if (rest[i] == '"')
                    {
                        quoted = !quoted;
                    }
                    if (rest[i] == '>' && !quoted)
                    {
                        var append = i + 1 < rest.Length && rest[i + 1] == '>';
                        var target = MapPath(rest.Substring(i + (append ? 2 : 1)).Trim());
                        var text = rest.Substring(0, i) + Environment.NewLine;
                        if (append)
                        {
                            File.AppendAllText(target, text);
                        }
                        else
                        {
                            File.WriteAllText(target, text);
                        }
                        return;
                    }
                }
                // ECHO OFF and ECHO ON are printed as text, and a bare ECHO prints an empty line;
                // cmd treats the first two as switches and reports the echo state for the last.
                Console.WriteLine(rest);
            }
        }
    }
}
