namespace API_RALMEREL.Models
{
    public partial class equipos_detalle
    {
        /// <summary>
        /// Equipment installed at one estacion. id_estacion and id_tipo are both required. baja is
        /// nullable, so a baja == false filter skips rows where it is null.
        /// </summary>
        public int id { get; set; }
        /// <summary>
        /// Sirve para relacionar el equipo 
        /// </summary>
        public int id_estacion { get; set; }
        /// <summary>
        /// Si el equipo esta dado de baja
        /// </summary>
        public bool? baja { get; set; }
        public string? clave_sat { get; set; }
        public string? descripcion { get; set; }
        public string? marca { get; set; }
        public string? modelo { get; set; }
        public string? nserie { get; set; }
        /// <summary>
        /// cantidad total de producto del equipo (TINACO, Dispensario, Bomba Tipo P, etc)
        /// </summary>
        public string? capacidad { get; set; }
        /// <summary>
        /// Solo se llena si es dispensario
        /// </summary>
        public string? producto_manejado { get; set; }
        /// <summary>
        /// si existe la interfaz, indica la version de la interfaz
        /// </summary>
        public string? version_interfaz { get; set; }
        /// <summary>
        /// sirve para identificar el equipo si es un 
        ///'TINACO'
        ///'DISPENSARIO'
        ///'BOMBA PROGRABLE'
        ///o cualquer otro equipo
        /// </summary>
        public string? identificador { get; set; }
        public int id_tipo { get; set; }


        public virtual estacion id_estacionNavigation { get; set; } = null!;
        public virtual cequipo_tipo id_tipoNavigation { get; set; } = null!;
    }
}
