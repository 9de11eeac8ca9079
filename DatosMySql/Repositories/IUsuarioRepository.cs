/*
 * Contract for finding a user by user name and password.
 */
using Entidades;

namespace DatosMySql.Repositories;

public interface IUsuarioRepository
{
    Task<Usuario> GetUsuario(string user, string password);
}
