/*
 * Form payload for one signature directory entry: a name, its uploaded firma file, an optional
 * clasificacion and an optional baja flag.
 */
namespace API_RALMEREL.Models.ModelBitacoraDTO
{
    public class DirectorioFirmasDTO
    {
        public int id { get; set; }

        public int? id_bitacora { get; set; }

        public string? clasificacion { get; set; }

        public string? nombre { get; set; }

        public IFormFile? firma { get; set; }

        public bool? baja { get; set; }
    }
}
