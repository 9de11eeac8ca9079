/*
 * Form payload for updating a log entry: times and names as strings, notes, three uploaded files
 * and a non-nullable clasificacion.
 */
namespace API_RALMEREL.Models.ModelBitacoraDTO
{
    public class BitaMtoUpdDTO
    {
        public int id { get; set; }

        public int? id_bitacora { get; set; }

        /// <summary>
        /// Non-nullable, so a request that omits it binds to DateTime's default value rather than
        /// null.
        /// </summary>
        public DateTime fecha_operacion { get; set; }

        /// <summary>
        /// Arrives as an uploaded file, separate from the nombre_supervisa text and the
        /// firma_supervisa upload.
        /// </summary>
        public IFormFile? supervisado_por { get; set; }

        public string? notas { get; set; }

        public string? hora_inicio { get; set; }

        public string? hora_final { get; set; }

        public string? desc_actividad { get; set; }

        public string? nombre_realiza { get; set; }

        public IFormFile? firma_realiza { get; set; }

        public string? nombre_supervisa { get; set; }

        public IFormFile? firma_supervisa { get; set; }

        public string clasificacion { get; set; }
    }
}
