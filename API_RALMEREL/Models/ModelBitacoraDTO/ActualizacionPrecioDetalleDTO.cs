/*
 * Carries one price detail row: three optional double prices, an optional date string and an
 * uploaded signature file.
 */
namespace API_RALMEREL.Models.ModelBitacoraDTO
{
    public class ActualizacionPrecioDetalleDTO
    {
        public int id { get; set; }

        public int id_act_precio { get; set; }

        public int? numeral { get; set; }

        public string? folio_cre { get; set; }

        public string? fecha_act { get; set; }

        public double? precio_regular { get; set; }

        public double? precio_prem { get; set; }

        public double? precio_diesel { get; set; }

        /// <summary>
        /// IFormFile binds from a multipart form upload, not from a JSON body.
        /// </summary>
        public IFormFile? firma_autoriza { get; set; }
    }
}
