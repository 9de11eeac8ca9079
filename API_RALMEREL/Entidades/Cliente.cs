/*
 * Client data class with no logic: fiscal identity, an address given both as the domicilio string
 * and as separate parts, contact data, representative fields, a nullable baja flag, a creation
 * timestamp and a type id.
 */
namespace Entidades;

public class Cliente
{
    public int id { get; set; }
    public string? rfc { get; set; }
    public string? razon_social { get; set; }
    public string? alias { get; set; }
    public string? domicilio { get; set; }
    public string? calle { get; set; }
    public string? num_ext { get; set; }
    public string? num_int { get; set; }
    public string? colonia { get; set; }
    public string? cp_fiscal { get; set; }
    public string? municipio { get; set; }
    public string? localidad { get; set; }
    public string? estado { get; set; }
    public string? c_Estado { get; set; }
    public string? telefono { get; set; }
    /// <summary>
    /// A plain bool, so a client is always classed one way or the other, unlike the nullable baja.
    /// </summary>
    public bool moral { get; set; }
    public string? rfc_representante { get; set; }
    public string? nombre_representante { get; set; }
    public bool? baja { get; set; }
    public string? email { get; set; }
    public DateTime fecha_creacion_cliente { get; set; }
    public int id_tipo { get; set; }
}
