/*
 * Entity Framework entity for one dispenser log record of a station: it ties a station
 * (id_estacion) to a log type (id_bitacora), and carries a folio, dates, an activity text and two
 * name-and-signature pairs, and it owns its detail lines.
 */
using System;
using System.Collections.Generic;

namespace API_RALMEREL.Models
{
    public partial class bita_dispensario
    {
        public bita_dispensario()
        {
            // Starting with an empty set lets lines be added to a new record without a null check.
            bita_dispensario_detalles = new HashSet<bita_dispensario_detalle>();
        }

        public int id { get; set; }
        public int id_estacion { get; set; }
        public int id_bitacora { get; set; }
        public int? folio { get; set; }
        public DateTime fecha_creacion { get; set; }
        public DateTime? fecha_operacion { get; set; }
        public DateTime? modificacion { get; set; }
        public string? descripcion_act { get; set; }
        public string? nombre_realiza { get; set; }
        public byte[]? firma_realiza { get; set; }
        public string? nombre_supervisa { get; set; }
        public byte[]? firma_supervisa { get; set; }

        public virtual bita_cbitacora id_bitacoraNavigation { get; set; } = null!;
        public virtual estacion id_estacionNavigation { get; set; } = null!;
        public virtual ICollection<bita_dispensario_detalle> bita_dispensario_detalles { get; set; }
    }
}
