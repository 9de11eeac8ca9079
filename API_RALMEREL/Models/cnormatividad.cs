namespace API_RALMEREL.Models
{
    public partial class cnormatividad
    {
        /// <summary>
        /// baja is nullable, so a baja == false filter skips rows where baja is null.
        /// </summary>
        public int id { get; set; }
        /// <summary>
        /// Normatividad que se utilizara
        /// </summary>
        public string? normatividad { get; set; }
        /// <summary>
        /// sirve para indicar que la normatividad esta desactivada
        /// </summary>
        public bool? baja { get; set; }
    }
}
