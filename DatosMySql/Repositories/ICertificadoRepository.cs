/*
 * Contract for fetching certificate PDF data by request and certificate id.
 */
namespace DatosMySql.Repositories;

public interface ICertificadoRepository
{
    Task<object> GetCertificadoPDF(int idSol, int idCer);
}
