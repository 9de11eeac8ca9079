/*
 * Station DTO with no logic, linked to its client by rfc_cliente rather than by id. It carries
 * estado and estado_string as two separate fields, plus address parts and contact data.
 */
namespace Entidades.ModelCertificadoDTO;

public class EstacionNewDTO
{
    public int id { get; set; }
    public string? rfc_cliente { get; set; }
    public string? codigo_estacion { get; set; }
    public string? codigo_interno { get; set; }
    public string? nombre_estacion { get; set; }
    public string? tipo_instalacion { get; set; }
    public string? lacre { get; set; }
    public string? calle { get; set; }
    public string? num_ext { get; set; }
    public string? num_int { get; set; }
    public string? colonia { get; set; }
    public string? cp { get; set; }
    public string? localidad { get; set; }
    public string? municipio { get; set; }
    public string? estado { get; set; }
    public string? estado_string { get; set; }
    public string? telefono { get; set; }
    public string? email { get; set; }
    public string? persona_contacto { get; set; }
}
