/*
 * Form payload carrying a single optional uploaded image.
 */
using Microsoft.AspNetCore.Http;
using System.ComponentModel.DataAnnotations.Schema;

namespace API_RALMEREL.Models.ModelBitacoraDTO
{
    public class SoloUnaImagenDTO
    {
        public IFormFile? imagen { get; set; }
    }
}
