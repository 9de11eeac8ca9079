/*
 * Price-update detail row: optional numeral, reference folio and date, three optional decimal
 * prices, and an authorizing signature as raw bytes. id_act_precio links it to its header.
 */
using System;

namespace API_RALMEREL.Models
{
    public partial class bita_actualiza_precio_detalle
    {
        public int id { get; set; }
        public int id_act_precio { get; set; }
        public int? numeral { get; set; }
        public string? folio_cre { get; set; }
        public DateTime? fecha_act { get; set; }
        public decimal? precio_regular { get; set; }
        public decimal? precio_prem { get; set; }
        public decimal? precio_diesel { get; set; }
        public byte[]? firma_autoriza { get; set; }

        public virtual bita_actualiza_precio id_act_precioNavigation { get; set; } = null!;
    }
}
