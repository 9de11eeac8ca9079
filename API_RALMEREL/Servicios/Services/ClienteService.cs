/*
 * Service layer over the client repository: each method forwards its arguments unchanged and
 * returns the repository's task, adding no checks, caching or mapping.
 */
using DatosMySql.Repositories;

namespace Servicios.Services;

public interface IClienteService
{
    Task<dynamic> GetEquipos(int idEstacion);
    Task<dynamic> GetEquiposFilter(int idTipo);
    Task<dynamic> GetEstados();
    Task<int> GetNextIDClasificacion();
    Task<int> GetNextIDTipoEquipo();
    Task<dynamic> GetTipoEquipoString();
    Task<dynamic> GetEquipos();
    Task<dynamic> GetEquipos_Programas();
}

public class ClienteService : IClienteService
{
    private readonly IClienteRepository _clienteRepository;

    public ClienteService(IClienteRepository clienteRepository)
    {
        _clienteRepository = clienteRepository;
    }

    /// <summary>
    /// Equipment lookup is offered three ways: by station id, by type id through GetEquiposFilter,
    /// and with no filter through the parameterless overload.
    /// </summary>
    public Task<dynamic> GetEquipos(int idEstacion) => _clienteRepository.GetEquipos(idEstacion);
    public Task<dynamic> GetEquiposFilter(int idTipo) => _clienteRepository.GetEquiposFilter(idTipo);
    public Task<dynamic> GetEstados() => _clienteRepository.GetEstados();
    public Task<int> GetNextIDClasificacion() => _clienteRepository.GetNextIDClasificacion();
    public Task<int> GetNextIDTipoEquipo() => _clienteRepository.GetNextIDTipoEquipo();
    public Task<dynamic> GetTipoEquipoString() => _clienteRepository.GetTipoEquipoString();
    public Task<dynamic> GetEquipos() => _clienteRepository.GetEquipos();
    public Task<dynamic> GetEquipos_Programas() => _clienteRepository.GetEquipos_Programas();
}
