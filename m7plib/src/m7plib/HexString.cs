/*
 * Converts between byte arrays and unseparated hexadecimal text, two characters per byte.
 */
using System;

namespace m7plib
{
    public class HexString
    {
        public static byte[] HexStringToByteArray(String hex)
        {
            int NumberChars = hex.Length;
            byte[] bytes = new byte[NumberChars / 2];
            // Steps two characters at a time, so an odd-length input such as "ABC" throws on the
            // final Substring, where only one character remains.
            for (int i = 0; i < NumberChars; i += 2)
                bytes[i / 2] = Convert.ToByte(hex.Substring(i, 2), 16);
            return bytes;
        }


        public static string ByteArrayToHexString(byte[] ba)
        {
            string hex = BitConverter.ToString(ba);
            // BitConverter joins bytes with hyphens, for example "0A-FF", and removing them gives
            // "0AFF".
            return hex.Replace("-", "");
        }

    }
}
