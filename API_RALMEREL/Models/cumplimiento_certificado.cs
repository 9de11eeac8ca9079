using System.Text.Json.Serialization;

namespace API_RALMEREL.Models
{
    /// <summary>
    /// tabla para guardar los cumplimionetos de un certificado
    /// </summary>
    public partial class cumplimiento_certificado
    {
        public int id { get; set; }
        /// <summary>
        /// id del certificado al cual corresponde el cumplimiento
        /// </summary>
        public int id_certificado { get; set; }
        /// <summary>
        /// id del requerimiento al que corresponde el cumplimiento
        /// </summary>
        public int id_requerimiento { get; set; }
        /// <summary>
        /// indica ei se puede utilizar el cumplimiento('FAVORABLE', 'DESFAVORABLE')
        /// </summary>
        public string? opinion { get; set; }
        /// <summary>
        /// detalle del cumplimiento
        /// </summary>
        public string? detalle { get; set; }
        /// <summary>
        /// elimina el cumplimiento porque no tiene uso
        /// </summary>
        public bool? baja { get; set; }

        /// <summary>
        /// Left out of JSON because certificado serializes its cumplimientos. Following this link
        /// back would make the serializer loop.
        /// </summary>
        [JsonIgnore]
        public virtual certificado id_certificadoNavigation { get; set; } = null!;
        /// <summary>
        /// This navigation is not ignored, so it appears in the JSON output whenever it is loaded.
        /// </summary>
        public virtual crequerimiento id_requerimientoNavigation { get; set; } = null!;
    }
}
