/*
 * Minimal request pairing an id_bitacora with its clasificacion text.
 */
namespace API_RALMEREL.Models.ModelBitacoraDTO
{
    public class CreateBitacoraDTO
    {
        public int id_bitacora { get; set; }
        public string clasificacion { get; set; }
    }
}
