using System.Security.Cryptography;

namespace API_RALMEREL.Helpers
{
    public class RandomNumberString
    {
        /// <summary>
        /// Metodo que Genera un numero Random del tamaño que se le pide en length
        /// </summary>
        internal static string RandomNumber(int length)
        {
            // The loop never runs when length is zero or negative, so the result is an empty
            // string.
            string r = "";
            for (int i = 0; i < length; i++)
            {
                // Kept as a string so leading zeros survive.
                r += RandomNumberGenerator.GetInt32(0, 9).ToString();
            }
            return r;
        }
    }
}
