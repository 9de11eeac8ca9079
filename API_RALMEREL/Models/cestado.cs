/*
 * Catalog row that pairs a state code with the state name.
 */
namespace API_RALMEREL.Models
{
    public partial class cestado
    {
        public int id { get; set; }
        public string? c_Estado { get; set; }
        public string? estado { get; set; }
    }
}
