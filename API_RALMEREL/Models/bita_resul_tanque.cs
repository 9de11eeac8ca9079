using System;

namespace API_RALMEREL.Models
{
    public partial class bita_resul_tanque
    {
        /// <summary>
        /// One tank result under a bita_reg_mto. num_tanque and capacidad are text, so any numeric
        /// check needs parsing, and "1000" sorts before "900".
        /// </summary>
        public int id { get; set; }
        public int id_reg_mto { get; set; }
        public DateTime fecha_creacion { get; set; }
        public DateTime? fecha_operacion { get; set; }
        /// <summary>
        /// Numero del tanque
        /// </summary>
        public string? num_tanque { get; set; }
        /// <summary>
        /// producto manejado
        /// </summary>
        public string? producto { get; set; }
        /// <summary>
        /// capacidad del tanque
        /// </summary>
        public string? capacidad { get; set; }
        /// <summary>
        /// resultado de la prueba
        /// </summary>
        public string? resultado { get; set; }
        /// <summary>
        /// apertura del tanque
        /// </summary>
        public string? pared_tanque { get; set; }

        public virtual bita_reg_mto id_reg_mtoNavigation { get; set; } = null!;
    }
}
