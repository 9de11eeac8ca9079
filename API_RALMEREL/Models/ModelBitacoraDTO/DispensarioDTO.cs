/*
 * Record holding header fields, signatures as strings and a list of DispensarioDetalleDTO rows.
 */
namespace API_RALMEREL.Models.ModelBitacoraDTO
{
    public class DispensarioDTO
    {
        /// <summary>
        /// Starting with an empty list lets callers add detail rows without a null check. The
        /// property is nullable and settable, though, so it can still be replaced with null.
        /// </summary>
        public DispensarioDTO()
        {
            bita_dispensario_detalles = new List<DispensarioDetalleDTO>();
        }
        public int id { get; set; }

        public int id_estacion { get; set; }

        public int id_bitacora { get; set; }

        public int? folio { get; set; }

        public DateTime fecha_creacion { get; set; }

        /// <summary>
        /// Only fecha_creacion is required; the operation and modification dates may be null.
        /// </summary>
        public DateTime? fecha_operacion { get; set; }

        public DateTime? modificacion { get; set; }

        public string? descripcion_act { get; set; }

        public string? nombre_realiza { get; set; }

        public string? firma_realiza { get; set; }

        public string? nombre_supervisa { get; set; }

        public string? firma_supervisa { get; set; }
        public virtual List<DispensarioDetalleDTO>? bita_dispensario_detalles { get; set; }
    }
}
