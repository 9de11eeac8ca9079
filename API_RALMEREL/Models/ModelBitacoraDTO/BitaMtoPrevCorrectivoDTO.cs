/*
 * Form payload for one log entry: names, times as strings, two uploaded signatures and a nested
 * checklist object of yes/no items.
 */
namespace API_RALMEREL.Models.ModelBitacoraDTO
{
    public class BitaMtoPrevCorrectivoDTO
    {
        public int id { get; set; }

        public int? id_bitacora { get; set; }

        public DateTime fecha_operacion { get; set; }

        public string? hora_inicio { get; set; }

        /// <summary>
        /// Unlike hora_inicio, this is non-nullable. With nullable reference types enabled, MVC
        /// validation treats it as required.
        /// </summary>
        public string hora_final { get; set; }

        public string? desc_actividad { get; set; }

        public string? nombre_realiza { get; set; }

        public IFormFile? firma_realiza { get; set; }

        public string? nombre_supervisa { get; set; }

        public IFormFile? firma_supervisa { get; set; }

        public string? clasificacion { get; set; }
        /// <summary>
        /// The nested checklist binds from form keys prefixed with this property name, e.g.
        /// bita_cpreg_mto_preventivo.casco.
        /// </summary>
        public virtual PregMtoPrevCorrectivo bita_cpreg_mto_preventivo { get; set; }
    }

    /// <summary>
    /// Each checklist item is bool?, so an item left out of the request stays null instead of
    /// reading as false. otro holds free text.
    /// </summary>
    public class PregMtoPrevCorrectivo
    {
        public int id { get; set; }

        public int id_reg_mto { get; set; }

        public bool? guante { get; set; }

        public bool? chaleco { get; set; }

        public bool? casco { get; set; }

        public bool? extintor { get; set; }

        public bool? arnes { get; set; }

        public bool? biombos { get; set; }

        public bool? lentes { get; set; }

        public string? otro { get; set; }
    }
}
