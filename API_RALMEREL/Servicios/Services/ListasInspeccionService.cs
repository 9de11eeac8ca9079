/*
 * Forwards inspection checklist requests for lists A, B and C to the repository. Each list has
 * three reads: the answers of one section, the list data for a PDF by request and list id, and all
 * answers for a PDF by list id. Only list A has typed results (ListaAByPDF and ListaARespuestas);
 * B and C return object or dynamic.
 */
using DatosMySql.Repositories;
using Entidades.ModelCertificadoDTO;

namespace Servicios.Services;

public interface IListasInspeccionService
{
    Task<object> GetListaARespuestasBySeccion(int idLista, int idSeccion);
    Task<ListaAByPDF> GetListaAByPDF(int idSolicitud, int idLista);
    Task<IEnumerable<ListaARespuestas>> GetListaARespuestasByPDF(int idLista);
    Task<object> GetListaBRespuestasBySeccion(int idLista, int idSeccion);
    /// <summary>
    /// The repository returns Task&lt;object&gt; here; it converts to Task&lt;dynamic&gt; because
    /// object and dynamic are the same type at run time, so callers get late-bound member access.
    /// </summary>
    Task<dynamic> GetListaB_ByPDF(int idSolicitud, int idLista);
    Task<object> GetListaB_RespuestasByPDF(int idLista);
    Task<object> GetListaC_RespuestasBySeccion(int idLista, int idSeccion);
    Task<dynamic> GetListaC_ByPDF(int idSolicitud, int idLista);
    Task<object> GetListaC_RespuestasByPDF(int idLista);
}

public class ListasInspeccionService : IListasInspeccionService
{
    private readonly IListasInspeccionRepository _listasRepository;

    public ListasInspeccionService(IListasInspeccionRepository listasRepository)
    {
        _listasRepository = listasRepository;
    }

    public Task<object> GetListaARespuestasBySeccion(int idLista, int idSeccion) => _listasRepository.GetListaARespuestasBySeccion(idLista, idSeccion);
    public Task<ListaAByPDF> GetListaAByPDF(int idSolicitud, int idLista) => _listasRepository.GetListaAByPDF(idSolicitud, idLista);
    public Task<IEnumerable<ListaARespuestas>> GetListaARespuestasByPDF(int idLista) => _listasRepository.GetListaARespuestasByPDF(idLista);
    public Task<object> GetListaBRespuestasBySeccion(int idLista, int idSeccion) => _listasRepository.GetListaBRespuestasBySeccion(idLista, idSeccion);
    public Task<dynamic> GetListaB_ByPDF(int idSolicitud, int idLista) => _listasRepository.GetListaB_ByPDF(idSolicitud, idLista);
    public Task<object> GetListaB_RespuestasByPDF(int idLista) => _listasRepository.GetListaB_RespuestasByPDF(idLista);
    public Task<object> GetListaC_RespuestasBySeccion(int idLista, int idSeccion) => _listasRepository.GetListaC_RespuestasBySeccion(idLista, idSeccion);
    public Task<dynamic> GetListaC_ByPDF(int idSolicitud, int idLista) => _listasRepository.GetListaC_ByPDF(idSolicitud, idLista);
    public Task<object> GetListaC_RespuestasByPDF(int idLista) => _listasRepository.GetListaC_RespuestasByPDF(idLista);
}
