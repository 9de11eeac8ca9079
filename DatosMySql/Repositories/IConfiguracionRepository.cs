/*
 * Member-less contract that Program binds to ConfiguracionRepository per request scope.
 */
namespace DatosMySql.Repositories;

public interface IConfiguracionRepository
{
}
