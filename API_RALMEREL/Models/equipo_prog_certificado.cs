using System.Text.Json.Serialization;

namespace API_RALMEREL.Models
{
    /// <summary>
    /// tabla para guardar la informacion de los equipos dentro del certificado
    /// </summary>
    public partial class equipo_prog_certificado
    {
        public int id { get; set; }
        /// <summary>
        /// id del certificado al que corresponde el equipo
        /// </summary>
        public int id_certificado { get; set; }
        /// <summary>
        /// string que contiene toda la informacion del equipo
        /// </summary>
        public string? descripcion_equipo { get; set; }
        public bool? baja { get; set; }

        /// <summary>
        /// Left out of JSON because certificado serializes its equipo_prog_certificados. Following
        /// this link back would loop.
        /// </summary>
        [JsonIgnore]
        public virtual certificado id_certificadoNavigation { get; set; } = null!;
    }
}
