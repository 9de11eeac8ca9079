/*
 * Looks up a user by user name and password through the repository, passing both strings unchanged
 * and returning its Usuario result.
 */
using DatosMySql.Repositories;
using Entidades;

namespace Servicios.Services;

public interface IUsuarioService
{
    Task<Usuario> GetUsuario(string user, string password);
}

public class UsuarioService : IUsuarioService
{
    private readonly IUsuarioRepository _usuarioRepository;

    public UsuarioService(IUsuarioRepository usuarioRepository)
    {
        _usuarioRepository = usuarioRepository;
    }

    public Task<Usuario> GetUsuario(string user, string password) => _usuarioRepository.GetUsuario(user, password);
}
