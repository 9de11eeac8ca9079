/*
 * Preventive maintenance checklist tied to a maintenance record. Each item is a nullable bool, so
 * unanswered differs from false, and otro holds free text.
 */
namespace API_RALMEREL.Models
{
    public partial class bita_cpreg_mto_preventivo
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

        public virtual bita_reg_mto id_reg_mtoNavigation { get; set; } = null!;
    }
}
