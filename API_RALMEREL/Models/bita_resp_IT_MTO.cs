/*
 * Stores one answer to an IT/MTO question inside one register, linked by id_bitacora_reg and the
 * string key id_pregunta_ITMTO, with optional answer, observation and free-question text.
 */
namespace API_RALMEREL.Models
{
    public partial class bita_resp_IT_MTO
    {
        public int id { get; set; }
        public int id_bitacora_reg { get; set; }
        public string id_pregunta_ITMTO { get; set; } = null!;
        public string? respuesta { get; set; }
        public string? observacion { get; set; }
        public string? pregunta_libre { get; set; }

        public virtual bita_bitacora_reg_IT_MTO id_bitacora_regNavigation { get; set; } = null!;
        public virtual bita_cbita_preg_IT_MTO id_pregunta_ITMTONavigation { get; set; } = null!;
    }
}
