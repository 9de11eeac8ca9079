/*
 * Holds one log record with its signers as text and a list of answer DTOs from the
 * Entidades.ModelBitacorasDTO namespace.
 */
using Entidades.ModelBitacorasDTO;

namespace API_RALMEREL.Models.ModelBitacoraDTO
{
    public class BitacoraITNewDTO
    {
        public int id { get; set; }

        public int id_bitacora { get; set; }

        public int? folio { get; set; }

        public DateTime? fecha_operacion { get; set; }

        public string? hora_inicio { get; set; }

        public string? hora_fin { get; set; }

        public string? realizado_por { get; set; }

        /// <summary>
        /// Signatures here are strings, not uploaded files as in the form DTOs.
        /// </summary>
        public string? firma_realiza { get; set; }

        public string? supervisado_por { get; set; }

        public string? firma_supervisa { get; set; }

        /// <summary>
        /// Has no initializer, so it is null unless the caller or serializer sets it.
        /// </summary>
        public IEnumerable<RespuestaITNewDTO>? bita_resp_IT_MTOs { get; set; }
    }
}
