/*
 * Passes contract requests to the repository: a contract for PDF by its id, all contracts of one
 * service order, and the act for PDF by request id; results come back untyped as object.
 */
using DatosMySql.Repositories;

namespace Servicios.Services;

public interface IContratoService
{
    Task<object> GetContratoByPDF(int id);
    Task<object> GetAllContratoByOrdenDeServicio(int idSolicitud);
    Task<object> GetActaByPDF(int idSolicitud);
}

public class ContratoService : IContratoService
{
    private readonly IContratoRepository _contratoRepository;

    public ContratoService(IContratoRepository contratoRepository)
    {
        _contratoRepository = contratoRepository;
    }

    public Task<object> GetContratoByPDF(int id) => _contratoRepository.GetContratoByPDF(id);
    public Task<object> GetAllContratoByOrdenDeServicio(int idSolicitud) => _contratoRepository.GetAllContratoByOrdenDeServicio(idSolicitud);
    public Task<object> GetActaByPDF(int idSolicitud) => _contratoRepository.GetActaByPDF(idSolicitud);
}
