/*
 * Builds the records behind the contract and acta reports. Each method opens its own connection
 * through dbConnection, runs one parameterized SELECT through Dapper and returns the rows as
 * object, so callers read columns by the SQL aliases. Single-record methods return null when
 * nothing matches, and the list method returns an empty sequence.
 */
using Dapper;
using DatosMySql;
using MySql.Data.MySqlClient;
using System.Threading.Tasks;

namespace DatosMySql.Repositories
{
    public class ContratoRepository : IContratoRepository
    {
        private readonly MySqlConfiguracion _connectionString;
        public ContratoRepository(MySqlConfiguracion connectionString)
        {
            _connectionString = connectionString;
        }
        /// <summary>
        /// Each call returns a new, unopened connection. Dapper opens it for the query, and the
        /// caller's using declaration disposes it.
        /// </summary>
        protected MySqlConnection dbConnection()
        {
            return new MySqlConnection(_connectionString.ConnectionString);
        }
        public async Task<object> GetContratoByPDF(int id)
        {
            using var connection = dbConnection();
            // All joins are INNER, so a contract comes back only if its solicitud, estacion,
            // cliente (matched by RFC), empresa and revision rows all exist; cancelado must be 0.
            // CONCAT_WS skips null parts such as an empty num_int, while CONCAT for the empresa
            // address becomes null if any part is null.
            string sql = $@"SELECT cl.moral,co.id,re.vigor,re.num_revision as revision,em.razon_social as razon_social_empresa,CONCAT(em.domicilio,' ', em.municipio,' ',em.estado,' C.P.',em.cp_fiscal) as domicilio_empresa,
	                        cl.razon_social as razon_social_cliente,cl.nombre_representante as representante_cliente,CONCAT_WS(' ',es.calle,es.num_ext,es.num_int,es.colonia,',',es.municipio,',',es.estado,', C.P.',es.cp) as domicilio_estacion,
                            es.telefono,es.email,'contrato' as reporte,DATE_FORMAT(co.fecha_contrato,'%Y-%m-%d') as fecha_contrato,em.nombre_representante as nombre_representante_empresa,ss.num_orden_servicio,es.tipo_instalacion
                        FROM contrato_servicio co INNER JOIN solicitud_servicio ss ON co.id_solicitud=ss.id INNER JOIN estacion es ON es.id=ss.id_estacion INNER JOIN cliente cl ON cl.rfc=es.rfc_cliente INNER JOIN empresa em ON co.id_empresa=em.id  INNER JOIN revision re ON co.id_revision=re.id
                        WHERE co.cancelado=0 and co.id=@id
                        GROUP BY co.id_solicitud";
            // Null when the id is unknown, the contract is cancelled, or any joined row is
            // missing.
            return await connection.QueryFirstOrDefaultAsync<object>(sql, new { id = id });
        }

        public async Task<object> GetAllContratoByOrdenDeServicio(int idSolicitud)
        {
            using var connection = dbConnection();
            // Unlike the PDF query, this one includes cancelled contracts and labels them
            // 'Cancelado', with others labelled 'Activo'. The revision here comes from the
            // solicitud, not the contract.
            string sql = $@"SELECT co.id,ss.num_orden_servicio,co.fecha_contrato,es.rfc_cliente,re.num_revision as revision,ss.nombre_solicitante,us.nombre as usuario, CASE WHEN co.cancelado = true THEN 'Cancelado' ELSE 'Activo' END AS cancelado
                        FROM contrato_servicio co INNER JOIN solicitud_servicio ss ON ss.id=co.id_solicitud INNER JOIN estacion es ON es.id=ss.id_estacion INNER JOIN usuario us ON us.id=ss.id_usuario INNER JOIN revision re ON ss.id_revision=re.id
                        WHERE co.id_solicitud=@idSolicitud
                        GROUP BY co.id";
            // Empty sequence when the solicitud has no contracts.
            return await connection.QueryAsync<object>(sql, new { idSolicitud = idSolicitud });
        }

        ///acta
        public async Task<object> GetActaByPDF(int idSolicitud)
        {
            using var connection = dbConnection();
            // The inspector table is joined twice by credencial, once for inspector_medicion and
            // once for inspector_informaticos. If either credencial has no inspector row, the acta
            // is not returned.
            string sql = $@"SELECT ar.id,ar.aceptacion_terminos,re.vigor,re.num_revision as revision,em.razon_social as razon_social_empresa,CONCAT(em.domicilio,' ', em.municipio,' ',em.estado,' C.P.',em.cp_fiscal) as domicilio_empresa,
	                        cl.razon_social as razon_social_cliente,cl.nombre_representante as representante_cliente,es.calle,es.num_ext,es.num_int,es.colonia,es.municipio,es.localidad,es.estado_string,es.cp,
	                        es.telefono,es.email,'acta' as reporte,DATE_FORMAT(ar.fecha_acta,'%Y-%m-%d') as fecha_acta,em.nombre_representante as nombre_representante_empresa,ss.num_orden_servicio,es.lacre,
                            ip.nombre as inspector_medicion,ip2.nombre as inspector_informaticos,es.rfc_cliente,es.tipo_instalacion
                        FROM acta_recepcion ar INNER JOIN solicitud_servicio ss ON ar.id_solicitud=ss.id INNER JOIN estacion es ON es.id=ss.id_estacion INNER JOIN cliente cl ON cl.rfc=es.rfc_cliente INNER JOIN empresa em ON ar.id_empresa=em.id INNER JOIN 
	                        inspector ip ON ip.credencial=ar.inspector_medicion INNER JOIN inspector ip2 ON ip2.credencial=ar.inspector_informaticos INNER JOIN revision re ON ar.id_revision=re.id
                        WHERE ar.cancelado=0 and ar.id=@idSolicitud";
            // The idSolicitud argument is compared with ar.id. A cancelled or unknown acta gives
            // null.
            return await connection.QueryFirstOrDefaultAsync<object>(sql, new { idSolicitud = idSolicitud });
        }
    }
}
