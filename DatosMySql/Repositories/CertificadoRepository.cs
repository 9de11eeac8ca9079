/*
 * Assembles the data for one certificate report from MySQL by running six Dapper queries on a
 * single connection. The service-request row becomes the base object. Supplier, verification,
 * equipment, regulation and compliance results are attached to it as extra members, and that
 * combined dynamic object is what the caller receives.
 */
using Dapper;
using Entidades;
using MySql.Data.MySqlClient;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace DatosMySql.Repositories
{
    public class CertificadoRepository : ICertificadoRepository
    {
        private readonly MySqlConfiguracion _connectionString;
        public CertificadoRepository(MySqlConfiguracion connection)
        {
            _connectionString = connection;
        }

        /// <summary>
        /// Builds a new, unopened connection on each call; the caller disposes it with using var,
        /// and Dapper opens a closed connection when a query runs.
        /// </summary>
        protected MySqlConnection dbConnection()
        {
            return new MySqlConnection(_connectionString.ConnectionString);
        }

        public async Task<object> GetCertificadoPDF(int idSol, int idCer)
        {
            using var db = dbConnection();

			// The estado column keeps only the text before the first ' (', so a value like 'Name
			// (XX)' becomes 'Name'; the constant 'certificado' tags the report type in the result.
			var sqlSol = @"SELECT cl.moral,cl.rfc,cl.razon_social as rs_cliente,es.calle,es.num_ext,es.num_int,es.colonia,es.cp,es.localidad,es.municipio,SUBSTRING_INDEX(es.estado_string, ' (', 1) AS estado,em.rfc as rfc_empresa,em.razon_social as rs_empresa,'certificado' as reporte,em.rfc_representante as rfc_representante_empresa,em.nombre_representante as nom_representante_empresa
                            FROM solicitud_servicio ss INNER JOIN estacion es ON es.id=ss.id_estacion INNER JOIN cliente cl ON cl.rfc=es.rfc_cliente INNER JOIN empresa em ON em.id=ss.id_empresa
                            WHERE ss.id=@idSol";

			var sqlProveedor = @"SELECT rfc,razon_social
                                FROM provedores_certificado
                                WHERE id_certificado=@idCer and baja=0";

			// Cancelled certificates are excluded, and each matching reception record yields its
			// own row; only the first row is used below.
			var sqlVeri = @"SELECT ce.folio_certificado,ar.fecha_acta,ce.fecha_emision,ce.fecha_ultima_verifi,ce.resultado_certificado_H,insp.nombre as inspector_informatico,insp.rfc as rfc_inspector_informatico
                        FROM certificado ce INNER JOIN solicitud_servicio ss ON ss.id=ce.id_solicitud INNER JOIN acta_recepcion ar ON ar.id_solicitud=ss.id INNER JOIN inspector insp ON ar.inspector_informaticos=insp.credencial
                            WHERE ce.id=@idCer and ce.cancelado=0";

			var sqlEquipo = @"SELECT descripcion_equipo FROM equipo_prog_certificado WHERE id_certificado=@idCer and baja=0";

			var sqlNorma = @"SELECT normativa FROM normatividad_certificado  WHERE id_certificado=@idCer and baja=0;";

			// The LEFT JOIN lists every requirement in crequerimientos, with opinion and detalle
			// null where this certificate has no entry; with 3 requirements and 2 answered, 3 rows
			// come back, one of them with nulls.
			var sqlCumplimiento = @"select cr.id_clasificacion,cc.id_certificado,cr.id,cr.requerimiento,cc.opinion,cc.detalle from crequerimientos cr left join cumplimiento_certificado cc ON cc.id_requerimiento=cr.id and cc.id_certificado=@idCer";

			// QueryFirstAsync throws when idSol matches no row, so a missing service request fails
			// before any of the other queries run.
			dynamic resultDatos = await db.QueryFirstAsync<dynamic>(sqlSol,new { idSol=idSol });
           
            var resultProveedor = await db.QueryAsync<dynamic>(sqlProveedor, new { idCer=idCer });

            // Null when the certificate is cancelled or does not exist, in which case veri is
            // later set to null.
            dynamic resultVeri = await db.QueryFirstOrDefaultAsync<dynamic>(sqlVeri, new { idCer = idCer });

            var resultEquipo = await db.QueryAsync<dynamic>(sqlEquipo, new { idCer = idCer });

            var resultNorma = await db.QueryAsync<dynamic>(sqlNorma, new { idCer = idCer });

            var resultCumplimiento= await db.QueryAsync<dynamic>(sqlCumplimiento, new { idCer = idCer });

            // Equipment and regulation rows are flattened into plain string arrays, while
            // suppliers and compliance stay as sequences of dynamic rows.
            List<String> equipos = new List<String>();
			foreach (var item in resultEquipo)
			{
                equipos.Add(item.descripcion_equipo);
			}

            List<String> normativas = new List<String>();
            foreach (var item in resultNorma)
            {
                normativas.Add(item.normativa);
            }

			// Dapper's dynamic row accepts new members, so the request row itself carries the
			// attached collections back to the caller.
			resultDatos.proveedores=resultProveedor;
            resultDatos.veri = resultVeri;
            resultDatos.equipos = equipos.ToArray();
            resultDatos.normativas= normativas.ToArray();
            resultDatos.cumplimiento = resultCumplimiento;

            return resultDatos;
		}
    }
}
