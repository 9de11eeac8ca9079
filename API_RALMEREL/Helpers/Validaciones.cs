/*
 * Regex check for new passwords: at least one A–Z letter, one digit and 8 or more characters, e.g.
 * "Abcdefg1" passes and "abcdefg1" fails.
 */
using System.Text.RegularExpressions;

namespace API_RALMEREL.Helpers
{

    public class Validaciones
    {
        internal static bool Password(string password)
        {

            string patronPassword = @"^(?=.*[A-Z])(?=.*\d).{8,}$";
            return Regex.IsMatch(password, patronPassword);
        }
    }
}
