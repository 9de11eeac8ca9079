/*
 * Passes service-request queries to the repository: one request for PDF, all requests sorted by a
 * given key or filtered by client RFC, and single station, client and user lookups. The two list
 * queries also receive the caller's user type and id, which the repository gets unchanged.
 */
using DatosMySql.Repositories;

namespace Servicios.Services;

public interface ISolicitudServicioService
{
    Task<object> GetSolicitudParaPDF(int id);
    Task<object> GetAllSolicitudOrderBy(string orderBy, int tipoUsuario, int idUsuario);
    Task<object> GetAllSolicitudServicioByRFC(string rfc, int tipoUsuario, int idUsuario);
    Task<dynamic> getEstacionByID(int idEstacion);
    Task<object> getClienteByRfc(string rfcCliente);
    Task<object> getUsuarioByID(int idUsuario);
}

public class SolicitudServicioService : ISolicitudServicioService
{
    private readonly ISolicitudServicioRepository _solicitudRepository;

    public SolicitudServicioService(ISolicitudServicioRepository solicitudRepository)
    {
        _solicitudRepository = solicitudRepository;
    }

    public Task<object> GetSolicitudParaPDF(int id) => _solicitudRepository.GetSolicitudParaPDF(id);
    /// <summary>
    /// orderBy is handed to the repository as given; the service neither checks nor maps it.
    /// </summary>
    public Task<object> GetAllSolicitudOrderBy(string orderBy, int tipoUsuario, int idUsuario) => _solicitudRepository.GetAllSolicitudOrderBy(orderBy, tipoUsuario, idUsuario);
    public Task<object> GetAllSolicitudServicioByRFC(string rfc, int tipoUsuario, int idUsuario) => _solicitudRepository.GetAllSolicitudServicioByRFC(rfc, tipoUsuario, idUsuario);
    /// <summary>
    /// getEstacionByID returns dynamic while the repository declares object, which is the same type
    /// at run time.
    /// </summary>
    public Task<dynamic> getEstacionByID(int idEstacion) => _solicitudRepository.getEstacionByID(idEstacion);
    public Task<object> getClienteByRfc(string rfcCliente) => _solicitudRepository.getClienteByRfc(rfcCliente);
    public Task<object> getUsuarioByID(int idUsuario) => _solicitudRepository.getUsuarioByID(idUsuario);
}
