/*
 * One day of a cleaning record: a required day name, a DateOnly date, an optional review time, and
 * supervisado stored as raw bytes. Daily answers hang off it, and their collection starts empty.
 */
using System;
using System.Collections.Generic;

namespace API_RALMEREL.Models
{
    public partial class bita_dias_limpieza
    {
        public bita_dias_limpieza()
        {
            bita_resp_lim_diarios = new HashSet<bita_resp_lim_diario>();
        }

        public int id { get; set; }
        public int id_reg_limpieza { get; set; }
        public string day_name { get; set; } = null!;
        public DateOnly fecha { get; set; }
        public TimeOnly? hora_revision { get; set; }
        public byte[]? supervisado { get; set; }

        public virtual bita_reg_limpieza_varia id_reg_limpiezaNavigation { get; set; } = null!;
        public virtual ICollection<bita_resp_lim_diario> bita_resp_lim_diarios { get; set; }
    }
}
