/*
 * User type catalog row; its usuarios collection holds the users that point to it through id_tipo.
 */
using System.Collections.Generic;

#nullable disable

namespace API_RALMEREL.Models
{
    public class tipo_usuario
    {
        public tipo_usuario()
        {
            usuarios = new HashSet<usuario>();
        }

        public int id { get; set; }
        public string tipo { get; set; }
        /// <summary>
        /// Non-nullable, so a new row defaults to false.
        /// </summary>
        public bool baja { get; set; }

        public virtual ICollection<usuario> usuarios { get; set; }
    }
}
