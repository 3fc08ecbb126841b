/*
 * Fills the public instance fields of an object from command-line arguments, using one attribute
 * on the class and one on each field. The class attribute allows or rejects unknown arguments.
 * Each field attribute gives the switch name, an alternate name, case handling and whether the
 * switch is optional. Parse collects the attributed fields through GetFields and then, for each
 * argument, strips the leading slash or dash and splits at the first colon. It finds the field
 * through Matches, converts the value by field type, and finally reports required fields that were
 * never set. ParseAndContinue wraps Parse for console programs, and GetUsage builds the help text
 * from the same attributes.
 */
using System;

namespace Dorrinex.ServiceFoundation.IO.CommandLineParser
{
    /// <summary>
    /// Beschreibt die Kommandozeile einer Klasse, deren öffentliche Felder der Parser füllt.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ParserUsageAttribute : Attribute
    {
        public ParserUsageAttribute(string description, bool allowUnknownArguments = false)
        {
            Description = description;
            AllowUnknownArguments = allowUnknownArguments;
        }

        public string Description { get; }

        /// <summary>
        /// When true, Parse skips arguments that match no field instead of reporting them. A class
        /// without this attribute is treated as if it were false.
        /// </summary>
        public bool AllowUnknownArguments { get; }
    }

    /// <summary>
    /// Beschreibt ein Feld, das aus einem Argument /Name:Wert gefüllt wird.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class ValueUsageAttribute : Attribute
    {
        public ValueUsageAttribute(string description)
        {
            Description = description;
        }

        public string Description { get; }

        /// <summary>
        /// Matched against the text between the prefix and the first colon, and shown in messages
        /// and usage. If it is left null, the field can only be reached through AlternateName1.
        /// </summary>
        public string Name { get; set; }

        public string AlternateName1 { get; set; }

        /// <summary>
        /// Applies both to matching Name and AlternateName1 (ordinal comparison) and to parsing
        /// enum values.
        /// </summary>
        public bool IgnoreCase { get; set; }

        /// <summary>
        /// A field that is not optional must be set successfully at least once, or Parse adds a
        /// "fehlt" error. An optional field that is never named keeps whatever value it already
        /// had.
        /// </summary>
        public bool Optional { get; set; }
    }
}

namespace Dorrinex.ServiceFoundation.IO.CommandLineParser
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using System.Text;

    /// <summary>
    /// Füllt die öffentlichen Felder (string, bool, enum, List&lt;string&gt;) eines Objekts aus
    /// Argumenten der Form /Name:Wert (oder -Name:Wert); ein bool-Schalter ohne Wert wird true.
    /// </summary>
    public static class Parser
    {
        /// <summary>
        /// Füllt die Felder von target und liefert die Fehlermeldungen; eine leere Liste heißt Erfolg.
        /// </summary>
        public static List<string> Parse(object target, string[] args)
        {
            var type = target.GetType();
            var parserUsage = type.GetCustomAttribute<ParserUsageAttribute>(true);
            // GetFields throws ParserSetupException for an unsupported field type before any
            // argument is examined, so a misconfigured class fails on every call.
            var fields = GetFields(type);
            var errors = new List<string>();
            // Holds the fields set at least once. Repeating an argument is allowed: the last value
            // wins for scalars and every value is appended for lists.
            var found = new HashSet<FieldInfo>();

            // A null args array is treated as empty, so only missing required fields are reported.
            foreach (var arg in args ?? new string[0])
            {
                string name = arg, value = null;
                // Example: "/Out:c:\x" gives name "Out" and value "c:\x", because only the first
                // colon splits. "-v" gives name "v" and a null value. A lone "/" or "-" falls to
                // the else branch.
                if (arg.Length > 1 && (arg[0] == '/' || arg[0] == '-'))
                {
                    name = arg.Substring(1);
                    var colon = name.IndexOf(':');
                    if (colon >= 0)
                    {
                        value = name.Substring(colon + 1);
                        name = name.Substring(0, colon);
                    }
                }
                else
                {
                    // Arguments without a prefix get no name, so they never match a field and
                    // count as unknown.
                    name = null;
                }

                // When nothing matches, FirstOrDefault returns the default pair with a null Key.
                // If two fields share a name, the first one in GetFields order wins.
                var entry = name == null ? default(KeyValuePair<FieldInfo, ValueUsageAttribute>) : fields.FirstOrDefault(f => Matches(f.Value, name));
                if (entry.Key == null)
                {
                    if (parserUsage == null || !parserUsage.AllowUnknownArguments)
                        errors.Add(String.Format("Unbekannter Parameter <{0}>.", arg));
                    continue;
                }

                var field = entry.Key;
                var fieldType = field.FieldType;
                // A bare "/v" sets true. "/v:false" sets false (Boolean.TryParse ignores case).
                // "/v:" passes an empty string, which fails TryParse and is reported.
                if (fieldType == typeof(bool))
                {
                    bool flag = true;
                    if (value != null && !Boolean.TryParse(value, out flag))
                    {
                        errors.Add(String.Format("Der Parameter /{0} erwartet true oder false, nicht <{1}>.", entry.Value.Name, value));
                        continue;
                    }
                    field.SetValue(target, flag);
                }
                else if (value == null)
                {
                    // Reached for "/Name" without a colon. "/Name:" gives an empty string and does
                    // not come here.
                    errors.Add(String.Format("Der Parameter /{0} verlangt einen Wert (/{0}:Wert).", entry.Value.Name));
                    continue;
                }
                else if (fieldType == typeof(string))
                {
                    field.SetValue(target, value);
                }
                else if (fieldType.IsEnum)
                {
                    try
                    {
                        // Enum.Parse also accepts numeric text such as "7" and comma-joined names.
                        // IsDefined then rejects any result that is not a single named member, and
                        // the thrown ArgumentException lands in the same catch as a parse failure.
                        var parsed = Enum.Parse(fieldType, value, entry.Value.IgnoreCase);
                        if (!Enum.IsDefined(fieldType, parsed))
                            throw new ArgumentException(value);
                        field.SetValue(target, parsed);
                    }
                    catch (ArgumentException)
                    {
                        errors.Add(String.Format("<{0}> ist kein zulässiger Wert für /{1} ({2}).", value, entry.Value.Name, String.Join(", ", Enum.GetNames(fieldType))));
                        continue;
                    }
                }
                else
                {
                    // Only List<string> can reach this branch, because GetFields admits just four
                    // field types. A null list is created on first use, and entries already in an
                    // existing list are kept.
                    var list = (List<string>)field.GetValue(target);
                    if (list == null)
                        field.SetValue(target, list = new List<string>());
                    list.Add(value);
                }
                // Reached only after a successful conversion. A required field whose only value
                // failed to convert is therefore also reported as missing.
                found.Add(field);
            }

            foreach (var entry in fields)
            {
                if (!entry.Value.Optional && !found.Contains(entry.Key))
                    errors.Add(String.Format("Der Parameter /{0} fehlt.", entry.Value.Name));
            }
            return errors;
        }

        /// <summary>
        /// Füllt die Felder; bei Fehlern schreibt es diese und die Beschreibung der Parameter nach
        /// Console.Error und liefert false.
        /// </summary>
        public static bool ParseAndContinue(object target, string[] args)
        {
            // On failure, fields converted before the first error have already been written to
            // target.
            var errors = Parse(target, args);
            if (errors.Count == 0)
                return true;

            foreach (var error in errors)
                Console.Error.WriteLine(error);
            Console.Error.Write(GetUsage(target.GetType()));
            return false;
        }

        /// <summary>
        /// Beschreibung aller Parameter einer Kommandozeilenklasse, eine Zeile je Parameter.
        /// </summary>
        public static string GetUsage(Type type)
        {
            var text = new StringBuilder();
            var parserUsage = type.GetCustomAttribute<ParserUsageAttribute>(true);
            if (parserUsage != null && !String.IsNullOrEmpty(parserUsage.Description))
                text.AppendLine(parserUsage.Description);
            text.AppendLine("Parameter:");
            foreach (var entry in GetFields(type))
            {
                var usage = entry.Value;
                var fieldType = entry.Key.FieldType;
                // Examples: a bool shows as "/Verbose", an enum as "/Mode:A|B" with all its names,
                // and anything else as "/Out:Wert".
                var form = "/" + usage.Name + (fieldType == typeof(bool) ? "" : fieldType.IsEnum ? ":" + String.Join("|", Enum.GetNames(fieldType)) : ":Wert");
                if (!String.IsNullOrEmpty(usage.AlternateName1))
                    form += " (/" + usage.AlternateName1 + ")";
                // Optional parameters are wrapped in brackets, and list fields are marked as
                // repeatable.
                text.AppendLine(String.Format("  {0}  {1}{2}", usage.Optional ? "[" + form + "]" : form, usage.Description, fieldType == typeof(List<string>) ? " (mehrfach möglich)" : ""));
            }
            return text.ToString();
        }

        /// <summary>
        /// Tests the primary name first, then AlternateName1 if one is set, using the same
        /// comparison for both.
        /// </summary>
        private static bool Matches(ValueUsageAttribute usage, string name)
        {
            var comparison = usage.IgnoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
            return String.Equals(usage.Name, name, comparison) || (!String.IsNullOrEmpty(usage.AlternateName1) && String.Equals(usage.AlternateName1, name, comparison));
        }

        /// <summary>
        /// Returns only public instance fields that carry ValueUsageAttribute. The list is rebuilt
        /// by reflection on every call, and its order decides both match priority and usage order.
        /// </summary>
        private static List<KeyValuePair<FieldInfo, ValueUsageAttribute>> GetFields(Type type)
        {
            var fields = new List<KeyValuePair<FieldInfo, ValueUsageAttribute>>();
            foreach (var field in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                var usage = field.GetCustomAttribute<ValueUsageAttribute>(true);
                if (usage == null)
                    continue;
                var fieldType = field.FieldType;
                if (fieldType != typeof(string) && fieldType != typeof(bool) && !fieldType.IsEnum && fieldType != typeof(List<string>))
                    throw new ParserSetupException(String.Format("Das Feld {0}.{1} hat den Typ {2}, den der Parser nicht füllen kann.", type.Name, field.Name, fieldType.Name));
                fields.Add(new KeyValuePair<FieldInfo, ValueUsageAttribute>(field, usage));
            }
            return fields;
        }
    }
}
