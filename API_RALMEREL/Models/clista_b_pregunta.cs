/*
 * Question of checklist B, shaped like the list A question plus an optional tipo_titulo. The
 * constructor starts its answer collection empty so answers can be added straight away.
 */
using System.Collections.Generic;

namespace API_RALMEREL.Models
{
    public partial class clista_b_pregunta
    {
        public clista_b_pregunta()
        {
            lista_b_respuesta = new HashSet<lista_b_respuesta>();
        }

        public string id { get; set; } = null!;
        public string id_view { get; set; } = null!;
        public string pregunta { get; set; } = null!;
        public bool? isVisible { get; set; }
        public int? seccion { get; set; }
        public string? id_name { get; set; }
        public int? tipo_titulo { get; set; }

        public virtual ICollection<lista_b_respuesta> lista_b_respuesta { get; set; }
    }
}
