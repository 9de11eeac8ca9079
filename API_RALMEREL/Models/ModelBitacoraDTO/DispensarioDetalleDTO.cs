/*
 * One detail row with optional numeric fields and start and end times kept as strings that nothing
 * here validates.
 */
namespace API_RALMEREL.Models.ModelBitacoraDTO
{
    public class DispensarioDetalleDTO
    {
        public int id { get; set; }

        public int id_reg_dispensario { get; set; }

        public int? num_dispensario { get; set; }

        public int? posicion_carga { get; set; }

        public string? hora_inicio { get; set; }

        public string? hora_final { get; set; }
    }
}
