/*
 * EF Core catalog entity for a log type: a required clave_bita, an optional name and
 * classification, and a nullable baja flag. It is the principal end of eight dependent
 * collections.
 */
using System;
using System.Collections.Generic;

namespace API_RALMEREL.Models
{
    public partial class bita_cbitacora
    {
        /// <summary>
        /// Each collection starts as an empty HashSet, so adding to or counting a fresh instance
        /// never meets null.
        /// </summary>
        public bita_cbitacora()
        {
            bita_actualiza_precios = new HashSet<bita_actualiza_precio>();
            bita_bitacora_reg_IT_MTOs = new HashSet<bita_bitacora_reg_IT_MTO>();
            bita_cfirmaAutorizada = new HashSet<bita_cfirmaAutorizadum>();
            bita_ctecnicos = new HashSet<bita_ctecnico>();
            bita_dispensarios = new HashSet<bita_dispensario>();
            bita_recepcion_productos = new HashSet<bita_recepcion_producto>();
            bita_reg_limpieza_varia = new HashSet<bita_reg_limpieza_varia>();
            bita_reg_mtos = new HashSet<bita_reg_mto>();
        }

        /// <summary>
        /// Every dependent's id_bitacora refers to this value. For example, TrabajoServices
        /// restarts folio numbering for each value within a station.
        /// </summary>
        public int id { get; set; }
        public string clave_bita { get; set; } = null!;
        public string? nom_bita { get; set; }
        public string? clasificacion { get; set; }
        public bool? baja { get; set; }

        public virtual ICollection<bita_actualiza_precio> bita_actualiza_precios { get; set; }
        public virtual ICollection<bita_bitacora_reg_IT_MTO> bita_bitacora_reg_IT_MTOs { get; set; }
        public virtual ICollection<bita_cfirmaAutorizadum> bita_cfirmaAutorizada { get; set; }
        public virtual ICollection<bita_ctecnico> bita_ctecnicos { get; set; }
        public virtual ICollection<bita_dispensario> bita_dispensarios { get; set; }
        public virtual ICollection<bita_recepcion_producto> bita_recepcion_productos { get; set; }
        public virtual ICollection<bita_reg_limpieza_varia> bita_reg_limpieza_varia { get; set; }
        public virtual ICollection<bita_reg_mto> bita_reg_mtos { get; set; }
    }
}
