/*
 * Keeps the configuration repository taken from dependency injection; the interface it implements
 * declares no members.
 */
using DatosMySql.Repositories;

namespace Servicios.Services;

public interface IConfiguracionService
{
}

public class ConfiguracionService : IConfiguracionService
{
    private readonly IConfiguracionRepository _configuracionRepository;

    public ConfiguracionService(IConfiguracionRepository configuracionRepository)
    {
        _configuracionRepository = configuracionRepository;
    }
}
