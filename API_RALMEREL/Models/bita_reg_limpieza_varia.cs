/*
 * Holds one cleaning log record for a station and a bitacora, with its dates, notes, waste data,
 * byte-array signatures and last edit time. The constructor starts the day collection empty, so
 * days can be added without a null check.
 */
using System;
using System.Collections.Generic;

namespace API_RALMEREL.Models
{
    public partial class bita_reg_limpieza_varia
    {
        public bita_reg_limpieza_varia()
        {
            // A HashSet holds each day object only once by reference, so adding the same instance
            // twice leaves one entry.
            bita_dias_limpiezas = new HashSet<bita_dias_limpieza>();
        }

        public int id { get; set; }
        public int id_estacion { get; set; }
        public int id_bitacora { get; set; }
        public int folio { get; set; }
        public DateTime fecha_creacion { get; set; }
        public DateTime? fecha_operacion { get; set; }
        public DateTime? fecha_final { get; set; }
        public string? notas { get; set; }
        public byte[]? supervisado_por { get; set; }
        public string? empresa_realiza { get; set; }
        public string? residuo_recolectado { get; set; }
        public string? cant_residuo { get; set; }
        public TimeOnly? hora_revision { get; set; }
        public byte[]? firma_encargado { get; set; }
        public string? registro_no_programado { get; set; }
        public DateTime? modificacion { get; set; }

        /// <summary>
        /// null! only silences the nullable warning. The reference stays null until it is loaded or
        /// assigned, so id_bitacora alone carries the link.
        /// </summary>
        public virtual bita_cbitacora id_bitacoraNavigation { get; set; } = null!;
        public virtual estacion id_estacionNavigation { get; set; } = null!;
        public virtual ICollection<bita_dias_limpieza> bita_dias_limpiezas { get; set; }
    }
}
