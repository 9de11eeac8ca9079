/*
 * Certificate DTOs. CertificadoNewDTO pairs a DateOnly issue date with a nullable DateTime for the
 * last verification. The equipment, standard and compliance items each point to a certificate
 * through id_certificado.
 */
namespace Entidades.ModelCertificadoDTO;

public class CertificadoNewDTO
{
    public int id_solicitud { get; set; }
    public string? folio_certificado { get; set; }
    public DateOnly fecha_emision { get; set; }
    public DateTime? fecha_ultima_verifi { get; set; }
    public string? resultado_ultima_verifi { get; set; }
}

public class EquipoProCertificado
{
    public int id { get; set; }
    public int id_certificado { get; set; }
    public string? descripcion_equipo { get; set; }
}

public class NormatividadCerDTO
{
    public int id_certificado { get; set; }
    public string? normativa { get; set; }
}

/// <summary>
/// idCumplimiento carries the row id under a different name from the id used elsewhere, and baja is
/// nullable.
/// </summary>
public class CumplimientoCertificadoDTO
{
    public int idCumplimiento { get; set; }
    public int id_certificado { get; set; }
    public int id_requerimiento { get; set; }
    public string? opinion { get; set; }
    public string? detalle { get; set; }
    public bool? baja { get; set; }
}
