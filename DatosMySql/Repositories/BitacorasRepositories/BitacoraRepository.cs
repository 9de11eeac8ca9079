/*
 * Holds the injected MySqlConfiguracion and, through dbConnection, gives each caller a new
 * MySqlConnection built from its ConnectionString.
 */
using Dapper;
using DatosMySql;

using MySql.Data.MySqlClient;

namespace DatosMySql.Repositories.BitacorasRepositories
{
    public class BitacoraRepository : IBitacoraRepository
    {
        private readonly MySqlConfiguracion _connectionString;
        public BitacoraRepository(MySqlConfiguracion connection)
        {
            _connectionString = connection;
        }
        protected MySqlConnection dbConnection()
        {
            return new MySqlConnection(_connectionString.ConnectionString);
        }
    }
}
