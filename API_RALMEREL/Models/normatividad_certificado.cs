/*
 * One normativa entry attached to a certificado through id_certificado, with an optional baja
 * flag.
 */
#nullable disable

namespace API_RALMEREL.Models
{
    public class normatividad_certificado
    {
        public int id { get; set; }
        public int id_certificado { get; set; }
        public string normativa { get; set; }
        /// <summary>
        /// bool?, so null stays distinct from false.
        /// </summary>
        public bool? baja { get; set; }

        public virtual certificado id_certificadoNavigation { get; set; }
    }
}
