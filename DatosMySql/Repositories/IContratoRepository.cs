/*
 * Contract for contract and act data used to build PDFs.
 */
namespace DatosMySql.Repositories;

public interface IContratoRepository
{
    Task<object> GetContratoByPDF(int id);
    Task<object> GetAllContratoByOrdenDeServicio(int idSolicitud);
    Task<object> GetActaByPDF(int idSolicitud);
}
