/*
 * Revision data class with a nullable DateTime creation date and a nullable bool baja.
 */
namespace Entidades;

public class Revision
{
    public int id { get; set; }
    public int num_revision { get; set; }
    public string? vigor { get; set; }
    public bool? baja { get; set; }
    public int id_empresa { get; set; }
    public DateTime? fecha_creacion { get; set; }
    public string? doc { get; set; }
}
