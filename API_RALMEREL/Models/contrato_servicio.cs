/*
 * Service contract linking a company and a service request, with creation and contract dates,
 * cancel flag, status, last edit data and an optional revision.
 */
using System;

namespace API_RALMEREL.Models
{
    public partial class contrato_servicio
    {
        public int id { get; set; }
        public int id_empresa { get; set; }
        public int id_solicitud { get; set; }
        public DateTime fecha_creacion { get; set; }
        /// <summary>
        /// fecha_contrato is a DateOnly with no time part, while fecha_creacion keeps a full
        /// DateTime.
        /// </summary>
        public DateOnly fecha_contrato { get; set; }
        public bool? cancelado { get; set; }
        public DateTime? fecha_ultima_modificacion { get; set; }
        public string? usuario_ultima_modificacion { get; set; }
        public string? status { get; set; }
        /// <summary>
        /// id_revision is nullable, matching the nullable id_revisionNavigation, so a contract can
        /// exist with no revision.
        /// </summary>
        public int? id_revision { get; set; }

        public virtual empresa id_empresaNavigation { get; set; } = null!;
        public virtual revision? id_revisionNavigation { get; set; }
        public virtual solicitud_servicio id_solicitudNavigation { get; set; } = null!;
    }
}
