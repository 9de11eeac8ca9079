namespace API_RALMEREL.Models
{
    public partial class cequipo
    {
        /// <summary>
        /// baja is nullable. A null value matches neither a baja == true filter nor a baja == false
        /// filter.
        /// </summary>
        public int id { get; set; }
        /// <summary>
        /// Every equipo must refer to an existing cequipo_tipo.
        /// </summary>
        public int id_tipo { get; set; }
        public string? descripcion { get; set; }
        public string? marca { get; set; }
        public string? modelo { get; set; }
        public string? nserie { get; set; }
        public string? capacidad { get; set; }
        public string? producto_manejado { get; set; }
        public string? version_interfas { get; set; }
        /// <summary>
        /// Sirve para aparezcan cuando es de baja, esta en el formato original, mas no en el servidor
        /// </summary>
        public bool? baja { get; set; }
        /// <summary>
        /// campo agregado para identificar el equipo, mas no en el formato original
        /// </summary>
        public string? identificador { get; set; }

        public virtual cequipo_tipo id_tipoNavigation { get; set; } = null!;
    }
}
