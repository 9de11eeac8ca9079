/*
 * Queries service requests (solicitud_servicio) with their estacion, cliente, inspector, empresa
 * and revision, plus single-row lookups in related tables. Each method opens a fresh connection
 * through dbConnection and disposes it when it returns. The two list queries build their SQL in
 * pieces. With tipoUsuario 3, rows are limited to the caller's own requests and the
 * last-modification columns are left out; any other type sees all matching requests with those
 * columns. Values travel as Dapper parameters, and only fixed text and the asc/desc keyword are
 * concatenated.
 */
using Dapper;
using DatosMySql;
using MySql.Data.MySqlClient;
using System.Threading.Tasks;

namespace DatosMySql.Repositories
{
    public class SolicitudServicioRepository : ISolicitudServicioRepository
    {
        private readonly MySqlConfiguracion _connectionString;

        public SolicitudServicioRepository(MySqlConfiguracion connectionString)
        {
            _connectionString = connectionString;
        }

        protected MySqlConnection dbConnection()
        {
            return new MySqlConnection(_connectionString.ConnectionString);
        }

        public async Task<object> GetSolicitudParaPDF(int id)
        {
            using var connection = dbConnection();
            // Every join is INNER, including inspector by clave_inspector, so a request whose
            // inspector, empresa or revision row is missing is not returned. The fixed reporte
            // value 'solicitud' tags the record.
            string sql = $@"SELECT ss.id,ss.id_empresa,em.nombre_representante as nombre_representante_empresa,em.razon_social as razon_social_empresa,ss.num_orden_servicio,es.rfc_cliente,cl.razon_social as razon_social_cliente,es.cp,ip.nombre as inspector,
                        ss.nombre_solicitante,es.lacre,es.calle,es.num_ext,es.num_int,es.colonia,es.localidad,es.municipio,es.estado,es.telefono as telefono_estacion,es.email as email_estacion,re.vigor,re.num_revision as revision,ss.fecha_solicitud,es.nombre_estacion,'solicitud' as reporte,es.estado_string
                        FROM solicitud_servicio ss INNER JOIN estacion es ON ss.id_estacion=es.id INNER JOIN cliente cl ON cl.rfc=es.rfc_cliente INNER JOIN inspector ip on ip.credencial=ss.clave_inspector INNER JOIN empresa em on em.id=ss.id_empresa INNER JOIN revision re ON ss.id_revision=re.id
                        WHERE ss.id=@id";
            // Null when the id is unknown or a join finds no row.
            return await connection.QueryFirstOrDefaultAsync<object>(sql, new { id = id });
        }

        public async Task<object> GetAllSolicitudOrderBy(string orderBy, int tipoUsuario, int idUsuario)
        {
            using var connection = dbConnection();
            // The optional columns must be appended before the FROM clause, which is why the query
            // is built in steps.
            string sql = $@"SELECT  ss.id,ss.id_empresa,em.nombre_representante as nombre_representante_empresa,em.razon_social as razon_social_empresa,ss.num_orden_servicio,es.rfc_cliente,cl.razon_social as razon_social_cliente,
                        ss.nombre_solicitante,es.lacre,es.calle,es.num_ext,es.num_int,es.colonia,es.localidad,es.municipio,es.estado,es.telefono as telefono_estacion,es.email as email_estacion,re.vigor,re.num_revision,
                        ss.fecha_solicitud,es.nombre_estacion,CASE WHEN ss.cancelado = true THEN 'Cancelado' ELSE 'Activo' END AS cancelado,us.nombre";
            // Example: tipoUsuario 1 adds fecha_ultima_modificacion and
            // usuario_ultima_modificacion; tipoUsuario 3 gets neither.
            if (tipoUsuario != 3)
            {
                sql = sql + ",ss.fecha_ultima_modificacion,ss.usuario_ultima_modificacion";
            }
            // The leading space keeps FROM apart from the last selected column.
            sql = sql + $@" FROM solicitud_servicio ss INNER JOIN estacion es ON ss.id_estacion=es.id INNER JOIN cliente cl ON cl.rfc=es.rfc_cliente INNER JOIN inspector ip on ip.credencial=ss.clave_inspector inner join empresa em on em.id=ss.id_empresa 
                      INNER JOIN revision re ON ss.id_revision=re.id INNER JOIN usuario us ON ss.id_usuario=us.id";
            // With tipoUsuario 3 and idUsuario 7, only requests whose ss.id_usuario is 7 remain.
            // Other types get no WHERE clause and see every request.
            if (tipoUsuario == 3)
                sql = sql + " WHERE  ss.id_usuario=@idUsuario";
            // Sorts descending only when orderBy equals "desc" after trimming, in any letter case.
            // Null, empty or any other text sorts ascending, so the orderBy text itself never
            // reaches the SQL.
            sql = sql + " Order by ss.id " + (string.Equals(orderBy?.Trim(), "desc", System.StringComparison.OrdinalIgnoreCase) ? "desc" : "asc");
            // idUsuario is always passed, even when no WHERE clause refers to it.
            return await connection.QueryAsync<object>(sql, new { idUsuario });
        }

        public async Task<object> GetAllSolicitudServicioByRFC(string rfc, int tipoUsuario, int idUsuario)
        {
            using var connection = dbConnection();
            string sql = $@"SELECT  ss.id,ss.id_empresa,em.nombre_representante as nombre_representante_empresa,em.razon_social as razon_social_empresa,ss.num_orden_servicio,es.rfc_cliente,cl.razon_social as razon_social_cliente,
                        ss.nombre_solicitante,es.lacre,es.calle,es.num_ext,es.num_int,es.colonia,es.localidad,es.municipio,es.estado,es.telefono as telefono_estacion,es.email as email_estacion,re.vigor,re.num_revision,
                        ss.fecha_solicitud,es.nombre_estacion,CASE WHEN ss.cancelado = true THEN 'Cancelado' ELSE 'Activo' END AS cancelado,us.nombre";
            if (tipoUsuario != 3)
            {
                sql = sql + ",ss.fecha_ultima_modificacion,ss.usuario_ultima_modificacion";
            }
            // Here the WHERE on rfc_cliente is always present, so the tipoUsuario 3 filter is
            // added with "and" instead of starting a WHERE.
            sql = sql + $@" FROM solicitud_servicio ss INNER JOIN estacion es ON ss.id_estacion=es.id INNER JOIN cliente cl ON cl.rfc=es.rfc_cliente INNER JOIN inspector ip on ip.credencial=ss.clave_inspector inner join empresa em on em.id=ss.id_empresa 
                      INNER JOIN revision re ON ss.id_revision=re.id INNER JOIN usuario us ON ss.id_usuario=us.id 
                      WHERE es.rfc_cliente=@rfc";
            if (tipoUsuario == 3)
                sql = sql + " and ss.id_usuario=@idUsuario";
            // Always newest first by id; this method takes no ordering argument.
            sql += " ORDER BY ss.id desc";
            // An RFC with no requests gives an empty sequence.
            return await connection.QueryAsync<object>(sql, new { rfc = rfc, idUsuario = idUsuario });
        }
        public async Task<object> getSolicitudServicioByEstacion(int idEstacion,int idUsuario)
        {
            using var connection = dbConnection();
            // Both the estacion and the usuario must match. The result is a sequence, which may be
            // empty.
            string sql = $"SELECT * FROM solicitud_servicio WHERE id_estacion=@idEstacion and id_usuario=@idUsuario";
             return await connection.QueryAsync<object>(sql, new { idEstacion = idEstacion,idUsuario=idUsuario });
        }
        public async Task<object> getEstacionByID(int idEstacion)
        {
            using var connection = dbConnection();
            // Single row or null; the lookups below follow the same pattern against their own
            // tables.
            string sql = $"SELECT * FROM estacion WHERE id=@idEstacion";
            return await connection.QueryFirstOrDefaultAsync<object>(sql, new { idEstacion = idEstacion });

        }
        public async Task<object> getClienteByRfc(string rfcCliente)
        {
            using var connection = dbConnection();
            // Cliente rows are keyed by rfc, the column the list queries join on.
            string sql = $"SELECT * FROM cliente WHERE rfc=@rfcCliente";
            return await connection.QueryFirstOrDefaultAsync<object>(sql, new { rfcCliente = rfcCliente });

        }
        public async Task<object> getUsuarioByID(int idUsuario)
        {
            using var connection = dbConnection();
            // Returns only nombre, nom_usuario and email, not the other usuario columns.
            string sql = $"SELECT nombre,nom_usuario,email FROM usuario WHERE id=@idUsuario";
            return await connection.QueryFirstOrDefaultAsync<object>(sql, new { idUsuario });

        }
        public async Task<object> getContratoByID(int idContrato)
        {
            using var connection = dbConnection();
            // Null when no contract has this id.
            string sql = $"SELECT * FROM contrato_servicio WHERE id=@idContrato";
            return await connection.QueryFirstOrDefaultAsync<object>(sql, new { idContrato });

        }
    }
}
