/*
 * Inspection list record tying a company, a service request, an optional revision and two
 * inspectors to three answer collections, one for each question set A, B and C. The answer classes
 * point back through id_lista_inspeccionNavigation, so each answer belongs to one list.
 */
using System;
using System.Collections.Generic;

#nullable disable

namespace API_RALMEREL.Models
{
    public class listas_inspeccion
    {
        /// <summary>
        /// The collections start as empty HashSets, so a new list can take answers at once. The
        /// answer classes don't override Equals, so a set drops only the same object added twice,
        /// not rows with equal values.
        /// </summary>
        public listas_inspeccion()
        {
            lista_a_respuesta = new HashSet<lista_a_respuesta>();
            lista_b_respuesta = new HashSet<lista_b_respuesta>();
            lista_c_respuesta = new HashSet<lista_c_respuesta>();
        }

        public int id { get; set; }
        public int id_empresa { get; set; }
        public int id_solicitud { get; set; }
        public string tipo_lista { get; set; }
        public DateTime fecha_creacion { get; set; }
        public DateTime? fecha_recopila { get; set; }
        public DateTime? fecha_eval_sitio { get; set; }
        /// <summary>
        /// cancelado and finalizada are bool?, so null is a third state distinct from false.
        /// </summary>
        public bool? cancelado { get; set; }
        public DateTime fecha_ultima_modificacion { get; set; }
        public string usuario_ultima_modificacion { get; set; }
        /// <summary>
        /// Both inspector references are strings, paired by name with the inspector navigation
        /// properties below.
        /// </summary>
        public string inspector_medicion { get; set; }
        public string inspector_informaticos { get; set; }
        public string observaciones_generales { get; set; }
        public string status { get; set; }
        public string persona_atiende { get; set; }
        public bool? finalizada { get; set; }
        /// <summary>
        /// Optional, so id_revisionNavigation may be null. solicitud_servicio keeps id_revision as
        /// a required int instead.
        /// </summary>
        public int? id_revision { get; set; }

        public virtual empresa id_empresaNavigation { get; set; }
        public virtual revision id_revisionNavigation { get; set; }
        public virtual solicitud_servicio id_solicitudNavigation { get; set; }
        public virtual inspector inspector_informaticosNavigation { get; set; }
        public virtual inspector inspector_medicionNavigation { get; set; }
        public virtual ICollection<lista_a_respuesta> lista_a_respuesta { get; set; }
        public virtual ICollection<lista_b_respuesta> lista_b_respuesta { get; set; }
        public virtual ICollection<lista_c_respuesta> lista_c_respuesta { get; set; }
    }
}
