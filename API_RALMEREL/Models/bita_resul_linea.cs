using System;

namespace API_RALMEREL.Models
{
    public partial class bita_resul_linea
    {
        /// <summary>
        /// One line-test result under a bita_reg_mto. num_linea and perdida are text, so they sort
        /// as text: "10" comes before "9".
        /// </summary>
        public int id { get; set; }
        /// <summary>
        /// Every row must belong to exactly one bita_reg_mto.
        /// </summary>
        public int id_reg_mto { get; set; }
        public DateTime fecha_creacion { get; set; }
        public DateTime? fecha_operacion { get; set; }
        /// <summary>
        /// Numero de la linea
        /// </summary>
        public string? num_linea { get; set; }
        /// <summary>
        /// producto manejado
        /// </summary>
        public string? producto { get; set; }
        /// <summary>
        /// perdida al probar la hermeticidad
        /// </summary>
        public string? perdida { get; set; }
        /// <summary>
        /// resultado de la prueba
        /// </summary>
        public string? resultado { get; set; }

        public virtual bita_reg_mto id_reg_mtoNavigation { get; set; } = null!;
    }
}
