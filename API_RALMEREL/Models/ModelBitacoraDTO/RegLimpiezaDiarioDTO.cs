/*
 * Three-level shape: the header holds a list of DiasLimpieza, and each day holds a list of
 * RespuestasLimpieza answers. Every constructor starts its list empty, so a fresh tree can be
 * filled without null checks.
 */
namespace API_RALMEREL.Models.ModelBitacoraDTO
{
    public class RegLimpiezaDiarioDTO
    {
        public RegLimpiezaDiarioDTO()
        {
            dias = new List<DiasLimpieza>();
        }

        public int id { get; set; }

        public int id_bitacora { get; set; }

        public int folio { get; set; }

        public DateTime fecha_creacion { get; set; }

        public DateTime? fecha_operacion { get; set; }

        public DateTime? fecha_final { get; set; }

        /// <summary>
        /// Signature bytes; the standard JSON serializers write a byte[] as a Base64 string.
        /// </summary>
        public byte[]? firma_encargado { get; set; }

        public string? registro_no_programado { get; set; }

        public DateTime? modificacion { get; set; }
        public IEnumerable<DiasLimpieza> dias { get; set; }
    }

    /// <summary>
    /// A day carries its date as DateOnly with no time part, an optional TimeOnly review time and
    /// optional signature bytes.
    /// </summary>
    public class DiasLimpieza
    {
        public DiasLimpieza()
        {
            respuestas = new List<RespuestasLimpieza>();
        }
        public int id { get; set; }
        public int id_reg_limpieza { get; set; }
        public string day_name { get; set; }
        /// <summary>
        /// DateOnly and TimeOnly keep date and time apart, so no time zone or midnight component
        /// travels with fecha.
        /// </summary>
        public DateOnly fecha { get; set; }
        public TimeOnly? hora_revision { get; set; }
        public byte[]? supervisado { get; set; }
        public IEnumerable<RespuestasLimpieza> respuestas { get; set; }
    }

    public class RespuestasLimpieza
    {
        public int id { get; set; }
        public int id_dia { get; set; }
        public string id_pregunta { get; set; }
        public string pregunta { get; set; }
        /// <summary>
        /// Non-nullable, so a missing answer reads as false.
        /// </summary>
        public bool respuesta { get; set; }
    }
}
