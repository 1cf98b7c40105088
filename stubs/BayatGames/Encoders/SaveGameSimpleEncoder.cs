// Stand-in for BayatGames.SaveGameFree.Encoders.SaveGameSimpleEncoder: XOR with the password's bytes, then Base64.
using System;
using System.Text;

namespace BayatGames.SaveGameFree.Encoders
{
    public class SaveGameSimpleEncoder : ISaveGameEncoder
    {
        public string Encode(string input, string password)
        {
            return Convert.ToBase64String(Mix(Encoding.UTF8.GetBytes(input), password));
        }

        public string Decode(string input, string password)
        {
            return Encoding.UTF8.GetString(Mix(Convert.FromBase64String(input), password));
        }

        private static byte[] Mix(byte[] data, string password)
        {
            byte[] key = Encoding.UTF8.GetBytes(password ?? "");
            for (int i = 0; key.Length > 0 && i < data.Length; i++)
            {
                data[i] ^= key[i % key.Length];
            }
            return data;
        }
    }
}
