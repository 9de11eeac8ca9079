/*
 * Equipment type belonging to one classification, with a baja flag. The constructor starts its
 * catalog equipment and station equipment detail collections empty.
 */
using System.Collections.Generic;

namespace API_RALMEREL.Models
{
    public partial class cequipo_tipo
    {
        public cequipo_tipo()
        {
            cequipos = new HashSet<cequipo>();
            equipos_detalles = new HashSet<equipos_detalle>();
        }

        public int id { get; set; }
        public string? descripcion { get; set; }
        /// <summary>
        /// Sirve para que cuando se eelimine la clasificacion aparezcan cuando se requiera consultar
        /// </summary>
        public bool baja { get; set; }
        /// <summary>
        /// This key alone sets the classification, and id_clasificacionNavigation stays null until
        /// it is loaded or assigned.
        /// </summary>
        public int id_clasificacion { get; set; }

        public virtual cequipo_clasificacion id_clasificacionNavigation { get; set; } = null!;
        public virtual ICollection<cequipo> cequipos { get; set; }
        public virtual ICollection<equipos_detalle> equipos_detalles { get; set; }
    }
}
