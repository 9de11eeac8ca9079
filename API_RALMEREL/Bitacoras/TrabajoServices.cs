/*
 * Reads and writes log records (bita_bitacora_reg_IT_MTO) and their answers through the injected
 * EF Core context, always scoped by station. Create and both update methods save and then re-read
 * through GetBitacoraByID. Callers therefore get the same projected shape that GetTablaBitacora
 * returns, or null. actualizarEncabezado only stages header changes on a tracked entity. Each
 * update method then adds or edits answers and calls SaveChangesAsync once.
 */
using API_RALMEREL.Models;
using API_RALMEREL.Models.ModelBitacoraDTO;
using Microsoft.EntityFrameworkCore;
using System.Linq.Expressions;

namespace API_RALMEREL.Bitacoras
{
    public class TrabajoServices
    {
        private readonly renlanix_ralmerel_certificadoContext _context;

        public TrabajoServices(renlanix_ralmerel_certificadoContext context)
        {
            _context = context;
        }

        /// <summary>
        /// Folios are numbered per station and log type: the highest existing folio plus one, so
        /// existing folios 3 and 7 give 8. With no rows, or only null folios, MaxAsync yields null
        /// and the first folio is 1.
        /// </summary>
        private async Task<int> GetNextFolio(int idBitacora, int idEstacion)
        {
            int last = await _context.bita_bitacora_reg_IT_MTOs.Where(b => b.id_estacion == idEstacion && b.id_bitacora == idBitacora).MaxAsync(v => v.folio) ?? 0;
            return last + 1;
        }

        /// <summary>
        /// Shared read projection, without change tracking. Records come newest first, each with
        /// its answers ordered by id. Signatures come back as raw byte arrays.
        /// </summary>
        private async Task<object[]> getRegistros(Expression<Func<bita_bitacora_reg_IT_MTO, bool>> filtro)
        {
            return await _context.bita_bitacora_reg_IT_MTOs.AsNoTracking()
                .Where(filtro)
                .OrderByDescending(b => b.id)
                .Select(b => new
                {
                    b.id,
                    b.id_bitacora,
                    b.folio,
                    b.fecha_creacion,
                    b.fecha_operacion,
                    b.hora_inicio,
                    b.hora_fin,
                    b.realizado_por,
                    b.firma_realiza,
                    b.supervisado_por,
                    b.firma_supervisa,
                    bita_resp_IT_MTOs = b.bita_resp_IT_MTOs.OrderBy(r => r.id).Select(r => new
                    {
                        r.id,
                        r.id_bitacora_reg,
                        r.id_pregunta_ITMTO,
                        r.respuesta,
                        r.observacion,
                        r.pregunta_libre
                    })
                }).ToArrayAsync();
        }

        /// <summary>
        /// Loads the record only when both id and station match, otherwise it throws. Every header
        /// field is overwritten from the DTO, so a null signature or an empty time clears the
        /// stored value. The tracked entity is returned unsaved; the caller's SaveChangesAsync
        /// persists it.
        /// </summary>
        private async Task<bita_bitacora_reg_IT_MTO> actualizarEncabezado(BitacoraITNewDTO bita, int idEstacion)
        {
            var reg = await _context.bita_bitacora_reg_IT_MTOs.FirstOrDefaultAsync(b => b.id == bita.id && b.id_estacion == idEstacion)
                ?? throw new Exception("ERROR: No fue posible encontrar la bitacora, verifica los datos enviados");
            reg.fecha_operacion = bita.fecha_operacion;
            reg.hora_inicio = Utils.ConvertStringToTimeOnly(bita.hora_inicio);
            reg.hora_fin = Utils.ConvertStringToTimeOnly(bita.hora_fin);
            reg.realizado_por = bita.realizado_por;
            // A signature may arrive as a data URL; ConvertBase64ToByte drops everything up to the
            // first comma.
            reg.firma_realiza = bita.firma_realiza != null ? Utils.ConvertBase64ToByte(bita.firma_realiza) : null;
            reg.supervisado_por = bita.supervisado_por;
            reg.firma_supervisa = bita.firma_supervisa != null ? Utils.ConvertBase64ToByte(bita.firma_supervisa) : null;
            return reg;
        }

        /// <summary>
        /// The folio is computed before the insert. The store-generated id is read back after
        /// SaveChangesAsync.
        /// </summary>
        public async Task<object> CreateBitacora(int idBitacora, int idEstacion)
        {
            var bita = new bita_bitacora_reg_IT_MTO
            {
                id_estacion = idEstacion,
                id_bitacora = idBitacora,
                folio = await GetNextFolio(idBitacora, idEstacion),
                fecha_creacion = DateTime.Now
            };
            _context.bita_bitacora_reg_IT_MTOs.Add(bita);
            await _context.SaveChangesAsync();
            // An id still 0 after saving means no key was generated, so the method throws instead
            // of returning a lookup that would find nothing.
            if (bita.id == 0)
            {
                throw new Exception("ERROR: Error inesperado, no se creo la bitácora.");
            }
            return await GetBitacoraByID(bita.id, idEstacion);
        }

        /// <summary>
        /// Catalog questions for one log type, read without tracking; an unknown type yields an
        /// empty array.
        /// </summary>
        public async Task<object> GetPreguntasCatalogo(int idBitacora)
        {
            return await _context.bita_cbita_preg_IT_MTOs.AsNoTracking().Where(p => p.id_bitacora == idBitacora)
                .Select(p => new { p.id, p.id_bitacora, p.pregunta }).ToArrayAsync();
        }

        /// <summary>
        /// Answers are matched by question key, so each question keeps at most one row per record.
        /// Answers not present in the request are left untouched, never deleted.
        /// </summary>
        public async Task<object> UpdateBitacora(BitacoraITNewDTO bita, int idEstacion)
        {
            var reg = await actualizarEncabezado(bita, idEstacion);
            var respuestas = await _context.bita_resp_IT_MTOs.Where(r => r.id_bitacora_reg == reg.id).ToListAsync();
            foreach (var r in bita.bita_resp_IT_MTOs ?? [])
            {
                var resp = respuestas.FirstOrDefault(x => x.id_pregunta_ITMTO == r.id_pregunta_ITMTO);
                if (resp == null)
                {
                    resp = new bita_resp_IT_MTO { id_bitacora_reg = reg.id, id_pregunta_ITMTO = r.id_pregunta_ITMTO };
                    _context.bita_resp_IT_MTOs.Add(resp);
                    // Adding the new row to the local list means a repeated question key later in
                    // the same request updates this row instead of inserting a second one.
                    respuestas.Add(resp);
                }
                resp.respuesta = r.respuesta;
                resp.observacion = r.observacion;
                resp.pregunta_libre = r.pregunta_libre;
            }
            await _context.SaveChangesAsync();
            return await GetBitacoraByID(reg.id, idEstacion);
        }

        /// <summary>
        /// Here answers are matched by their own id instead. An id of 0 always inserts, so one
        /// question can hold several rows, and any other id must belong to this record.
        /// </summary>
        public async Task<object> UpdateBitacoraSensores(BitacoraITNewDTO bita, int idEstacion)
        {
            var reg = await actualizarEncabezado(bita, idEstacion);
            var respuestas = await _context.bita_resp_IT_MTOs.Where(r => r.id_bitacora_reg == reg.id).ToListAsync();
            foreach (var r in bita.bita_resp_IT_MTOs ?? [])
            {
                // ?: binds looser than ??, so the throw applies only to a nonzero id that is not
                // found. It fires before SaveChangesAsync, so this call saves none of its changes.
                var resp = r.id == 0 ? null : respuestas.FirstOrDefault(x => x.id == r.id)
                    ?? throw new Exception("ERROR: No fue posible encontrar la respuesta, verifica los datos enviados");
                if (resp == null)
                {
                    resp = new bita_resp_IT_MTO { id_bitacora_reg = reg.id };
                    _context.bita_resp_IT_MTOs.Add(resp);
                }
                // Unlike UpdateBitacora, the question key is rewritten too, so an existing row can
                // be moved to another question.
                resp.id_pregunta_ITMTO = r.id_pregunta_ITMTO;
                resp.respuesta = r.respuesta;
                resp.observacion = r.observacion;
                resp.pregunta_libre = r.pregunta_libre;
            }
            await _context.SaveChangesAsync();
            return await GetBitacoraByID(reg.id, idEstacion);
        }

        public async Task<object> GetTablaBitacora(int idBitacora, int idEstacion)
        {
            return await getRegistros(b => b.id_bitacora == idBitacora && b.id_estacion == idEstacion);
        }

        /// <summary>
        /// Returns null when no record matches both the id and the station.
        /// </summary>
        public async Task<object> GetBitacoraByID(int idReg, int idEstacion)
        {
            return (await getRegistros(b => b.id == idReg && b.id_estacion == idEstacion)).FirstOrDefault();
        }
    }
}
