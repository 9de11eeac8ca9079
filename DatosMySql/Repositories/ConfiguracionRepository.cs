/*
 * Reads the newest row of the revision table through Dapper, on a fresh MySqlConnection built from
 * the injected MySqlConfiguracion and disposed when the method returns.
 */
using Dapper;
using DatosMySql;
using System.Threading.Tasks;


using Entidades;
using MySql.Data.MySqlClient;

namespace DatosMySql.Repositories
{
    public class ConfiguracionRepository : IConfiguracionRepository
    {
        private readonly MySqlConfiguracion _connectionString;
        public ConfiguracionRepository(MySqlConfiguracion connection)
        {
            _connectionString = connection;
        }
        protected MySqlConnection dbConnection()
        {
            return new MySqlConnection(_connectionString.ConnectionString);
        }
        public async Task<Revision> GetRevisionVigente()
        {
            using var connection = dbConnection();
            // The subquery picks the largest id, so the row with the highest id is treated as
            // current; an empty table makes QueryFirstOrDefaultAsync return null.
            string sql = $"SELECT *  FROM revision WHERE id=(SELECT MAX(id) FROM revision);";
            return await connection.QueryFirstOrDefaultAsync<Revision>(sql);
        }

    }
}
