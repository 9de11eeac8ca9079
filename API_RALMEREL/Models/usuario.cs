/*
 * User account row holding login name, email, password text and a tipo_usuario link, plus the
 * service requests linked to it through id_usuario.
 */
using System.Collections.Generic;

#nullable disable

namespace API_RALMEREL.Models
{
    public class usuario
    {
        public usuario()
        {
            solicitud_servicios = new HashSet<solicitud_servicio>();
        }

        public int id { get; set; }
        public string nombre { get; set; }
        public string nom_usuario { get; set; }
        public string email { get; set; }
        public string password { get; set; }
        /// <summary>
        /// Paired with id_tipoNavigation; tipo_usuario.usuarios is the inverse collection.
        /// </summary>
        public int id_tipo { get; set; }
        /// <summary>
        /// bool? here, unlike the plain bool baja in tipo_usuario and vendedor.
        /// </summary>
        public bool? baja { get; set; }
        public string codigo { get; set; }

        public virtual tipo_usuario id_tipoNavigation { get; set; }
        public virtual ICollection<solicitud_servicio> solicitud_servicios { get; set; }
    }
}
