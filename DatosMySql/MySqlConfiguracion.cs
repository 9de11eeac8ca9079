/*
 * Holds the connection string repositories use to open MySQL connections.
 */
namespace DatosMySql;

public class MySqlConfiguracion
{
    public string ConnectionString { get; set; }

    public MySqlConfiguracion(string connectionString)
    {
        ConnectionString = connectionString;
    }
}
