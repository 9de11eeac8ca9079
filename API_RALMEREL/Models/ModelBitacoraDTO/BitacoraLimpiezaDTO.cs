/*
 * Form payload for one log record: creation, operation and final dates, residue details as text
 * and an uploaded supervisado_por file.
 */
namespace API_RALMEREL.Models.ModelBitacoraDTO
{
    public class BitacoraLimpiezaDTO
    {
        public int id { get; set; }

        public int id_bitacora { get; set; }

        public int? folio { get; set; }

        public DateTime? fecha_creacion { get; set; }

        /// <summary>
        /// The only non-nullable date, so an omitted value binds to DateTime's default rather than
        /// null.
        /// </summary>
        public DateTime fecha_operacion { get; set; }

        public DateTime? fecha_final { get; set; }

        public string? notas { get; set; }

        public IFormFile? supervisado_por { get; set; }

        public string? empresa_realiza { get; set; }

        public string? residuo_recolectado { get; set; }

        /// <summary>
        /// The quantity is free text; nothing here parses or checks it as a number.
        /// </summary>
        public string? cant_residuo { get; set; }

        public string? hora_revision { get; set; }
    }
}
