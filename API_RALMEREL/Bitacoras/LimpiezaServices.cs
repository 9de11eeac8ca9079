/*
 * Manages cleaning logbook records (bita_reg_limpieza_varias) for a station through an Entity
 * Framework context: it creates them with a per-logbook folio, updates their fields and
 * signatures, and lists or reads them back. Every query filters by the station id passed in, so a
 * record from another station counts as not found. The weekly "periodo" flow creates a record,
 * then seven day rows, then one unanswered row per catalog question for each day. These are saved
 * in three separate SaveChangesAsync calls because each step needs the database ids generated by
 * the step before it. Most write methods finish by re-reading the record so the caller gets its
 * saved state.
 */
using API_RALMEREL.Models;
using API_RALMEREL.Models.ModelBitacoraDTO;
using Microsoft.AspNetCore.Http;
using Microsoft.EntityFrameworkCore;
using System.Text.Json;

namespace API_RALMEREL.Bitacoras
{
    public class LimpiezaServices
    {
        /// <summary>
        /// Shared by every method; loads and edits stay in its change tracker until
        /// SaveChangesAsync writes them.
        /// </summary>
        private readonly renlanix_ralmerel_certificadoContext _context;

        public LimpiezaServices(renlanix_ralmerel_certificadoContext context)
        {
            _context = context;
        }

        /*Private Methods */
        private async Task<int> GetNextFolio(int idBitacora, int idEstacion)
        {
            // The cast to int? makes MaxAsync yield null on an empty set instead of throwing.
            // Folios count separately for each station and logbook pair.
            var folio = await _context.bita_reg_limpieza_varias.Where(b => b.id_estacion == idEstacion && b.id_bitacora == idBitacora).MaxAsync(v => (int?)v.folio);

            // With no records the folio is 1; with existing folios 1, 2 and 5 the next is 6.
            return (folio ?? 0) + 1;
        }

        private async Task<object> getRespuestasLimpiezaDiario(int id, int idEstacion)
        {
            // Filtering by id and station gives an array of at most the matching records, each
            // with its day rows and, per day, its answers ordered by id. The question text is read
            // through the answer's question navigation.
            var ress = await _context.bita_reg_limpieza_varias.Where(b => b.id == id && b.id_estacion == idEstacion).Select(
                b => new RegLimpiezaDiarioDTO
                {
                    id = b.id,
                    id_bitacora = b.id_bitacora,
                    folio = b.folio,
                    fecha_creacion = b.fecha_creacion,
                    fecha_operacion = b.fecha_operacion,
                    fecha_final = b.fecha_final,
                    registro_no_programado = b.registro_no_programado,
                    firma_encargado = b.firma_encargado,
                    modificacion = b.modificacion,
                    dias = b.bita_dias_limpiezas.Select(d => new DiasLimpieza
                    {
                        id = d.id,
                        id_reg_limpieza = d.id_reg_limpieza,
                        day_name = d.day_name,
                        fecha = d.fecha,
                        hora_revision = d.hora_revision,
                        supervisado = d.supervisado,
                        respuestas = d.bita_resp_lim_diarios.Select(r =>
                        new RespuestasLimpieza
                        {
                            id = r.id,
                            id_dia = r.id_dia,
                            id_pregunta = r.id_pregunta,
                            pregunta = r.id_preguntaNavigation.pregunta,
                            respuesta = r.respuesta
                        }).OrderBy(o => o.id)
                    })
                }).OrderByDescending(o => o.id).ToArrayAsync();

            return ress;
        }

        private async Task<object> getBitacoraPorID(int id, int idEstacion)
        {
            // AsNoTracking plus the anonymous projection returns a read-only snapshot, or null
            // when the id does not exist for this station.
            var resp = await _context.bita_reg_limpieza_varias.Where(b => b.id == id && b.id_estacion == idEstacion).AsNoTracking().Select(
                b => new {
                    b.id,
                    b.id_bitacora,
                    b.folio,
                    b.fecha_creacion,
                    b.fecha_operacion,
                    b.fecha_final,
                    b.notas,
                    b.supervisado_por,
                    b.empresa_realiza,
                    b.residuo_recolectado,
                    b.cant_residuo,
                    b.hora_revision,
                    b.modificacion,
                    b.firma_encargado,
                    b.registro_no_programado
                }).FirstOrDefaultAsync();

            return resp;
        }

        /*public methods */
        public async Task<object> CreateBitaLimpieza(int idBitacora, int idEstacion)
        {
            // The folio is computed before the insert from the records already saved for this
            // station and logbook.
            var bitaNew = new bita_reg_limpieza_varia
            {
                id_estacion = idEstacion,
                id_bitacora = idBitacora,
                fecha_creacion = DateTime.Now,
                modificacion = DateTime.Now,
                folio = await GetNextFolio(idBitacora, idEstacion)
            };

            _context.bita_reg_limpieza_varias.Add(bitaNew);
            await _context.SaveChangesAsync();

            // SaveChangesAsync fills in the database-generated id, so 0 here means no key was
            // assigned.
            if (bitaNew.id == 0)
            {
                throw new Exception("ERROR: Error inesperado, no se creo la bitácora.");
            }

            // The new record is returned in the same shape as GetBitacoraById, not as the entity.
            var resp = await getBitacoraPorID(bitaNew.id, idEstacion);

            return resp;
        }

        public async Task<object> UpdateBitaLimpieza(BitacoraLimpiezaDTO bita, int idEstacion)
        {
            // The record is loaded tracked, so the assignments below are written by the single
            // SaveChangesAsync at the end.
            var newBita = await _context.bita_reg_limpieza_varias.FirstOrDefaultAsync(b => b.id == bita.id && b.id_estacion == idEstacion)
                ?? throw new Exception("ERROR: No fue posible encontrar el registro de la bitácora");
            newBita.fecha_operacion = Convert.ToDateTime(bita.fecha_operacion);
            newBita.notas = bita.notas;
            // A request without a file clears the stored supervisor file rather than keeping it.
            newBita.supervisado_por = bita.supervisado_por is null ? null : Utils.ConvertFormFileToByte(bita.supervisado_por);
            newBita.empresa_realiza = bita.empresa_realiza;
            newBita.residuo_recolectado = bita.residuo_recolectado;
            // For logbook id 13 the stored hora_revision is left as it is. Every other logbook
            // overwrites it from the request.
            if(newBita.id_bitacora != 13)
            {
                newBita.hora_revision = Utils.ConvertStringToTimeOnly(bita.hora_revision);
            }
            newBita.cant_residuo = bita.cant_residuo;
            newBita.modificacion = DateTime.Now;
            await _context.SaveChangesAsync();

            // Returns the tracked entity itself, including stored binary fields.
            return newBita;
        }

        public async Task<object> CreatePeriodoLimpieza(JsonElement obj, int idEstacion)
        {
            // Station, folio and both timestamps are overwritten below, so any values for them in
            // the JSON are ignored.
            var model = Utils.ConvertJsonElementToModel<bita_reg_limpieza_varia>(obj);
            if (model.fecha_operacion > model.fecha_final)
            {
                return new ArgumentException("La fecha inicial debe ser mayor a la fecha final", nameof(model.fecha_operacion));
            };

            // These assignments follow the date check, so a rejected request adds nothing to the
            // context.
            model.id_estacion = idEstacion;
            model.folio = await GetNextFolio(model.id_bitacora, idEstacion);
            model.fecha_creacion = DateTime.Now;
            model.modificacion = DateTime.Now;
            _context.bita_reg_limpieza_varias.Add(model);

            await _context.SaveChangesAsync();

            /* respuetsta */

            var isSaved = await _context.bita_reg_limpieza_varias.FindAsync(model.id);

            if (isSaved is not null)
            {
                var cult = new System.Globalization.CultureInfo("es-ES");
                var fecha_Ini = isSaved.fecha_operacion;

                // Exactly seven days are created starting at fecha_operacion; fecha_final does not
                // affect the count. A start on the 3rd gives days 3 through 9.
                for (int i = 0; i < 7; i++)
                {
                    var fecha = Convert.ToDateTime(fecha_Ini).AddDays(i);
                    // day_name uses the es-ES culture, so it holds the Spanish weekday name, such
                    // as "lunes".
                    var Row = new bita_dias_limpieza
                    {
                        id_reg_limpieza = isSaved.id,
                        day_name = fecha.ToString("dddd", cult),
                        fecha = DateOnly.FromDateTime(fecha)
                    };
                    _context.bita_dias_limpiezas.Add(Row);
                }

                // The day rows must be saved first, because their generated ids are needed as
                // id_dia for the answers.
                await _context.SaveChangesAsync();

                var r_True = await _context.bita_dias_limpiezas.Where(b => b.id_reg_limpieza == isSaved.id).Select(v => new { v.id }).ToArrayAsync();
                // The question catalog is chosen by the record's logbook id, so every day receives
                // the same set of questions.
                var bitaP = await _context.bita_cbita_preg_IT_MTOs.Where(b => b.id_bitacora == isSaved.id_bitacora).Select(
                    v => new { v.id }).ToArrayAsync();

                // One answer per day and question, all starting as false; 7 days and 5 questions
                // give 35 rows.
                foreach (var row in r_True)
                {
                    foreach (var p in bitaP)
                    {
                        var readyToSave = new bita_resp_lim_diario
                        {
                            id_pregunta = p.id,
                            id_dia = row.id,
                            respuesta = false
                        };
                        _context.bita_resp_lim_diarios.Add(readyToSave);
                    }
                }
                await _context.SaveChangesAsync();

                // The result is the nested day and answer view, the same one GetPeriodoLimpiezaDia
                // returns.
                return await getRespuestasLimpiezaDiario(isSaved.id, idEstacion);
            }

            return new Exception("Error inesperado, no se guardo correctamente el registro");
        }

        public async Task<object> GetBitacoraById(int idBitacora, int idEstacion)
        {
            var resp = await getBitacoraPorID(idBitacora, idEstacion);

            return resp;
        }

        public async Task<object> GetTablaLimpieza(int idBitacora, int idEstacion)
        {
            // Lists every record of one logbook at the station, newest id first. fecha_final and
            // the signature are left out.
            var resp = await _context.bita_reg_limpieza_varias.Where(b => b.id_estacion == idEstacion && b.id_bitacora == idBitacora).AsNoTracking().Select(b => new
            {
                b.id,
                b.id_bitacora,
                b.folio,
                b.fecha_creacion,
                b.fecha_operacion,
                b.notas,
                b.supervisado_por,
                b.empresa_realiza,
                b.residuo_recolectado,
                b.cant_residuo,
                b.hora_revision,
                b.modificacion
            }).OrderByDescending(b => b.id).ToArrayAsync();

            return resp;
        }

        public async Task<object> GetPeriodoLimpiezaDia(int id, int idEstacion)
        {
            var resp = await getRespuestasLimpiezaDiario(id, idEstacion);

            return resp;
        }

        public async Task<object> GetTablaLimpiezaDiario(int idBitacora, int idEstacion)
        {
            // The listing for the daily variant includes fecha_final and firma_encargado, also
            // ordered newest id first.
            var resp = await _context.bita_reg_limpieza_varias.Where(s => s.id_estacion == idEstacion && s.id_bitacora == idBitacora).Select(
                s => new {
                    s.id,
                    s.folio,
                    s.id_bitacora,
                    s.fecha_operacion,
                    s.fecha_final,
                    s.firma_encargado,
                    s.modificacion
                }).OrderByDescending(o => o.id).ToArrayAsync();

            return resp;
        }

        public async Task<object> UpdateFirmaBitaLimpiezaDiario(FirmaRegLimpiezaDiariaDTO data, int idEstacion)
        {
            var resp = await _context.bita_reg_limpieza_varias.Where(b => b.id == data.id && b.id_estacion == idEstacion).FirstOrDefaultAsync();

            if(resp is null)
            {
                throw new Exception("ERROR: No fue posible encontrar el registro de la bitácora");
            }
            // Sets the signature, the unscheduled-record flag and the modification time in one
            // save, then returns the full nested view.
            resp.firma_encargado = Utils.ConvertFormFileToByte(data.firma_encargado);
            resp.registro_no_programado = data.registro_no_programanda;
            resp.modificacion = DateTime.Now;
            await _context.SaveChangesAsync();

            var ress = await getRespuestasLimpiezaDiario(resp.id, idEstacion);

            return ress;

        }

        public async Task<object> UpdateFirmaByDiaLimpiezaDiario(FirmaDiarioLimpieza data, int IdEstacion)
        {
            // The day is matched through its parent record's station, so a day id belonging to
            // another station is reported as not found.
            var resp = await _context.bita_dias_limpiezas.FirstOrDefaultAsync(d => d.id == data.id && d.id_reg_limpiezaNavigation.id_estacion == IdEstacion);
            if(resp is null)
            {
                throw new Exception("ERROR: No fue posible encontrar el registro de la bitácora");
            }
            // An empty or missing time clears hora_revision; otherwise the string is parsed to a
            // TimeOnly.
            resp.hora_revision = string.IsNullOrEmpty(data.hora_revision) ? null : Utils.ConvertStringToTimeOnly(data.hora_revision);
            resp.supervisado = Utils.ConvertFormFileToByte(data.supervisado);

            // The parent record is loaded only to update its modification time. The same
            // SaveChangesAsync then writes the day and parent changes together.
            var updateP = await _context.bita_reg_limpieza_varias.Where(b => b.id == resp.id_reg_limpieza && b.id_estacion == IdEstacion).FirstOrDefaultAsync();
            updateP.modificacion = DateTime.Now;
            await _context.SaveChangesAsync();

            // Returns the parent record's nested view, not just the updated day.
            var ress = await getRespuestasLimpiezaDiario(resp.id_reg_limpieza, IdEstacion);

            return ress;
        }

    }
}
