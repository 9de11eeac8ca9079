/*
 * User data class mapped from usuario. Here baja is an int?, and codigo is a nullable string.
 */
namespace Entidades;

public class Usuario
{
    public int id { get; set; }
    public string? nombre { get; set; }
    public string? nom_usuario { get; set; }
    public string? email { get; set; }
    public string? password { get; set; }
    public int id_tipo { get; set; }
    public int? baja { get; set; }
    public string? codigo { get; set; }
}
