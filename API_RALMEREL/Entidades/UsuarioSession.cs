/*
 * Session result: username, display name, token and type.
 */
namespace Entidades;

public class UsuarioSession
{
    public string? nom_usuario { get; set; }
    public string? nombre { get; set; }
    public string? token { get; set; }
    public string? tipo { get; set; }
}
