using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace API_RALMEREL.Models
{
    /// <summary>
    /// Certificado de verificacion expedido 
    /// </summary>
    public partial class certificado
    {
        /// <summary>
        /// The four child collections start empty, so a new certificado can collect cumplimientos,
        /// equipos, normatividades and proveedores before it is saved.
        /// </summary>
        public certificado()
        {
            cumplimiento_certificados = new HashSet<cumplimiento_certificado>();
            equipo_prog_certificados = new HashSet<equipo_prog_certificado>();
            normatividad_certificados = new HashSet<normatividad_certificado>();
            provedores_certificados = new HashSet<provedores_certificado>();
        }
        /// <summary>
        /// Identificador del certificado
        /// </summary>
        public int id { get; set; }
        /// <summary>
        /// Empresa que expide el certificado
        /// </summary>
        public int id_empresa { get; set; }
        /// <summary>
        /// solicitud del servicio al que pertenece el certificado
        /// </summary>
        public int id_solicitud { get; set; }
        /// <summary>
        /// folio del certificado expedido
        /// </summary>
        public string? folio_certificado { get; set; }
        /// <summary>
        /// dia en que se expide el certificado
        /// </summary>
        public DateOnly fecha_emision { get; set; }
        /// <summary>
        /// dia en que se realiza la ultima revision
        /// </summary>
        public DateTime? fecha_ultima_verifi { get; set; }
        /// <summary>
        /// 'APROBADO' O 'RECHAZADO' la ultima revision
        /// </summary>
        public string? resultado_ultima_verifi { get; set; }
        /// <summary>
        /// Indica si el Certificado de Competencia de Personal esta aprobado
        /// </summary>
        public bool? resultado_certificado_H { get; set; }
        /// <summary>
        /// informacion adicional como observaciones
        /// </summary>
        public string? info_adicional { get; set; }
        /// <summary>
        /// indica si el certificado esta cancelado
        /// </summary>
        public bool? cancelado { get; set; }

        public string? status { get; set; }

        public DateTime? fecha_modificacion { get; set; }

        public string? usuario_modificacion { get; set; }

        /// <summary>
        /// The revision is optional. When id_revision is null, id_revisionNavigation stays null.
        /// </summary>
        public int? id_revision { get; set; }

        /// <summary>
        /// Left out of JSON. empresa holds a certificados collection, so serializing it from here
        /// would loop back to this certificado.
        /// </summary>
        [JsonIgnore]
        public virtual empresa id_empresaNavigation { get; set; } = null!;

        public virtual revision? id_revisionNavigation { get; set; }

        /// <summary>
        /// Left out of JSON, so a serialized certificado carries id_solicitud but not the solicitud
        /// itself.
        /// </summary>
        [JsonIgnore]
        public virtual solicitud_servicio id_solicitudNavigation { get; set; } = null!;
        /// <summary>
        /// These children are serialized with the certificado. cumplimiento_certificado and
        /// equipo_prog_certificado ignore their links back, which keeps the output from looping.
        /// </summary>
        public virtual ICollection<cumplimiento_certificado> cumplimiento_certificados { get; set; }
        public virtual ICollection<equipo_prog_certificado> equipo_prog_certificados { get; set; }
        public virtual ICollection<normatividad_certificado> normatividad_certificados { get; set; }
        public virtual ICollection<provedores_certificado> provedores_certificados { get; set; }
    }
}
