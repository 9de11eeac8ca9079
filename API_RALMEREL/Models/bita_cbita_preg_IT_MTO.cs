/*
 * Catalog question for a log type, keyed by a string rather than an int. Answers reach it through
 * two collections, and GetPreguntasCatalogo lists these questions by id_bitacora.
 */
using System;
using System.Collections.Generic;

namespace API_RALMEREL.Models
{
    public partial class bita_cbita_preg_IT_MTO
    {
        public bita_cbita_preg_IT_MTO()
        {
            bita_resp_IT_MTOs = new HashSet<bita_resp_IT_MTO>();
            bita_resp_lim_diarios = new HashSet<bita_resp_lim_diario>();
        }

        public string id { get; set; } = null!;
        public int id_bitacora { get; set; }
        public string? pregunta { get; set; }

        public virtual ICollection<bita_resp_IT_MTO> bita_resp_IT_MTOs { get; set; }
        public virtual ICollection<bita_resp_lim_diario> bita_resp_lim_diarios { get; set; }
    }
}
