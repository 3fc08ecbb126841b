/*
 * String extension methods that turn raw property values into nullable int, decimal, bool or
 * DateTime. Each one first strips one pair of enclosing double quotes with RemoveQuotes, then
 * calls the matching framework TryParse. On failure it writes a German message to the console and
 * returns null rather than throwing.
 */
using System;

namespace Common.Business.Rechnungswesen.Convert.MtaToCsv.MtaProperties
{
    internal static class Extensions
    {
        internal static int? ToInt(this string s)
        {
            RemoveQuotes(ref s);
            int i;
            if (int.TryParse(s, out i))
            {
                return i;
            }

            Console.WriteLine("Der Wert {0} konnte nicht in Integer konvertiert werden.", s);

            return null;
        }

        internal static decimal? ToDecimal(this string s)
        {
            RemoveQuotes(ref s);
            decimal result;
            // Parsing uses the current culture, so the decimal separator depends on machine
            // settings.
            if (decimal.TryParse(s, out result))
            {
                return result;
            }

            Console.WriteLine("Der Wert {0} konnte nicht in Decimal konvertiert werden.", s);

            return null;
        }


        internal static bool? ToBool(this string s)
        {
            RemoveQuotes(ref s);
            bool result;
            if (bool.TryParse(s, out result))
            {
                return result;
            }

            Console.WriteLine("Der Wert {0} konnte nicht in Boolean konvertiert werden.", s);

            return null;
        }



        internal static DateTime? ToDateTime(this string s)
        {
            RemoveQuotes(ref s);
            DateTime result;
            if (DateTime.TryParse(s, out result))
            {
                return result;
            }

            Console.WriteLine("Der Wert {0} konnte nicht in DateTime konvertiert werden.", s);

            return null;
        }

        private static void RemoveQuotes(ref string s)
        {
            // Strips only when both ends are quotes and the length is at least 2: "\"12\"" becomes
            // "12", while a lone quote stays unchanged.
            if (s.Length > 1 && s[0] == '"' && s.EndsWith("\""))
                s = s.Substring(1, s.Length - 2);

        }
    }
}
