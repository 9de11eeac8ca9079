/*
 * Form payload linking an optional uploaded signature file to an id_bitacora and clasificacion.
 */
namespace API_RALMEREL.Models.ModelBitacoraDTO
{
    public class InsertFirmaRegistro
    {
        public int id { get; set; }

        public int id_bitacora { get; set; }

        /// <summary>
        /// Non-nullable text, unlike the optional firma file.
        /// </summary>
        public string clasificacion { get; set; }

        public IFormFile? firma { get; set; }
    }
}
