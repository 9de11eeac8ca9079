/*
 * Empty repository contract for log data; Program registers BitacoraRepository under it.
 */
namespace DatosMySql.Repositories.BitacorasRepositories;

public interface IBitacoraRepository
{
}
