/*
 * Revision DTO and selectable standard. RevisionDTO carries fecha_creacion and baja as strings,
 * unlike the Revision data class.
 */
namespace Entidades.ModelCertificadoDTO;

public class RevisionDTO
{
    public int id { get; set; }
    public int id_empresa { get; set; }
    public int num_revision { get; set; }
    public string? vigor { get; set; }
    public string? fecha_creacion { get; set; }
    public string? baja { get; set; }
    public string? doc { get; set; }
}

/// <summary>
/// selected marks a standard as chosen in a list.
/// </summary>
public class NormativaDTO
{
    public int id { get; set; }
    public string? normativa { get; set; }
    public bool selected { get; set; }
}
