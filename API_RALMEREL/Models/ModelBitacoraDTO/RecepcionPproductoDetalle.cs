/*
 * One detail row pairing an id_producto with litros and fac_rem text and with required start and
 * end time strings.
 */
namespace API_RALMEREL.Models.ModelBitacoraDTO
{
    public class RecepcionPproductoDetalle
    {
        public int id { get; set; }

        public int id_recepcion { get; set; }

        public int id_producto { get; set; }

        /// <summary>
        /// litros is a string, so nothing here ensures it is numeric.
        /// </summary>
        public string? litros { get; set; }

        public string? fac_rem { get; set; }

        public string hora_inicio { get; set; }

        public string hora_fin { get; set; }
    }
}
