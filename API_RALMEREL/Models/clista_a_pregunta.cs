/*
 * Question of checklist A, keyed by a string id, with a view id, text, visibility, section and
 * name. Its answers sit in a collection that the constructor starts empty.
 */
using System.Collections.Generic;

namespace API_RALMEREL.Models
{
    public partial class clista_a_pregunta
    {
        public clista_a_pregunta()
        {
            lista_a_respuesta = new HashSet<lista_a_respuesta>();
        }

        public string id { get; set; } = null!;
        public string id_view { get; set; } = null!;
        public string pregunta { get; set; } = null!;
        public bool? isVisible { get; set; }
        public int? seccion { get; set; }
        public string? id_name { get; set; }

        public virtual ICollection<lista_a_respuesta> lista_a_respuesta { get; set; }
    }
}
