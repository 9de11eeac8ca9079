/*
 * Technician directory entry, optionally tied to a station and log type, with name and phone.
 * GetDirectorioTecnicos takes it as its filter.
 */
namespace API_RALMEREL.Models
{
    public partial class bita_ctecnico
    {
        public int id { get; set; }
        public int? id_estacion { get; set; }
        public int? id_bitacora { get; set; }
        public string? clasificacion { get; set; }
        public string? nombre { get; set; }
        public string? telefono { get; set; }
        public bool? baja { get; set; }

        public virtual bita_cbitacora? id_bitacoraNavigation { get; set; }
        public virtual estacion? id_estacionNavigation { get; set; }
    }
}
