/*
 * Data contract for checklists A, B and C: the answers of one section, the list data for a PDF,
 * and all answers for a PDF. Only list A is typed; B and C return object.
 */
using Entidades.ModelCertificadoDTO;

namespace DatosMySql.Repositories;

public interface IListasInspeccionRepository
{
    Task<object> GetListaARespuestasBySeccion(int idLista, int idSeccion);
    Task<ListaAByPDF> GetListaAByPDF(int idSolicitud, int idLista);
    Task<IEnumerable<ListaARespuestas>> GetListaARespuestasByPDF(int idLista);
    Task<object> GetListaBRespuestasBySeccion(int idLista, int idSeccion);
    Task<object> GetListaB_ByPDF(int idSolicitud, int idLista);
    Task<object> GetListaB_RespuestasByPDF(int idLista);
    Task<object> GetListaC_RespuestasBySeccion(int idLista, int idSeccion);
    Task<object> GetListaC_ByPDF(int idSolicitud, int idLista);
    Task<object> GetListaC_RespuestasByPDF(int idLista);
}
