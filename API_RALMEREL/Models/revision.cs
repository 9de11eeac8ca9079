/*
 * Revision record of a company. Many acta_recepcion, certificado, contrato_servicio,
 * listas_inspeccion and solicitud_servicio rows can point to it.
 */
using System;
using System.Collections.Generic;

#nullable disable

namespace API_RALMEREL.Models
{
    public class revision
    {
        /// <summary>
        /// All five collections start as empty HashSets, so a new revision can gather related rows
        /// without null checks.
        /// </summary>
        public revision()
        {
            acta_recepcions = new HashSet<acta_recepcion>();
            certificados = new HashSet<certificado>();
            contrato_servicios = new HashSet<contrato_servicio>();
            listas_inspeccions = new HashSet<listas_inspeccion>();
            solicitud_servicios = new HashSet<solicitud_servicio>();
        }

        public int id { get; set; }
        public int num_revision { get; set; }
        public string vigor { get; set; }
        /// <summary>
        /// bool?, so null stays distinct from false, unlike the plain bool baja in tipo_usuario.
        /// </summary>
        public bool? baja { get; set; }
        public int id_empresa { get; set; }
        public DateTime? fecha_creacion { get; set; }
        /// <summary>
        /// doc and vigor are plain strings; nothing here checks their content.
        /// </summary>
        public string doc { get; set; }

        public virtual empresa id_empresaNavigation { get; set; }
        public virtual ICollection<acta_recepcion> acta_recepcions { get; set; }
        public virtual ICollection<certificado> certificados { get; set; }
        public virtual ICollection<contrato_servicio> contrato_servicios { get; set; }
        public virtual ICollection<listas_inspeccion> listas_inspeccions { get; set; }
        public virtual ICollection<solicitud_servicio> solicitud_servicios { get; set; }
    }
}
