/*
 * Inspection list DTOs. ListaInspeccionNewDTO opens a list for a service request, with a required
 * collection date and an optional on-site date. The three answer classes tie each answer to a
 * question and to the list through id_lista_inspeccion. ListaAByPDF flattens everything one
 * printed list A report needs into a single object, including its answers.
 */
namespace Entidades.ModelCertificadoDTO;

public class ListaInspeccionNewDTO
{
    public int id_solicitud { get; set; }
    public string? tipo_lista { get; set; }
    public DateTime fecha_recopila { get; set; }
    public DateTime? fecha_eval_sitio { get; set; }
    public string? persona_atiende { get; set; }
    public string? inspector_medicion { get; set; }
    public string? inspector_informaticos { get; set; }
    public string? observaciones_generales { get; set; }
}

/// <summary>
/// Names its question key id_pregunta_a and has no documentos, unlike the B and C answers.
/// </summary>
public class ListaA_Respuesta
{
    public string? id_pregunta_a { get; set; }
    /// <summary>
    /// An int, so an answer is a numeric code rather than text; descripcion holds any free text.
    /// </summary>
    public int respuesta { get; set; }
    public string? descripcion { get; set; }
    public int id_lista_inspeccion { get; set; }
}

public class ListaB_Respuesta
{
    public string? id_pregunta { get; set; }
    public int respuesta { get; set; }
    public string? descripcion { get; set; }
    public string? documentos { get; set; }
    public int id_lista_inspeccion { get; set; }
}

public class ListaC_Respuesta
{
    public string? id_pregunta { get; set; }
    public int respuesta { get; set; }
    public string? descripcion { get; set; }
    public string? documentos { get; set; }
    public int id_lista_inspeccion { get; set; }
}

/// <summary>
/// Common target of the three question catalog mappings in MappingProfile. Every field is nullable,
/// so a catalog lacking one of them simply leaves it null.
/// </summary>
public class ListaPreguntas
{
    public string? id { get; set; }
    public string? id_view { get; set; }
    public string? pregunta { get; set; }
    public bool? isVisible { get; set; }
    public int? seccion { get; set; }
    public string? id_name { get; set; }
    public int? tipo_titulo { get; set; }
}

/// <summary>
/// Company, client, address, revision and inspection fields sit side by side. arrayRespuestas stays
/// null until answers are attached.
/// </summary>
public class ListaAByPDF
{
    public string? reporte { get; set; }
    public int id { get; set; }
    public int id_empresa { get; set; }
    public string? nombre_representante_empresa { get; set; }
    public string? razon_social_empresa { get; set; }
    public string? num_acreditacion_ui { get; set; }
    public string? num_orden_servicio { get; set; }
    public string? rfc_cliente { get; set; }
    public string? razon_social_cliente { get; set; }
    public string? nombre_representante_cliente { get; set; }
    public DateTime? fecha_recopilacion { get; set; }
    public DateTime? fecha_evaluacion_sitio { get; set; }
    public string? calle { get; set; }
    public string? num_ext { get; set; }
    public string? num_int { get; set; }
    public string? colonia { get; set; }
    public string? localidad { get; set; }
    public string? municipio { get; set; }
    public string? estado { get; set; }
    public string? telefono { get; set; }
    public string? email { get; set; }
    public int revision { get; set; }
    public string? vigor { get; set; }
    public string? inspector_medicion { get; set; }
    public string? inspector_informaticos { get; set; }
    public string? observaciones_generales { get; set; }
    public string? persona_atiende { get; set; }
    public ListaARespuestas[]? arrayRespuestas { get; set; }
}

/// <summary>
/// Joins each answer with its question's id_view and text for display.
/// </summary>
public class ListaARespuestas
{
    public string? id_pregunta_a { get; set; }
    public string? id_view { get; set; }
    public string? pregunta { get; set; }
    public int respuesta { get; set; }
    public string? descripcion { get; set; }
}
