/*
 * Holds an account email together with its old and new passwords.
 */
namespace API_RALMEREL.Bitacoras;

public class ChangePasswordRequest
{
    public string email_cuenta { get; set; }
    public string password_old { get; set; }
    public string password_new { get; set; }
}
