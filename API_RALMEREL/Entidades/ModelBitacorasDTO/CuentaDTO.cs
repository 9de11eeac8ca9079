/*
 * Account request and response shapes: a password change carrying a verification code, a session
 * made of email and token, and a new account tied to a station.
 */
namespace Entidades.ModelBitacorasDTO;

public class ClienteRequestUpdatePassword
{
    public string? email { get; set; }
    public string? password { get; set; }
    public string? codigo { get; set; }
}

public class ClienteSessionDTO
{
    public string email { get; set; } = null!;
    public string token { get; set; } = null!;
}

public class AccountNew
{
    public int id_estacion { get; set; }
    public string? email { get; set; }
}
