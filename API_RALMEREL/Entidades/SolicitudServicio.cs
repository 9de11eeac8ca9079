/*
 * Service request data class mapped into solicitud_servicio. Its request date is a DateOnly.
 */
namespace Entidades;

public class SolicitudServicio
{
    public int id { get; set; }
    public string? num_orden_servicio { get; set; }
    public int id_estacion { get; set; }
    public string? clave_inspector { get; set; }
    public DateOnly fecha_solicitud { get; set; }
    public string? nombre_solicitante { get; set; }
    public string? nom_usuario { get; set; }
}
