/*
 * Contract for equipment, state and equipment-type lookups, plus the next ids for classifications
 * and equipment types.
 */
namespace DatosMySql.Repositories;

public interface IClienteRepository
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
