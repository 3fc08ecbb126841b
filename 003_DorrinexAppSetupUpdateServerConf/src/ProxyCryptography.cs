/*
 * Reversibly scrambles setting strings one character at a time. Each position takes an entry from
 * a fixed table of operations and operands, cycling through the table by index, and shifts the
 * character up or down by that operand. EncryptSettingString applies the shifts and replaces any
 * comma they produce with a space. DecryptSettingString maps spaces back to commas and then
 * applies the opposite shifts. The two methods share only the static table, so a string decodes
 * correctly only with the same table it was encoded with.
 */
namespace Dorrinex.App.Setup.UpdateServerConfiguration
{
    public class ProxyCryptography
    {
        /// <summary>
        /// Entry count of krypt; positions are reduced modulo this value, so it must equal the
        /// table length or indexing goes out of range or skips entries.
        /// </summary>
        private const int KRYPT_TABLE_SIZE = 48;

        /// <summary>
        /// One table step: Operation selects '+' or '-', and Operand is the amount added to or
        /// subtracted from the character code.
        /// </summary>
        struct KRYPT_TAG
        {
            public char Operation;
            public int Operand;

            public KRYPT_TAG(char operation, int operand)
            {
                Operation = operation;
                Operand = operand;
            }
        }

        // Placeholder table; supply the deployment's own operations and operands.
        private static KRYPT_TAG[] krypt = new KRYPT_TAG[]
        {
            new KRYPT_TAG('+', 0), new KRYPT_TAG('+', 0), new KRYPT_TAG('+', 0), new KRYPT_TAG('+', 0),
            new KRYPT_TAG('+', 0), new KRYPT_TAG('+', 0), new KRYPT_TAG('+', 0), new KRYPT_TAG('+', 0),
            new KRYPT_TAG('+', 0), new KRYPT_TAG('+', 0), new KRYPT_TAG('+', 0), new KRYPT_TAG('+', 0),
            new KRYPT_TAG('+', 0), new KRYPT_TAG('+', 0), new KRYPT_TAG('+', 0), new KRYPT_TAG('+', 0),
            new KRYPT_TAG('+', 0), new KRYPT_TAG('+', 0), new KRYPT_TAG('+', 0), new KRYPT_TAG('+', 0),
            new KRYPT_TAG('+', 0), new KRYPT_TAG('+', 0), new KRYPT_TAG('+', 0), new KRYPT_TAG('+', 0),
            new KRYPT_TAG('+', 0), new KRYPT_TAG('+', 0), new KRYPT_TAG('+', 0), new KRYPT_TAG('+', 0),
            new KRYPT_TAG('+', 0), new KRYPT_TAG('+', 0), new KRYPT_TAG('+', 0), new KRYPT_TAG('+', 0),
            new KRYPT_TAG('+', 0), new KRYPT_TAG('+', 0), new KRYPT_TAG('+', 0), new KRYPT_TAG('+', 0),
            new KRYPT_TAG('+', 0), new KRYPT_TAG('+', 0), new KRYPT_TAG('+', 0), new KRYPT_TAG('+', 0),
            new KRYPT_TAG('+', 0), new KRYPT_TAG('+', 0), new KRYPT_TAG('+', 0), new KRYPT_TAG('+', 0),
            new KRYPT_TAG('+', 0), new KRYPT_TAG('+', 0), new KRYPT_TAG('+', 0), new KRYPT_TAG('+', 0),
        };

        /// <summary>
        /// Returns a new string of the same length as the input; an empty input gives an empty
        /// result.
        /// </summary>
        public static string EncryptSettingString(string inputStr)
        {
            var sLen = inputStr.Length;

            var chr = inputStr.ToCharArray();

            for (var i = 0; i < sLen; i++)
            {
                // Position i uses entry i mod 48, so character 50 uses entry 2.
                switch (krypt[i % KRYPT_TABLE_SIZE].Operation)
                {
                    case '+':
                        chr[i] += (char)krypt[i % KRYPT_TABLE_SIZE].Operand;
                        // A shifted result equal to a comma is stored as a space, so the output
                        // holds no commas; the decrypt side depends on this swap.
                        if (chr[i] == ',')
                        {
                            chr[i] = ' ';
                        }                       
                        break;

                    case '-':
                        chr[i] -= (char)krypt[i % KRYPT_TABLE_SIZE].Operand;
                        if (chr[i] == ',')
                        {
                            chr[i] = ' ';
                        }
                        break;

                    // Any other operation leaves the character unchanged, in both directions.
                    default:
                        break;
                }
            }

            return new string(chr);
        }

        public static string DecryptSettingString(string encrypted)
        {
            var sLen = encrypted.Length;

            char[] chr = encrypted.ToCharArray();

            for (var i = 0; i < sLen; i++)
            {
                // The comma must be restored before the reverse shift, because encryption swapped
                // it after shifting; every space in the input is therefore read as a swapped
                // comma.
                if (chr[i] == ' ')
                    chr[i] = ',';

                // The shift direction is inverted here: for a '+' entry with operand 3, 'd' goes
                // back to 'a'.
                switch (krypt[i % KRYPT_TABLE_SIZE].Operation)
                {
                    case '+':
                        chr[i] -= (char)krypt[i % KRYPT_TABLE_SIZE].Operand;
                        break;

                    case '-':
                        chr[i] += (char)krypt[i % KRYPT_TABLE_SIZE].Operand;
                        break;
                }
            }

            return new string(chr);
        }

        
    }
}
