/*
 * Answer row shaped like lista_a_respuesta but with an extra documentos text, linked to
 * clista_b_pregunta and its listas_inspeccion parent.
 */
#nullable disable

namespace API_RALMEREL.Models
{
    public class lista_b_respuesta
    {
        public int id { get; set; }
        public string id_pregunta_b { get; set; }
        /// <summary>
        /// respuesta is an int, so an answer can take more than two values.
        /// </summary>
        public int respuesta { get; set; }
        public string descripcion { get; set; }
        public string documentos { get; set; }
        public int id_lista_inspeccion { get; set; }

        public virtual listas_inspeccion id_lista_inspeccionNavigation { get; set; }
        public virtual clista_b_pregunta id_pregunta_bNavigation { get; set; }
    }
}
