/*
 * Supplies inspection checklist data for lists A, B and C, which use the same three kinds of
 * query. The first kind returns stored answers for a list or one section, joined to the question
 * catalog (clista_*_preguntas). The second returns a header record with empresa, cliente,
 * estacion, revision and inspector names. The third returns the full question-by-question answer
 * set in catalog order. Each method opens its own connection through dbConnection and disposes it
 * on return, and the header and answer-set queries for a list share the list id as their key.
 */
using Dapper;
using DatosMySql;
using System.Collections.Generic;
using System.Threading.Tasks;
using Entidades;
using MySql.Data.MySqlClient;
using Entidades.ModelCertificadoDTO;

namespace DatosMySql.Repositories

{
    public class ListasInspeccionRepository : IListasInspeccionRepository
    {
        private readonly MySqlConfiguracion _connectionString;
        public ListasInspeccionRepository(MySqlConfiguracion connectionString)
        {
            _connectionString = connectionString;
        }
        /// <summary>
        /// New unopened connection per call; the caller's using declaration disposes it once the
        /// query finishes.
        /// </summary>
        protected MySqlConnection dbConnection()
        {
            return new MySqlConnection(_connectionString.ConnectionString);
        }

        public async Task<object> GetListaARespuestasBySolicitud(int idLista)
        {
            using var connection = dbConnection();
            // The inner join keeps only questions that have a stored answer for this list, and
            // adds the catalog's id_name to each answer row.
            string sql = $@"SELECT lr.*,lp.id_name FROM lista_a_respuestas lr INNER JOIN clista_a_preguntas lp ON lr.id_pregunta_a=lp.id
                         WHERE lr.id_lista_inspeccion = @idLista";
            // Empty sequence when the list has no answers.
            return await connection.QueryAsync<object>(sql, new { idLista = idLista });
        }

        public async Task<object> GetListaARespuestasBySeccion(int idLista, int idSeccion)
        {
            using var connection = dbConnection();
            // Same join as the per-list query, narrowed to catalog questions whose seccion equals
            // idSeccion. A section with no answers gives an empty sequence.
            string sql = $@"SELECT  lr.*,lp.id_name FROM lista_a_respuestas lr INNER JOIN clista_a_preguntas lp ON lr.id_pregunta_a=lp.id
                        WHERE lr.id_lista_inspeccion=@idLista and lp.seccion=@idSeccion";
            return await connection.QueryAsync<object>(sql, new { idLista = idLista, idSeccion = idSeccion });
        }

        public async Task<ListaAByPDF> GetListaAByPDF(int idSolicitud, int idLista)
        {
            using var connection = dbConnection();
            // Dapper maps columns onto ListaAByPDF by name, so these aliases decide which
            // properties get filled. Every join is INNER: an estado code missing from cestado, an
            // unknown inspector credencial or any other absent row hides the whole record. Both
            // idSolicitud and idLista must match the same listas_inspeccion row.
            string sql = $@"SELECT 'listaa' as reporte,li.id,li.id_empresa,em.nombre_representante as nombre_representante_empresa,em.razon_social as razon_social_empresa,em.num_acreditacion as num_acreditacion_ui,ss.num_orden_servicio,es.rfc_cliente,
                            cl.razon_social as razon_social_cliente,cl.nombre_representante as nombre_representante_cliente,li.fecha_recopila as fecha_recopilacion,li.fecha_eval_sitio as fecha_evaluacion_sitio, es.calle,es.num_ext,es.num_int,es.colonia,es.localidad,es.municipio,est.estado,es.telefono,es.email,re.num_revision as revision,re.vigor,ipm.nombre as inspector_medicion,ipi.nombre as inspector_informaticos,li.observaciones_generales,li.persona_atiende
                            FROM listas_inspeccion li INNER JOIN solicitud_servicio ss ON li.id_solicitud=ss.id INNER JOIN estacion es ON ss.id_estacion=es.id INNER JOIN cliente cl ON es.rfc_cliente=cl.rfc 
                            INNER JOIN empresa em ON ss.id_empresa=em.id INNER JOIN revision re ON li.id_revision=re.id INNER JOIN cestado est ON es.estado=est.c_Estado INNER JOIN inspector ipm ON li.inspector_medicion=ipm.credencial INNER JOIN inspector ipi ON li.inspector_informaticos=ipi.credencial
                            WHERE li.id_solicitud=@idSolicitud and li.id=@idLista";
            // Null when no row passes the filter and all joins.
            return await connection.QueryFirstOrDefaultAsync<ListaAByPDF>(sql, new { idSolicitud = idSolicitud, idLista = idLista });
        }
        
        public async Task<IEnumerable<ListaARespuestas>> GetListaARespuestasByPDF(int idLista)
        {
            using var connection = dbConnection();
            // Starts from the question catalog and left-joins the answers, so every question
            // appears even without an answer. The list filter sits in the ON clause because a
            // WHERE filter would drop unanswered questions. Example: three questions with only the
            // second answered return rows -1, the stored answer, -1, ordered by seccion then id.
            string sql = $@"SELECT lp.id as id_pregunta_a,lp.id_view,lp.pregunta,case when lr.respuesta is null then -1 else lr.respuesta end as respuesta,lr.descripcion 
                            FROM clista_a_preguntas lp left JOIN lista_a_respuestas lr ON lp.id=lr.id_pregunta_a and lr.id_lista_inspeccion=@idLista 
                            order by  lp.seccion, lp.id";

            // Fills the ListaARespuestas properties whose names match these column aliases.
            return await connection.QueryAsync<ListaARespuestas>(sql, new { idLista = idLista });
        }
        public async Task<object> GetListaBRespuestasBySeccion(int idLista, int idSeccion)
        {
            using var connection = dbConnection();
            // id_pregunta_b is returned as id_pregunta, the same name the list C section query
            // uses.
            string sql = $@"SELECT  lr.id,lr.id_pregunta_b as id_pregunta,lr.respuesta,lr.descripcion,lr.documentos,lr.id_lista_inspeccion,lp.id_name  
                        FROM lista_b_respuestas lr INNER JOIN clista_b_preguntas lp ON lr.id_pregunta_b=lp.id
                        WHERE lr.id_lista_inspeccion=@idLista and lp.seccion=@idSeccion";
            return await connection.QueryAsync<object>(sql, new { idLista = idLista, idSeccion = idSeccion });
        }
        public async Task<object> GetListaB_ByPDF(int idSolicitud, int idLista)
        {
            using var connection = dbConnection();
            // Same joins and filter as the list A header, with fewer estacion columns. cestado is
            // joined without selecting any of its columns, so its INNER JOIN still decides whether
            // a row comes back.
            string sql = $@"SELECT 'listab' as reporte,li.id,li.id_empresa,em.nombre_representante as nombre_representante_empresa,em.razon_social as razon_social_empresa,em.num_acreditacion as num_acreditacion_ui,ss.num_orden_servicio,es.rfc_cliente,
                            cl.razon_social as razon_social_cliente,cl.nombre_representante as nombre_representante_cliente,es.email,re.num_revision as revision,re.vigor,ipm.nombre as inspector_medicion,ipi.nombre as inspector_informaticos,li.observaciones_generales,li.persona_atiende
                            FROM listas_inspeccion li INNER JOIN solicitud_servicio ss ON li.id_solicitud=ss.id INNER JOIN estacion es ON ss.id_estacion=es.id INNER JOIN cliente cl ON es.rfc_cliente=cl.rfc 
                            INNER JOIN empresa em ON ss.id_empresa=em.id INNER JOIN revision re ON li.id_revision=re.id INNER JOIN cestado est ON es.estado=est.c_Estado INNER JOIN inspector ipm ON li.inspector_medicion=ipm.credencial INNER JOIN inspector ipi ON li.inspector_informaticos=ipi.credencial
                            WHERE li.id_solicitud=@idSolicitud and li.id=@idLista";
            // Null when no listas_inspeccion row matches both ids through all joins.
            return await connection.QueryFirstOrDefaultAsync<object>(sql, new { idSolicitud = idSolicitud, idLista = idLista });
        }
        public async Task<object> GetListaB_RespuestasByPDF(int idLista)
        {
            using var connection = dbConnection();
            // Every catalog question comes back, ordered by seccion then id. tipo_titulo is filled
            // only where respuesta is null, so answered rows carry null there. Unanswered rows
            // keep respuesta null instead of the -1 that list A uses.
            string sql = $@"SELECT lp.id as id_pregunta,lp.id_view,lp.pregunta,lr.respuesta, case when lr.respuesta is null then lp.tipo_titulo else null end as tipo_titulo,lr.descripcion,lr.documentos
                            FROM clista_b_preguntas lp left JOIN lista_b_respuestas lr ON lp.id=lr.id_pregunta_b and lr.id_lista_inspeccion=@idLista 
                            order by  lp.seccion, lp.id";
            // Rows are returned as object, unlike list A, which maps to ListaARespuestas.
            return await connection.QueryAsync<object>(sql, new { idLista = idLista });
        }
        public async Task<object> GetListaC_RespuestasBySeccion(int idLista, int idSeccion)
        {
            using var connection = dbConnection();
            // Mirrors the list B section query over lista_c_respuestas and clista_c_preguntas,
            // returning id_pregunta_c as id_pregunta.
            string sql = $@"SELECT  lr.id,lr.id_pregunta_c as id_pregunta,lr.respuesta,lr.descripcion,lr.documentos,lr.id_lista_inspeccion,lp.id_name 
                        FROM lista_c_respuestas lr INNER JOIN clista_c_preguntas lp ON lr.id_pregunta_c=lp.id
                        WHERE lr.id_lista_inspeccion=@idLista and lp.seccion=@idSeccion";
            return await connection.QueryAsync<object>(sql, new { idLista = idLista, idSeccion = idSeccion });
        }
        public async Task<object> GetListaC_ByPDF(int idSolicitud, int idLista)
        {
            using var connection = dbConnection();
            // Identical to the list B header, including the cestado join and both-id filter,
            // except that reporte is 'listac'.
            string sql = $@"SELECT 'listac' as reporte,li.id,li.id_empresa,em.nombre_representante as nombre_representante_empresa,em.razon_social as razon_social_empresa,em.num_acreditacion as num_acreditacion_ui,ss.num_orden_servicio,es.rfc_cliente,
                            cl.razon_social as razon_social_cliente,cl.nombre_representante as nombre_representante_cliente,es.email,re.num_revision as revision,re.vigor,ipm.nombre as inspector_medicion,ipi.nombre as inspector_informaticos,li.observaciones_generales,li.persona_atiende
                            FROM listas_inspeccion li INNER JOIN solicitud_servicio ss ON li.id_solicitud=ss.id INNER JOIN estacion es ON ss.id_estacion=es.id INNER JOIN cliente cl ON es.rfc_cliente=cl.rfc 
                            INNER JOIN empresa em ON ss.id_empresa=em.id INNER JOIN revision re ON li.id_revision=re.id INNER JOIN cestado est ON es.estado=est.c_Estado INNER JOIN inspector ipm ON li.inspector_medicion=ipm.credencial INNER JOIN inspector ipi ON li.inspector_informaticos=ipi.credencial
                            WHERE li.id_solicitud=@idSolicitud and li.id=@idLista";
            return await connection.QueryFirstOrDefaultAsync<object>(sql, new { idSolicitud = idSolicitud, idLista = idLista });

        }

        public async Task<object> GetListaC_RespuestasByPDF(int idLista)
        {
            using var connection = dbConnection();
            // Same shape as the list B answer set over the list C tables: all questions in seccion
            // and id order, with tipo_titulo only on unanswered rows.
            string sql = $@"SELECT lp.id as id_pregunta,lp.id_view,lp.pregunta,lr.respuesta, case when lr.respuesta is null then lp.tipo_titulo else null end as tipo_titulo,lr.descripcion,lr.documentos
                            FROM clista_c_preguntas lp left JOIN lista_c_respuestas lr ON lp.id=lr.id_pregunta_c and lr.id_lista_inspeccion=@idLista 
                            order by  lp.seccion, lp.id";
            return await connection.QueryAsync<object>(sql, new { idLista = idLista });
        }
    }
}
