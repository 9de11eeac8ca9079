/*
 * One timed line of a dispenser record, tied to its parent by id_reg_dispensario: a dispenser
 * number, a loading position and start and end times of day.
 */
using System;

namespace API_RALMEREL.Models
{
    public partial class bita_dispensario_detalle
    {
        public int id { get; set; }
        public int id_reg_dispensario { get; set; }
        public int? num_dispensario { get; set; }
        public int? posicion_carga { get; set; }
        public TimeOnly? hora_inicio { get; set; }
        public TimeOnly? hora_final { get; set; }

        public virtual bita_dispensario id_reg_dispensarioNavigation { get; set; } = null!;
    }
}
