using System.Collections.Generic;

namespace API_RALMEREL.Models
{
    /// <summary>
    /// Empleada como unidad verificadora y cliente
    /// </summary>
    public partial class empresa
    {
        /// <summary>
        /// The same empresa serves as both verifier and client, so it owns six child collections.
        /// All of them start empty.
        /// </summary>
        public empresa()
        {
            acta_recepcions = new HashSet<acta_recepcion>();
            certificados = new HashSet<certificado>();
            contrato_servicios = new HashSet<contrato_servicio>();
            listas_inspeccions = new HashSet<listas_inspeccion>();
            revisions = new HashSet<revision>();
            solicitud_servicios = new HashSet<solicitud_servicio>();
        }
        public int id { get; set; }
        public string? rfc { get; set; }

        /// <summary>
        /// nombre de la empresa
        /// </summary>
        public string? razon_social { get; set; }

        /// <summary>
        /// domicilio fiscal de la empresa
        /// </summary>
        public string? domicilio { get; set; }
        /// <summary>
        /// This is an int?, so a code such as 01000 is stored as 1000. cliente keeps cp_fiscal as
        /// text.
        /// </summary>
        public int? cp_fiscal { get; set; }

        /// <summary>
        /// municipio del domicilio fiscal
        /// </summary>
        public string? municipio { get; set; }

        /// <summary>
        /// localidad del domilicio fiscal
        /// </summary>
        public string? localidad { get; set; }

        /// <summary>
        /// estado del domicilio fiscal
        /// </summary>
        public string? estado { get; set; }

        /// <summary>
        /// rfc del representante o propietario de la empresa
        /// </summary>
        public string? rfc_representante { get; set; }

        /// <summary>
        /// nombre del representante o propietario de la empresa
        /// </summary>
        public string? nombre_representante { get; set; }

        /// <summary>
        /// indica si el cliente esta activado o dado de baja
        /// </summary>
        public bool? baja { get; set; }

        /// <summary>
        /// correo de la empresa
        /// </summary>
        public string? email { get; set; }

        /// <summary>
        /// Numero de acreditacion ante la secretaria de economia
        /// </summary>
        public string? num_acreditacion { get; set; }

        /// <summary>
        /// host, clave, puerto and from have no navigation. puerto is an int?, so an unset port
        /// reads as null, not 0.
        /// </summary>
        public string? host { get; set; }
        public string? clave { get; set; }
        public int? puerto { get; set; }
        public string? from { get; set; }

        public virtual ICollection<acta_recepcion> acta_recepcions { get; set; }
        public virtual ICollection<certificado> certificados { get; set; }
        public virtual ICollection<contrato_servicio> contrato_servicios { get; set; }
        public virtual ICollection<listas_inspeccion> listas_inspeccions { get; set; }
        public virtual ICollection<revision> revisions { get; set; }
        public virtual ICollection<solicitud_servicio> solicitud_servicios { get; set; }
    }
}
