/*
 * One tank test result: num_tanque, producto, capacidad, resultado and pared_tanque held as
 * strings, next to two required dates.
 */
namespace API_RALMEREL.Models.ModelBitacoraDTO
{
    public class ResultPruebaTanqueDTO
    {
        public int id { get; set; }

        public int id_reg_mto { get; set; }

        public int id_bitacora { get; set; }

        public DateTime fecha_creacion { get; set; }

        public DateTime fecha_operacion { get; set; }

        public string num_tanque { get; set; }

        public string producto { get; set; }

        /// <summary>
        /// capacidad is text, so units and numeric format are not enforced here.
        /// </summary>
        public string capacidad { get; set; }

        public string resultado { get; set; }

        public string pared_tanque { get; set; }
    }
}
