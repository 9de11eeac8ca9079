/*
 * Reads and writes usuario rows. It looks a user up by name and password, inserts new users,
 * updates profile fields, sets the baja flag and changes the password. Each operation runs on its
 * own fresh connection from dbConnection. The update methods return true when the affected-row
 * count is above zero.
 */
using System.Threading.Tasks;
using Dapper;
using DatosMySql;
using Entidades;
using MySql.Data.MySqlClient;

namespace DatosMySql.Repositories
{
    public class UsuarioRepository : IUsuarioRepository
    {
        public MySqlConfiguracion _connectionString;
        public UsuarioRepository(MySqlConfiguracion mySqlConfiguracion)
        {
            _connectionString = mySqlConfiguracion;
        }

        protected MySqlConnection dbConnection()
        {
            return new MySqlConnection(_connectionString.ConnectionString);
        }

        public async Task<Usuario> GetUsuario(string user, string password)
        {
            using var connection = dbConnection();
            // Both nom_usuario and password must equal the given values as stored; no match gives
            // null.
            var sql = $"SELECT * FROM usuario WHERE nom_usuario=@user and password=@password";
            return await connection.QueryFirstOrDefaultAsync<Usuario>(sql, new { user,password});
        }

        public async Task<int> InsertUser(Usuario usuario)
        {
            using var connection = dbConnection();
            // Both statements run in one command on one connection, which LAST_INSERT_ID needs
            // because it reports the id generated on that same connection. baja starts at 0 for
            // every new user.
            var sql = "INSERT INTO usuario(nombre,nom_usuario,email,password,id_tipo,baja) VALUES(@nombre,@nom_usuario,@email,@password,@id_tipo,0); SELECT LAST_INSERT_ID();";
            // QuerySingleAsync expects exactly one row back, the new id, and throws otherwise.
            return await connection.QuerySingleAsync<int>(sql, new { usuario.nombre,usuario.nom_usuario,usuario.email,usuario.password,usuario.id_tipo });
        }

        public async Task<bool> UpdateUser(Usuario usuario)
        {
            using var connection = dbConnection();
            // Leaves password and baja untouched; in this class those change only through
            // UpdatePassword and DisableUser.
            var sql = @"UPDATE usuario SET nombre=@nombre,nom_usuario=@nom_usuario,email=@email,id_tipo=@id_tipo WHERE id=@id";
            return (await connection.ExecuteAsync(sql, new { usuario.nombre, usuario.nom_usuario, usuario.email, usuario.id_tipo, usuario.id })) > 0;
        }
        //dar de baja a usuario
        public async Task<bool> DisableUser(int id)
        {
             using var connection = dbConnection();
            // The row is kept and only flagged. The method returns false when no usuario has this
            // id.
            var sql = @"UPDATE usuario SET baja=1 WHERE id=@id";
            return (await connection.ExecuteAsync(sql, new { id })) > 0;
        }

        public async Task<bool> UpdatePassword(int id, string password)
        {
            using var connection = dbConnection();
            var     sql = @"UPDATE usuario SET password=@password WHERE id=@id";
            return (await connection.ExecuteAsync(sql, new {id,password})) > 0;
        }
    }
}
