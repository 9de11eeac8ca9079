/*
 * Seller catalog row with nombre, alias and a baja flag, plus the service requests that point to
 * it through their optional id_vendedor.
 */
using System.Collections.Generic;

#nullable disable

namespace API_RALMEREL.Models
{
    public class vendedor
    {
        public vendedor()
        {
            solicitud_servicios = new HashSet<solicitud_servicio>();
        }

        public int id { get; set; }
        public string nombre { get; set; }
        public string alias { get; set; }
        public bool baja { get; set; }

        public virtual ICollection<solicitud_servicio> solicitud_servicios { get; set; }
    }
}
