/*
 * Entity for one product reception and unloading record of a station and log type: yes/no safety
 * checks, two seal numbers, the driver's name and signature, remarks, an authorizing signature,
 * and one detail line per product unloaded.
 */
using System;
using System.Collections.Generic;

namespace API_RALMEREL.Models
{
    public partial class bita_recepcion_producto
    {
        public bita_recepcion_producto()
        {
            // An empty set from the start means a new record can take detail lines at once; each
            // line points back to its record through id_recepcion.
            bita_recepcion_producto_detalles = new HashSet<bita_recepcion_producto_detalle>();
        }

        public int id { get; set; }
        public int id_estacion { get; set; }
        public int id_bitacora { get; set; }
        public int? folio { get; set; }
        public DateTime fecha_creacion { get; set; }
        public DateTime? modificacion { get; set; }
        public bool? guantes { get; set; }
        public bool? tierra_fisica { get; set; }
        public bool? extintores { get; set; }
        public bool? calzas { get; set; }
        public bool? biombos { get; set; }
        public string? num_sello_1 { get; set; }
        public string? num_sello_2 { get; set; }
        public string? nombre_chofer { get; set; }
        public byte[]? firma_chofer { get; set; }
        public string? observaciones { get; set; }
        public byte[]? firma_autoriza { get; set; }

        public virtual bita_cbitacora id_bitacoraNavigation { get; set; } = null!;
        public virtual estacion id_estacionNavigation { get; set; } = null!;
        public virtual ICollection<bita_recepcion_producto_detalle> bita_recepcion_producto_detalles { get; set; }
    }
}
