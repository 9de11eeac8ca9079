using System.Collections.Generic;

namespace API_RALMEREL.Models
{
    /// <summary>
    /// Inspector
    /// </summary>
    public partial class inspector
    {
        /// <summary>
        /// acta_recepcion and listas_inspeccion each refer to an inspector twice, once for
        /// informaticos and once for medicion. Each pair therefore needs two inverse collections,
        /// and the same inspector can appear in both.
        /// </summary>
        public inspector()
        {
            acta_recepcioninspector_informaticosNavigations = new HashSet<acta_recepcion>();
            acta_recepcioninspector_medicionNavigations = new HashSet<acta_recepcion>();
            listas_inspeccioninspector_informaticosNavigations = new HashSet<listas_inspeccion>();
            listas_inspeccioninspector_medicionNavigations = new HashSet<listas_inspeccion>();
            solicitud_servicios = new HashSet<solicitud_servicio>();
        }

        ///<summary>
        ///Identificador del inspector
        ///</summary>
        public int id { get; set; }

        /// <summary>
        /// rfc del inspector 
        /// </summary>
        public string? rfc { get; set; }

        /// <summary>
        /// nombre completo, no se incluyen apellidos
        /// </summary>
        public string? nombre { get; set; }

        /// <summary>
        /// credencial de acreditacion ante la secretaria de economia
        /// </summary>
        public string? credencial { get; set; }

        /// <summary>
        /// Bandera para saber si el inspector esta eliminado
        /// </summary>
        public bool baja { get; set; }

        public virtual ICollection<acta_recepcion> acta_recepcioninspector_informaticosNavigations { get; set; }
        public virtual ICollection<acta_recepcion> acta_recepcioninspector_medicionNavigations { get; set; }
        public virtual ICollection<listas_inspeccion> listas_inspeccioninspector_informaticosNavigations { get; set; }
        public virtual ICollection<listas_inspeccion> listas_inspeccioninspector_medicionNavigations { get; set; }
        public virtual ICollection<solicitud_servicio> solicitud_servicios { get; set; }
    }
}
