using System;
using System.Collections.Generic;

namespace API_RALMEREL.Models
{
    public partial class estacion
    {
        /// <summary>
        /// All eleven collections start empty, so bitacora records, equipment and solicitudes can
        /// be attached to a new estacion before it is saved.
        /// </summary>
        public estacion()
        {
            bita_actualiza_precios = new HashSet<bita_actualiza_precio>();
            bita_bitacora_reg_IT_MTOs = new HashSet<bita_bitacora_reg_IT_MTO>();
            bita_cfirmaAutorizada = new HashSet<bita_cfirmaAutorizadum>();
            bita_cproductos = new HashSet<bita_cproducto>();
            bita_ctecnicos = new HashSet<bita_ctecnico>();
            bita_dispensarios = new HashSet<bita_dispensario>();
            bita_recepcion_productos = new HashSet<bita_recepcion_producto>();
            bita_reg_limpieza_varia = new HashSet<bita_reg_limpieza_varia>();
            bita_reg_mtos = new HashSet<bita_reg_mto>();
            equipos_detalles = new HashSet<equipos_detalle>();
            solicitud_servicios = new HashSet<solicitud_servicio>();
        }

        public int id { get; set; }
        /// <summary>
        /// Codigo interno de la estacion puesto por el cliente
        /// </summary>
        public string? codigo_interno { get; set; }
        /// <summary>
        /// rfc_cliente is the foreign key behind rfc_clienteNavigation. It holds a cliente rfc, not
        /// an id. When it is null, the estacion has no cliente.
        /// </summary>
        public string? rfc_cliente { get; set; }
        /// <summary>
        /// lacre de la estacion, es el codigo de turno para poder acceder a la bitacora
        /// </summary>
        public string? lacre { get; set; }

        /// <summary>
        /// nombre(Razon social) de la estacion
        /// </summary>
        public string? nombre_estacion { get; set; }
        public string? codigo_estacion { get; set; }
        public string? tipo_instalacion { get; set; }
        /// <summary>
        /// Calle donde se encuentra la estacion
        /// </summary>
        public string? calle { get; set; }
        public string? localidad { get; set; }
        public string? municipio { get; set; }
        public string? estado { get; set; }
        public string? cp { get; set; }
        public string? telefono { get; set; }
        public string? email { get; set; }
        public string? persona_contacto { get; set; }
        /// <summary>
        /// Este atributo es para ver si se esta desactivada o activada la estacion, si es true
        /// indicaria que esta desactivada
        /// si es false indicaria que esta activada
        /// </summary>
        public bool baja { get; set; }
        public string? status { get; set; }
        public string? num_int { get; set; }
        public string? num_ext { get; set; }
        public string? colonia { get; set; }
        /// <summary>
        /// Este campo es para notificaciones de la apliación móvil, si son obligatorias deben estar en este campo como 
        /// la falta de un gasto
        /// </summary>
        public string? email_cuenta { get; set; }
        /// <summary>
        ///  El código es designado por el cliente para 
        /// que pueda acceder a la clave propia de ellos 
        /// que le corresponde para sus responsables.
        /// Es el campo de la llave.
        /// </summary>
        public string? clave { get; set; }
        /// <summary>
        /// El código de verificación se envía siempre y 
        /// cuando sea necesario y ayuda a acceder al cliente a su campo de clave, 
        /// su nombre de cuenta que deben tener y no sea modificable.
        /// </summary>
        public string? codigo_verificacion { get; set; }
        public string? salt { get; set; }
        /// <summary>
        /// isActivate is a nullable flag kept separate from baja. This class does not tie the two
        /// together.
        /// </summary>
        public bool? isActivate { get; set; }
        public DateTime? fecha_creacion { get; set; }
        public DateTime? fecha_modificacion { get; set; }
        public string? usuario_modificacion { get; set; }
        public string? estado_string { get; set; }
        public DateTime? ultima_sesion_bitacora { get; set; }

        /// <summary>
        /// Logo que se imprime en la bitacora, null si no tienen.
        /// </summary>
        public byte[]? logo { get; set; }
        public string? email_notificacion { get; set; }

        /// <summary>
        /// Unlike the required navigations on the child tables, this one is nullable.
        /// </summary>
        public virtual cliente? rfc_clienteNavigation { get; set; }
        public virtual ICollection<bita_actualiza_precio> bita_actualiza_precios { get; set; }
        public virtual ICollection<bita_bitacora_reg_IT_MTO> bita_bitacora_reg_IT_MTOs { get; set; }
        public virtual ICollection<bita_cfirmaAutorizadum> bita_cfirmaAutorizada { get; set; }
        public virtual ICollection<bita_cproducto> bita_cproductos { get; set; }
        public virtual ICollection<bita_ctecnico> bita_ctecnicos { get; set; }
        public virtual ICollection<bita_dispensario> bita_dispensarios { get; set; }
        public virtual ICollection<bita_recepcion_producto> bita_recepcion_productos { get; set; }
        public virtual ICollection<bita_reg_limpieza_varia> bita_reg_limpieza_varia { get; set; }
        public virtual ICollection<bita_reg_mto> bita_reg_mtos { get; set; }
        public virtual ICollection<equipos_detalle> equipos_detalles { get; set; }
        public virtual ICollection<solicitud_servicio> solicitud_servicios { get; set; }
    }
}
