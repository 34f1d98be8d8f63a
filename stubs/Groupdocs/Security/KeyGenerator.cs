// Stand-in for the platform's Groupdocs.Security key generator.
using System.Security.Cryptography;

namespace Groupdocs.Security
{
    /// <summary>
    /// Makes random keys.
    /// </summary>
    public static class KeyGenerator
    {
        private const string Alphabet = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz";

        /// <summary>
        /// Makes a random key of letters and digits of the given length.
        /// </summary>
        public static string Generate(int length)
        {
            byte[] bytes = new byte[length];
            using (RandomNumberGenerator random = RandomNumberGenerator.Create())
            {
                random.GetBytes(bytes);
            }

            char[] key = new char[length];
            for (int i = 0; i < length; i++)
            {
                key[i] = Alphabet[bytes[i] % Alphabet.Length];
            }

            return new string(key);
        }
    }
}
