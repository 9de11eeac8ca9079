/*
 * Form payload for one test result: company, technician, acre_ema and report as text, date and
 * times as strings, plus an uploaded firma_responsable file.
 */
namespace API_RALMEREL.Models.ModelBitacoraDTO
{
    public class ResultPruebaHermeDTO
    {
        public int id { get; set; }

        public int id_reg_mto { get; set; }

        public int id_bitacora { get; set; }

        /// <summary>
        /// The date arrives as a string here, with no parsing or format check.
        /// </summary>
        public string fecha_operacion { get; set; }

        public string empresa_realiza { get; set; }

        public string tecnico_realiza { get; set; }

        public string acre_ema { get; set; }

        public string informe { get; set; }

        public string hora_inicio { get; set; }

        public string hora_final { get; set; }

        public IFormFile? firma_responsable { get; set; }
    }
}
