using System.Collections.Generic;

namespace API_RALMEREL.Models
{
    public partial class cequipo_clasificacion
    {
        /// <summary>
        /// Both collections start empty. baja is a plain bool, so a new clasificacion starts with
        /// baja false.
        /// </summary>
        public cequipo_clasificacion()
        {
            cequipo_tipos = new HashSet<cequipo_tipo>();
            crequerimientos = new HashSet<crequerimiento>();
        }

        public int id { get; set; }
        public string? descripcion { get; set; }
        /// <summary>
        /// Sirve para que cuando se eelimine la clasificacion aparezcan cuando se requiera consultar
        /// </summary>
        public bool baja { get; set; }

        public virtual ICollection<cequipo_tipo> cequipo_tipos { get; set; }
        public virtual ICollection<crequerimiento> crequerimientos { get; set; }
    }
}
