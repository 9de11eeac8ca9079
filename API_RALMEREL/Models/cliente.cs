/*
 * Client record with fiscal address, contact data, representative and creation date. It owns its
 * stations through estacions, which the constructor starts empty so stations can be added at once.
 */
using System;
using System.Collections.Generic;

namespace API_RALMEREL.Models
{
    public partial class cliente
    {
        public cliente()
        {
            estacions = new HashSet<estacion>();
        }

        public int id { get; set; }
        public string? rfc { get; set; }
        public string? razon_social { get; set; }
        public string? alias { get; set; }
        public string? calle { get; set; }
        public string? cp_fiscal { get; set; }
        public string? municipio { get; set; }
        public string? localidad { get; set; }
        public string? estado { get; set; }
        public string? telefono { get; set; }
        /// <summary>
        ///indica si el cliente es persona moral 
        /// </summary>
        public bool moral { get; set; }
        public string? rfc_representante { get; set; }
        public string? nombre_representante { get; set; }
        /// <summary>
        /// para saber si esta activo o eliminado
        /// </summary>
        public bool? baja { get; set; }
        public string? email { get; set; }
        /// <summary>
        /// This date is not nullable, so if it is never set it holds DateTime.MinValue instead of
        /// null.
        /// </summary>
        public DateTime fecha_creacion_cliente { get; set; }
        public string? c_Estado { get; set; }
        public string? num_int { get; set; }
        public string? num_ext { get; set; }
        public string? colonia { get; set; }

        public virtual ICollection<estacion> estacions { get; set; }
    }
}
