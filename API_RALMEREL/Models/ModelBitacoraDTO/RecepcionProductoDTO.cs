/*
 * Record holding yes/no checklist items, seal numbers, chofer and authorizer signatures as
 * strings, and a collection of RecepcionPproductoDetalle rows.
 */
namespace API_RALMEREL.Models.ModelBitacoraDTO
{
    public class RecepcionProductoDTO
    {
        /// <summary>
        /// The collection starts as an empty List. The property is typed IEnumerable, though, so
        /// adding rows means replacing it or casting back to List.
        /// </summary>
        public RecepcionProductoDTO()
        {
            bita_recepcion_producto_detalles = new List<RecepcionPproductoDetalle>();
        }
        public int id { get; set; }

        public int id_estacion { get; set; }

        public int id_bitacora { get; set; }

        public int? folio { get; set; }

        public DateTime fecha_creacion { get; set; }

        public DateTime? modificacion { get; set; }

        /// <summary>
        /// Checklist items are bool?, so an unanswered item stays null instead of false.
        /// </summary>
        public bool? guantes { get; set; }

        public bool? tierra_fisica { get; set; }

        public bool? extintores { get; set; }

        public bool? calzas { get; set; }

        public bool? biombos { get; set; }

        public string? num_sello_1 { get; set; }

        public string? num_sello_2 { get; set; }

        public string? nombre_chofer { get; set; }

        public string? firma_chofer { get; set; }

        public string? observaciones { get; set; }
        public string? firma_autoriza { get; set; }
        public virtual IEnumerable<RecepcionPproductoDetalle> bita_recepcion_producto_detalles { get; set; }
    }
}
