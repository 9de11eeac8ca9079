/*
 * Per-station product catalog entry with a nullable baja flag. Reception detail rows reference it,
 * and that collection starts empty on construction.
 */
using System.Collections.Generic;

namespace API_RALMEREL.Models
{
    public partial class bita_cproducto
    {
        public bita_cproducto()
        {
            bita_recepcion_producto_detalles = new HashSet<bita_recepcion_producto_detalle>();
        }

        public int id { get; set; }
        public int id_estacion { get; set; }
        public string? producto { get; set; }
        public bool? baja { get; set; }

        public virtual estacion id_estacionNavigation { get; set; } = null!;
        public virtual ICollection<bita_recepcion_producto_detalle> bita_recepcion_producto_detalles { get; set; }
    }
}
