/*
 * Contract for the log services. Every method returns Task<object>. Technician directory input
 * arrives as a raw JsonElement, while signature directory input arrives as a typed DTO. Both
 * directory queries take an entity instance as the filter.
 */
using API_RALMEREL.Models;
using API_RALMEREL.Models.ModelBitacoraDTO;
using System.Text.Json;

namespace API_RALMEREL.Bitacoras
{
    public interface IBitacorasServices
    {
        Task<object> GetCodigoVerificacion(string email);
        Task<object> GetCodigoVerificacionPassword(string email);
        Task<object> CreateDirectorioTecnico(JsonElement obj, int idEstacion);
        Task<object> CreateDirectorioFirma(DirectorioFirmasDTO obj, int idEstacion);
        Task<object> GetDirectorioFirmas(bita_cfirmaAutorizadum obj);
        Task<object> GetDirectorioTecnicos(bita_ctecnico obj);
    }
}
