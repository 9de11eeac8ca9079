/*
 * Holds one maintenance log record for a station and a bitacora, with start and end times,
 * activity text, names and byte-array signatures. It links to preventive answers and to tightness,
 * line and tank results. The constructor starts all four child collections empty before any use,
 * so code that adds results never meets a null set.
 */
using System;
using System.Collections.Generic;

namespace API_RALMEREL.Models
{
    public partial class bita_reg_mto
    {
        public bita_reg_mto()
        {
            bita_cpreg_mto_preventivos = new HashSet<bita_cpreg_mto_preventivo>();
            bita_resul_hermes = new HashSet<bita_resul_herme>();
            bita_resul_lineas = new HashSet<bita_resul_linea>();
            bita_resul_tanques = new HashSet<bita_resul_tanque>();
        }

        public int id { get; set; }
        public int id_estacion { get; set; }
        public int id_bitacora { get; set; }
        public DateTime fecha_creacion { get; set; }
        public DateTime? fecha_operacion { get; set; }
        public byte[]? supervisado_por { get; set; }
        public DateTime? modificacion { get; set; }
        public string? notas { get; set; }
        public TimeOnly? hora_inicio { get; set; }
        public TimeOnly? hora_final { get; set; }
        public string? desc_actividad { get; set; }
        public string? nombre_realiza { get; set; }
        public byte[]? firma_realiza { get; set; }
        public string? nombre_supervisa { get; set; }
        public byte[]? firma_supervisa { get; set; }
        /// <summary>
        /// Here folio is nullable, unlike in the cleaning record, so a maintenance record can be
        /// saved with no folio.
        /// </summary>
        public int? folio { get; set; }

        /// <summary>
        /// These navigations are declared non-nullable but hold null until loaded or set.
        /// id_bitacora and id_estacion carry the link on their own.
        /// </summary>
        public virtual bita_cbitacora id_bitacoraNavigation { get; set; } = null!;
        public virtual estacion id_estacionNavigation { get; set; } = null!;
        public virtual ICollection<bita_cpreg_mto_preventivo> bita_cpreg_mto_preventivos { get; set; }
        public virtual ICollection<bita_resul_herme> bita_resul_hermes { get; set; }
        public virtual ICollection<bita_resul_linea> bita_resul_lineas { get; set; }
        public virtual ICollection<bita_resul_tanque> bita_resul_tanques { get; set; }
    }
}
