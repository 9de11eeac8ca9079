/*
 * Catalog row that maps a postal code to its state, municipality and locality codes.
 */
namespace API_RALMEREL.Models
{
    public partial class ccodigopostal
    {
        public int id { get; set; }
        /// <summary>
        /// Because the postal code is kept as a string, leading zeros are not lost as they would be
        /// in an int.
        /// </summary>
        public string? c_CodigoPostal { get; set; }
        public string? c_Estado { get; set; }
        public string? c_Municipio { get; set; }
        public string? c_Localidad { get; set; }
    }
}
