namespace API_RALMEREL.Models
{
    /// <summary>
    /// Tabla para guardar las respuestas a las preguntas de los reguistros de limpieza
    /// </summary>
    public partial class bita_resp_lim_diario
    {
        public int id { get; set; }
        /// <summary>
        /// Agregada para saber a que dia corresponde
        /// </summary>
        public int id_dia { get; set; }
        public string id_pregunta { get; set; } = null!;
        /// <summary>
        /// This is a non-nullable bool. A row created without setting it stores false, which reads
        /// the same as a "no" answer.
        /// </summary>
        public bool respuesta { get; set; }

        public virtual bita_dias_limpieza id_diaNavigation { get; set; } = null!;
        /// <summary>
        /// Daily cleaning answers use the same bita_cbita_preg_IT_MTO question catalog as the
        /// IT_MTO answers.
        /// </summary>
        public virtual bita_cbita_preg_IT_MTO id_preguntaNavigation { get; set; } = null!;
    }
}
