using System;

namespace API_RALMEREL.Models
{
    /// <summary>
    /// Tabla de resultados del Hermeticidad, se relaciona con la tabla del registro de mantenimiento(reg mto)
    /// </summary>
    public partial class bita_resul_herme
    {
        public int id { get; set; }
        /// <summary>
        /// Relacionado a la tabla de registro mantenimiento(reg mto)
        /// </summary>
        public int id_reg_mto { get; set; }
        public DateTime fecha_creacion { get; set; }
        public DateTime? fecha_operacion { get; set; }
        public string? empresa_realiza { get; set; }
        public string? tecnico_realiza { get; set; }
        public string? acre_ema { get; set; }
        /// <summary>
        /// es el informe generado en la prueba
        /// </summary>
        public string? informe { get; set; }
        /// <summary>
        /// These times have no date. A test from 22:30 to 00:15 gives an hora_final earlier than
        /// hora_inicio.
        /// </summary>
        public TimeOnly? hora_inicio { get; set; }
        public TimeOnly? hora_final { get; set; }

        /// <summary>
        /// The signature is stored as raw bytes. Null means no signature was captured.
        /// </summary>
        public byte[]? firma_responsable { get; set; }

        /// <summary>
        /// This is a required link back to the owning bita_reg_mto through id_reg_mto.
        /// </summary>
        public virtual bita_reg_mto id_reg_mtoNavigation { get; set; } = null!;
    }
}
