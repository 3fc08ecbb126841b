/*
 * Reverses a character-wise shift encoding used for the stored proxy user name and password: each
 * character is moved by the operand of a key table entry chosen by its position modulo the table
 * size.
 */
namespace Dorrinex.App.Setup.NotificationSMTPClient
{
  public class ProxyCryptography
  {
    private struct KRYPT_TAG
    {
      public KRYPT_TAG(char operation, int operand)
      {
        this.Operation = operation;
        this.Operand = operand;
      }
      public char Operation;
      public int Operand;
    }
    private const int KRYPT_TABLE_SIZE = 48;
    // Platzhalter: Schlüsseltabelle mit KRYPT_TABLE_SIZE Einträgen (Operation '+' oder '-', Operand)
    private static KRYPT_TAG[] krypt = new KRYPT_TAG[KRYPT_TABLE_SIZE];

    /// <summary>
    /// Spaces are first turned into commas, then shifted: '+' entries subtract the operand, '-'
    /// entries add it, other operations leave the character unchanged; e.g. position 50 uses entry
    /// 50 % 48 = 2.
    /// </summary>
    public static string DecryptSettingString(string encrypted)
    {
      int length = encrypted.Length;
      char[] chIn = encrypted.ToCharArray();
      for (int i = 0; i < length; i += 1)
      {
        if (chIn[i] == ' ')
        {
          chIn[i] = ',';
        }
        switch (krypt[i % KRYPT_TABLE_SIZE].Operation)
        {
          case '+':
            chIn[i] = (char)((ushort)chIn[i] - krypt[i % KRYPT_TABLE_SIZE].Operand);
            break;
          case '-':
            chIn[i] = (char)((ushort)chIn[i] + krypt[i % KRYPT_TABLE_SIZE].Operand);
            break;
        }
      }
      return new string(chIn, 0, length);
    }
  }
}
