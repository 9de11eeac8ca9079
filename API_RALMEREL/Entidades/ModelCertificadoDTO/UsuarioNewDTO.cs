/*
 * User input DTO, mapped both ways with usuario. Its baja is a bool?, whereas the Usuario data
 * class uses an int?.
 */
namespace Entidades.ModelCertificadoDTO;

public class UsuarioNewDTO
{
    public string? nombre { get; set; }
    public string? nom_usuario { get; set; }
    public string? email { get; set; }
    public string? password { get; set; }
    public int id_tipo { get; set; }
    public string? tipo { get; set; }
    public bool? baja { get; set; }
}
