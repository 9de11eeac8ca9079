/*
 * Equipment DTOs. EquipoNewDTO adds id, station and clave_sat and spells version_interfaz, while
 * EquipoCreateDTO spells it version_interfas. A copy by name between them therefore leaves that
 * value behind. TipoEquipoDTO is a description with a classification id.
 */
namespace Entidades.ModelCertificadoDTO;

public class EquipoNewDTO
{
    public int id { get; set; }
    public int id_estacion { get; set; }
    public int id_tipo { get; set; }
    public string? clave_sat { get; set; }
    public string? descripcion { get; set; }
    public string? marca { get; set; }
    public string? modelo { get; set; }
    public string? nserie { get; set; }
    public string? capacidad { get; set; }
    public string? producto_manejado { get; set; }
    public string? version_interfaz { get; set; }
    public string? identificador { get; set; }
}

public class TipoEquipoDTO
{
    public string? descripcion { get; set; }
    public int id_clasificacion { get; set; }
}

public class EquipoCreateDTO
{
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
