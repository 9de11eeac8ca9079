/*
 * Contract and acta input DTOs, each keyed by a service request id with a DateOnly date.
 */
namespace Entidades.ModelCertificadoDTO;

public class ContratoNewDTO
{
    public int id_solicitud { get; set; }
    public DateOnly fecha_contrato { get; set; }
}

public class ActaNewDTO
{
    public int id_solicitud { get; set; }
    public DateOnly fecha_acta { get; set; }
    public string? inspector_medicion { get; set; }
    public string? inspector_informaticos { get; set; }
    public bool? aceptacion_terminos { get; set; }
}
