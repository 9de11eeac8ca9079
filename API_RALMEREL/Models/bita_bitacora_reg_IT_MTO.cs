/*
 * EF Core entity for one log record, scoped by station and log type. TrabajoServices assigns folio
 * and fecha_creacion on create and overwrites the remaining header fields on update. Times are
 * TimeOnly values and signatures raw bytes.
 */
using System;
using System.Collections.Generic;

namespace API_RALMEREL.Models
{
    public partial class bita_bitacora_reg_IT_MTO
    {
        /// <summary>
        /// An empty answer set lets a new record be saved and then projected without null checks.
        /// </summary>
        public bita_bitacora_reg_IT_MTO()
        {
            bita_resp_IT_MTOs = new HashSet<bita_resp_IT_MTO>();
        }

        public int id { get; set; }
        public int id_estacion { get; set; }
        public int id_bitacora { get; set; }
        /// <summary>
        /// Nullable at the database level, which is why GetNextFolio falls back to 0 when MaxAsync
        /// finds nothing.
        /// </summary>
        public int? folio { get; set; }
        public DateTime fecha_creacion { get; set; }
        public DateTime? fecha_operacion { get; set; }
        public TimeOnly? hora_inicio { get; set; }
        public TimeOnly? hora_fin { get; set; }
        public string? realizado_por { get; set; }
        public byte[]? firma_realiza { get; set; }
        public string? supervisado_por { get; set; }
        public byte[]? firma_supervisa { get; set; }

        public virtual bita_cbitacora id_bitacoraNavigation { get; set; } = null!;
        public virtual estacion id_estacionNavigation { get; set; } = null!;
        public virtual ICollection<bita_resp_IT_MTO> bita_resp_IT_MTOs { get; set; }
    }
}
