/*
 * Thin service that passes certificate PDF requests for a request and certificate id pair to the
 * repository; the repository's Task<object> fits Task<dynamic> because both are the same type at
 * run time.
 */
using DatosMySql.Repositories;

namespace Servicios.Services;

public interface ICertificadoService
{
    Task<dynamic> GetCertificadoPDF(int idSol, int idCer);
}

public class CertificadoService : ICertificadoService
{
    private readonly ICertificadoRepository _certificadoRepository;

    public CertificadoService(ICertificadoRepository certificadoRepository)
    {
        _certificadoRepository = certificadoRepository;
    }

    public Task<dynamic> GetCertificadoPDF(int idSol, int idCer) => _certificadoRepository.GetCertificadoPDF(idSol, idCer);
}
