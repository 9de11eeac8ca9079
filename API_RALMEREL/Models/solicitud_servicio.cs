/*
 * Service request record linking a company, station, inspector, user, revision and optional
 * seller. It also holds collections of the actas, certificados, contratos and inspection lists
 * that point back to it.
 */
using System;
using System.Collections.Generic;

#nullable disable

namespace API_RALMEREL.Models
{
    public class solicitud_servicio
    {
        /// <summary>
        /// The four collections start as empty HashSets, so related rows can be added without null
        /// checks.
        /// </summary>
        public solicitud_servicio()
        {
            acta_recepcions = new HashSet<acta_recepcion>();
            certificados = new HashSet<certificado>();
            contrato_servicios = new HashSet<contrato_servicio>();
            listas_inspeccions = new HashSet<listas_inspeccion>();
        }

        public int id { get; set; }
        public int id_empresa { get; set; }
        public string num_orden_servicio { get; set; }
        public int id_estacion { get; set; }
        /// <summary>
        /// clave_inspector is a string key, the same type listas_inspeccion uses for its inspector
        /// fields, and it pairs with clave_inspectorNavigation.
        /// </summary>
        public string clave_inspector { get; set; }
        public DateTime? fecha_creacion { get; set; }
        /// <summary>
        /// fecha_solicitud is a required DateOnly with no time part, while fecha_creacion is an
        /// optional DateTime.
        /// </summary>
        public DateOnly fecha_solicitud { get; set; }
        public string nombre_solicitante { get; set; }
        /// <summary>
        /// A plain bool here, so it defaults to false, unlike the bool? cancelado in
        /// listas_inspeccion.
        /// </summary>
        public bool cancelado { get; set; }
        public int id_usuario { get; set; }
        /// <summary>
        /// Required here, while listas_inspeccion makes id_revision optional.
        /// </summary>
        public int id_revision { get; set; }
        public DateTime? fecha_ultima_modificacion { get; set; }
        public string usuario_ultima_modificacion { get; set; }
        /// <summary>
        /// Optional, so id_vendedorNavigation can be null for requests without a vendedor.
        /// </summary>
        public int? id_vendedor { get; set; }

        public virtual inspector clave_inspectorNavigation { get; set; }
        public virtual empresa id_empresaNavigation { get; set; }
        public virtual estacion id_estacionNavigation { get; set; }
        public virtual revision id_revisionNavigation { get; set; }
        public virtual usuario id_usuarioNavigation { get; set; }
        public virtual vendedor id_vendedorNavigation { get; set; }
        public virtual ICollection<acta_recepcion> acta_recepcions { get; set; }
        public virtual ICollection<certificado> certificados { get; set; }
        public virtual ICollection<contrato_servicio> contrato_servicios { get; set; }
        public virtual ICollection<listas_inspeccion> listas_inspeccions { get; set; }
    }
}
