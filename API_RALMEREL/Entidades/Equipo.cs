/*
 * Equipment data class with no logic. Its interface version property is spelled version_interfas,
 * matching EquipoCreateDTO.
 */
namespace Entidades;

public class Equipo
{
    public int id { get; set; }
    public int id_tipo { get; set; }
    public string? descripcion { get; set; }
    public string? marca { get; set; }
    public string? modelo { get; set; }
    public string? nserie { get; set; }
    public string? capacidad { get; set; }
    public string? producto_manejado { get; set; }
    public string? version_interfas { get; set; }
    public string? identificador { get; set; }
}
