/*
 * EF Core entity for a reception record tied to a company, a service request and an optional
 * revision, with two inspector references and audit fields. Required navigations default to null!
 * to satisfy nullable analysis and hold a value only once loaded or assigned.
 */
using System;

namespace API_RALMEREL.Models
{
    public partial class acta_recepcion
    {
        public int id { get; set; }
        public int id_empresa { get; set; }
        public int id_solicitud { get; set; }
        public DateTime fecha_creacion { get; set; }
        public DateOnly fecha_acta { get; set; }
        public string inspector_medicion { get; set; } = null!;
        public string inspector_informaticos { get; set; } = null!;
        public bool? aceptacion_terminos { get; set; }
        public bool? cancelado { get; set; }
        public DateTime? fecha_ultima_modificacion { get; set; }
        public string? usuario_ultima_modificacion { get; set; }
        public string? status { get; set; }
        public int? id_revision { get; set; }

        public virtual empresa id_empresaNavigation { get; set; } = null!;
        public virtual revision? id_revisionNavigation { get; set; }
        public virtual solicitud_servicio id_solicitudNavigation { get; set; } = null!;
        /// <summary>
        /// Two separate navigations target inspector, so one record can reference two different
        /// inspectors.
        /// </summary>
        public virtual inspector inspector_informaticosNavigation { get; set; } = null!;
        public virtual inspector inspector_medicionNavigation { get; set; } = null!;
    }
}
