using System.Collections.Generic;

namespace API_RALMEREL.Models
{
    public partial class crequerimiento
    {
        /// <summary>
        /// The collection starts empty. Each requerimiento belongs to one clasificacion, and
        /// cumplimiento_certificado rows refer to it.
        /// </summary>
        public crequerimiento()
        {
            cumplimiento_certificados = new HashSet<cumplimiento_certificado>();
        }

        public int id { get; set; }
        public string? requerimiento { get; set; }
        public int id_clasificacion { get; set; }
        /// <summary>
        /// Sirve para que cuando se elimine la clasificacion aparezcan cuando se requiera consultar
        /// </summary>
        public bool? baja { get; set; }

        public virtual cequipo_clasificacion id_clasificacionNavigation { get; set; } = null!;
        public virtual ICollection<cumplimiento_certificado> cumplimiento_certificados { get; set; }
    }
}
