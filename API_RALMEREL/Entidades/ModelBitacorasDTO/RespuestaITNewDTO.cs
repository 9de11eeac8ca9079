/*
 * Answer item with an int id and a string question key; all of its text fields are nullable.
 */
namespace Entidades.ModelBitacorasDTO;

public class RespuestaITNewDTO
{
    public int id { get; set; }
    public string? id_pregunta_ITMTO { get; set; }
    public string? respuesta { get; set; }
    public string? observacion { get; set; }
    public string? pregunta_libre { get; set; }
}
