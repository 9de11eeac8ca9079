/*
 * One unloading line of a reception record: which catalog product (id_producto), the litres and
 * the invoice or delivery reference as free text, and the start and end times.
 */
using System;

namespace API_RALMEREL.Models
{
    public partial class bita_recepcion_producto_detalle
    {
        public int id { get; set; }
        public int id_recepcion { get; set; }
        public int id_producto { get; set; }
        public string? litros { get; set; }
        public string? fac_rem { get; set; }
        public TimeOnly? hora_inicio { get; set; }
        public TimeOnly? hora_fin { get; set; }

        public virtual bita_cproducto id_productoNavigation { get; set; } = null!;
        public virtual bita_recepcion_producto id_recepcionNavigation { get; set; } = null!;
    }
}
