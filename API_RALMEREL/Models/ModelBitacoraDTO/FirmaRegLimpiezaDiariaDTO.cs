/*
 * Form payload carrying firma_encargado as an upload. RegLimpiezaDiarioDTO holds that field as
 * byte[], so the upload must be read into bytes first.
 */
namespace API_RALMEREL.Models.ModelBitacoraDTO
{
    public class FirmaRegLimpiezaDiariaDTO
    {
        public int id { get; set; }

        public string? registro_no_programanda { get; set; }

        public IFormFile? firma_encargado { get; set; }
    }
}
