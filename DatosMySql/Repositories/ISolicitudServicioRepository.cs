/*
 * Data contract for service requests and the related station, client and user lookups; every
 * method returns its result untyped as object.
 */
namespace DatosMySql.Repositories;

public interface ISolicitudServicioRepository
{
    Task<object> GetSolicitudParaPDF(int id);
    Task<object> GetAllSolicitudOrderBy(string orderBy, int tipoUsuario, int idUsuario);
    Task<object> GetAllSolicitudServicioByRFC(string rfc, int tipoUsuario, int idUsuario);
    Task<object> getEstacionByID(int idEstacion);
    Task<object> getClienteByRfc(string rfcCliente);
    Task<object> getUsuarioByID(int idUsuario);
}
