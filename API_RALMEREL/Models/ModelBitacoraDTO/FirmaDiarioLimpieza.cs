/*
 * Form payload attaching an uploaded supervisado file and a hora_revision string to the record
 * given by id_reg_limpieza.
 */
namespace API_RALMEREL.Models.ModelBitacoraDTO
{
    public class FirmaDiarioLimpieza
    {
        public int id { get; set; }

        public int id_reg_limpieza { get; set; }

        public string? hora_revision { get; set; }

        public IFormFile? supervisado { get; set; }
    }
}
