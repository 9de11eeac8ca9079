/*
 * EF Core entity for a price-update header per station and log type. It has an optional folio and
 * modification time and owns its detail rows.
 */
using System;
using System.Collections.Generic;

namespace API_RALMEREL.Models
{
    public partial class bita_actualiza_precio
    {
        /// <summary>
        /// An empty set lets details be added to a new instance without a null check.
        /// </summary>
        public bita_actualiza_precio()
        {
            bita_actualiza_precio_detalles = new HashSet<bita_actualiza_precio_detalle>();
        }

        public int id { get; set; }
        public int id_estacion { get; set; }
        public int id_bitacora { get; set; }
        public int? folio { get; set; }
        public DateTime fecha_creacion { get; set; }
        public DateTime? modificacion { get; set; }

        public virtual bita_cbitacora id_bitacoraNavigation { get; set; } = null!;
        public virtual estacion id_estacionNavigation { get; set; } = null!;
        public virtual ICollection<bita_actualiza_precio_detalle> bita_actualiza_precio_detalles { get; set; }
    }
}
