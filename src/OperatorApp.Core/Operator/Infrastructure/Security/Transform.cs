/*
 * Turns a password into a scrambled string by substituting each of its encoded bytes through a
 * 256-entry table, then decoding the substituted bytes with the same encoding. The table starts as
 * a copy of AltKey, has mirrored positions swapped, and is then XORed with XorKey by Alt; null or
 * empty input comes back unchanged.
 */
using System;
using System.Linq;
using System.Text;

namespace Operator.Infrastructure.Security
{
    public static class Transform
    {
        // Placeholder: supply the real 256-byte substitution key.
        private static readonly byte[] AltKey = new byte[256];

        

        // Placeholder: supply the real XOR key.
        private static readonly byte[] XorKey = new byte[21];

        private const int MinVal = 2;
        private const int MaxVal = 5;

        private static void Alt(ref byte[] data)
        {
            for (int i = 0; i < data.Length; i++)
            {
                data[i] ^= XorKey[i % XorKey.Length];
            }
        }

        public static string? Password(string? pass, Encoding? encoding)
        {
            if (string.IsNullOrEmpty(pass))
            {
                return pass;
            }

            encoding = encoding ?? Encoding.UTF8;
            byte[] chaosTable = new byte[AltKey.Length];
            Array.Copy(AltKey, chaosTable, AltKey.Length);

            // i runs 5, 4, 3, 2 and j runs 1 to 128, so j = 1 matches every i. Each write reads
            // from AltKey rather than the table, so a pair is swapped once whenever any i matches:
            // j = 3 gives chaosTable[2] = AltKey[253] and chaosTable[253] = AltKey[2].
            for (int i = MaxVal; i >= MinVal && i <= MaxVal; i--)
            {
                for (int j = 1; j <= AltKey.Length / 2; j++)
                {
                    if (j % i == 1)
                    {
                        chaosTable[j - 1] = AltKey[AltKey.Length - j];
                        chaosTable[AltKey.Length - j] = AltKey[j - 1];
                    }
                }
            }

            // Position k of the table is XORed with XorKey[k % 21].
            Alt(ref chaosTable);

            // Each encoded byte (0 to 255) indexes the 256-entry table directly.
            byte[] result = encoding.GetBytes(pass).Select(b => chaosTable[b]).ToArray();
            return encoding.GetString(result, 0, result.Length);
        }
    } 
}
