/*
 * Pairs a numeric format code with an optional document name.
 */
namespace API_RALMEREL.Models
{
    public partial class ccodigoformato
    {
        public int id { get; set; }
        public int codigo { get; set; }
        public string? documento { get; set; }
    }
}
