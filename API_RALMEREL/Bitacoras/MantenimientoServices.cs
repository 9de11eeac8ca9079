/*
 * Keeps station-scoped maintenance log records: it creates them with a folio numbered per log and
 * per station, overwrites their fields and signature files, and reads them back as anonymous
 * projections. Hermeticity, line and tank test results are each written as an insert-or-update
 * against an existing record, after checking that the record belongs to the station, and each of
 * these returns the whole table for the log. Preventive/corrective records are created together
 * with a checklist row whose flags are all false, and their updates change both rows in one save.
 * Every write goes through the shared context and is saved before the read that builds the
 * returned value.
 */
using API_RALMEREL.Models.ModelBitacoraDTO;
using API_RALMEREL.Models;
using System;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;

namespace API_RALMEREL.Bitacoras
{
    public class MantenimientoServices
    {
        /// <summary>
        /// A single context is shared by all methods, so any entity loaded with tracking is saved
        /// by the next SaveChangesAsync call, even if another method loaded it.
        /// </summary>
        private readonly renlanix_ralmerel_certificadoContext _context;

        public MantenimientoServices(renlanix_ralmerel_certificadoContext context)
        {
            _context = context;
        }

        /// <summary>
        /// Max over the nullable folio yields null when the log has no records for this station;
        /// null + 1 stays null and the ?? gives 1. With existing folios 3 and 7 the next folio is
        /// 8. The query runs synchronously, before the new row is added.
        /// </summary>
        private int GetNextFolio(int idBitacora, int idEstacion)
        {
            return _context.bita_reg_mtos.Where(b => b.id_estacion == idEstacion && b.id_bitacora == idBitacora).Max(v => v.folio) + 1 ?? 1;
        }

        //Los resultados de pruebas solo se guardan en registros de la estación
        private async Task VerificarRegistroEstacion(int idReg, int idEstacion)
        {
            // Both the id and the station must match, so a record id from another station fails
            // the same way as an id that does not exist.
            if (!await _context.bita_reg_mtos.AnyAsync(m => m.id == idReg && m.id_estacion == idEstacion))
            {
                throw new Exception("ERROR: No fue posible encontrar la bitacora, verifica los datos enviados");
            }
        }

        /// <summary>
        /// The projection leaves out the result collections and returns null, not an exception,
        /// when no record matches for the station. AsNoTracking keeps the read from adding entities
        /// to the shared context.
        /// </summary>
        async private Task<dynamic> getBitacoraPorID(int id, int idEstacion)
        {
            var objResult = await _context.bita_reg_mtos.Where(b => b.id == id && b.id_estacion == idEstacion)
                .AsNoTracking()
                .Select(b => new
                {
                    b.id,
                    b.id_bitacora,
                    b.folio,
                    b.fecha_creacion,
                    b.fecha_operacion,
                    b.hora_inicio,
                    b.hora_final,
                    b.supervisado_por,
                    b.modificacion,
                    b.notas,
                    b.desc_actividad,
                    b.nombre_realiza,
                    b.firma_realiza,
                    b.nombre_supervisa,
                    b.firma_supervisa
                })
                .FirstOrDefaultAsync();
            return objResult;

        }

        /// <summary>
        /// Selecting the bita_cpreg_mto_preventivos navigation inside the projection makes EF load
        /// the checklist rows without an Include.
        /// </summary>
        private async Task<dynamic> getMtoCorrectivoPreventivo(int idReg, int idEstacion)
        {
            var objResult = await _context.bita_reg_mtos.AsNoTracking().Where(b => b.id == idReg && b.id_estacion == idEstacion)
                .Select(b => new
                {
                    b.id,
                    b.id_bitacora,
                    b.folio,
                    b.fecha_operacion,
                    b.hora_inicio,
                    b.hora_final,
                    b.desc_actividad,
                    b.nombre_realiza,
                    b.nombre_supervisa,
                    b.firma_supervisa,
                    b.firma_realiza,
                    b.bita_cpreg_mto_preventivos
                })
                .FirstOrDefaultAsync();
            return objResult;
        }

        public async Task<dynamic> CreateBitacora(int idBitacora, int idEstacion)
        {
            // A new record has only its keys, folio and timestamps. The activity fields and
            // signatures stay empty until UpdateBitacora fills them.
            var bita = new bita_reg_mto
            {
                id_estacion = idEstacion,
                id_bitacora = idBitacora,
                folio = GetNextFolio(idBitacora, idEstacion),
                fecha_creacion = DateTime.Now,
                modificacion = DateTime.Now,
            };
            _context.bita_reg_mtos.Add(bita);
            await _context.SaveChangesAsync();
            // After SaveChangesAsync, EF writes the generated key back into the entity. An id
            // still at 0 means no key came back.
            if (bita.id == 0)
            {
                throw new Exception("ERROR: Error inesperado, no se creo la bitácora.");
            }
            // The record is read again through the projection, so create and GetBitacoraByID
            // return the same shape.
            return await getBitacoraPorID(bita.id, idEstacion);
        }

        public async Task<dynamic> UpdateBitacora(BitaMtoUpdDTO bita, int idEstacion)
        {
            // The query is tracked, not AsNoTracking, so the assignments below are detected and
            // saved by SaveChangesAsync.
            var mto = await _context.bita_reg_mtos.FirstOrDefaultAsync(m => m.id == bita.id && m.id_estacion == idEstacion);

            if (mto == null)
            {
                throw new Exception("ERROR: No fue posible encontrar la bitacora, verifica los datos enviados");
            }

            mto.fecha_operacion = bita.fecha_operacion;
            mto.modificacion = DateTime.Now;
            mto.notas = bita.notas;
            mto.desc_actividad = bita.desc_actividad;
            // Every field is overwritten from the DTO. A null time string clears the stored time
            // instead of keeping it, so a partial DTO blanks the fields it leaves out.
            mto.hora_inicio = bita.hora_inicio  != null ? Utils.ConvertStringToTimeOnly(bita.hora_inicio) : null;
            mto.hora_final = bita.hora_final != null ? Utils.ConvertStringToTimeOnly(bita.hora_final): null;
            mto.nombre_realiza = bita.nombre_realiza;
            mto.nombre_supervisa = bita.nombre_supervisa;
            mto.supervisado_por = Utils.ConvertFormFileToByte(bita.supervisado_por);
            // A missing signature file sets the stored signature to null, which erases the earlier
            // one.
            mto.firma_realiza = bita.firma_realiza == null ? null: Utils.ConvertFormFileToByte(bita.firma_realiza);
            mto.firma_supervisa = bita.firma_supervisa == null ? null : Utils.ConvertFormFileToByte(bita.firma_supervisa);
            await _context.SaveChangesAsync();
            // The tracked entity itself is returned, not the projection that the create and get
            // methods return.
            return mto;
        }

        public async Task<dynamic> GetBitacoraByID(int idBitacora, int idEstacion)
        {
            return await getBitacoraPorID(idBitacora, idEstacion);
        }

        public async Task<dynamic> GetTablaMto(int idBitacora, int idEstacion)
        {
            // All records of one log for this station are returned, newest id first, each with its
            // three result collections.
            var objResult = await _context.bita_reg_mtos.Where(b => b.id_bitacora == idBitacora 
            && b.id_estacion == idEstacion)
                .AsNoTracking()
                .Select(o => new
                {
                    o.id,
                    o.id_bitacora,
                    o.supervisado_por,
                    o.modificacion,
                    o.fecha_creacion,
                    o.fecha_operacion,
                    o.notas,
                    o.hora_inicio,
                    o.hora_final,
                    o.desc_actividad,
                    o.nombre_realiza,
                    o.firma_realiza,
                    o.nombre_supervisa,
                    o.firma_supervisa,
                    o.folio,
                    o.bita_resul_hermes,
                    o.bita_resul_tanques,
                    o.bita_resul_lineas,
            })
                .OrderByDescending(o => o.id)
                .ToArrayAsync();
            return objResult;
        }

        public async Task<dynamic> CreateResultHermeticidad(ResultPruebaHermeDTO bita, int idEstacion)
        {
            await VerificarRegistroEstacion(bita.id_reg_mto, idEstacion);
            // Only the first result row of the record is looked at, so repeated calls update that
            // row instead of adding new ones.
            var result = await _context.bita_resul_hermes.Where(r => r.id_reg_mto == bita.id_reg_mto).FirstOrDefaultAsync();
            if (result == null)
            {
                result = new bita_resul_herme
                {
                    id_reg_mto = bita.id_reg_mto,
                    fecha_creacion = DateTime.Now,
                    fecha_operacion = Convert.ToDateTime(bita.fecha_operacion),
                    hora_inicio = bita.hora_inicio != null ? Utils.ConvertStringToTimeOnly(bita.hora_inicio): null,
                    hora_final = bita.hora_final != null ? Utils.ConvertStringToTimeOnly(bita.hora_final) : null,
                    empresa_realiza = bita.empresa_realiza,
                    tecnico_realiza = bita.tecnico_realiza,
                    acre_ema = bita.acre_ema,
                    firma_responsable = Utils.ConvertFormFileToByte(bita.firma_responsable) ?? throw new Exception("La firma es requerida"),
                    informe = bita.informe,
                };
                _context.bita_resul_hermes.Add(result);
            }
            else
            {
                // The update branch keeps the original fecha_creacion and replaces every other
                // field.
                result.fecha_operacion = Convert.ToDateTime(bita.fecha_operacion);
                result.hora_inicio = bita.hora_inicio != null ? Utils.ConvertStringToTimeOnly(bita.hora_inicio) : null;
                result.hora_final = bita.hora_final != null ? Utils.ConvertStringToTimeOnly(bita.hora_final) : null;
                result.empresa_realiza = bita.empresa_realiza;
                result.tecnico_realiza = bita.tecnico_realiza;
                result.acre_ema = bita.acre_ema;
                // If this throws, the fields already assigned above are changed on the tracked
                // entity but are not saved by this call.
                result.firma_responsable = Utils.ConvertFormFileToByte(bita.firma_responsable) ?? throw new Exception("La firma es requerida");
                result.informe = bita.informe;
            }
            await _context.SaveChangesAsync();
            // The returned table is chosen by the DTO's id_bitacora, which is not read from the
            // verified record.
            return await GetTablaMto(bita.id_bitacora, idEstacion);
        }

        public async Task<dynamic> CreateResultadoLinea(ResultPruebaLineaDTO b, int idEstacion)
        {
            await VerificarRegistroEstacion(b.id_reg_mto, idEstacion);
            // This uses the same insert-or-update pattern as hermeticity: the first line result of
            // the record is updated, or a new one is added.
            var result = await _context.bita_resul_lineas.Where(r => r.id_reg_mto == b.id_reg_mto).FirstOrDefaultAsync();
            if (result == null)
            {
                result = new bita_resul_linea
                {
                    id_reg_mto = b.id_reg_mto,
                    fecha_creacion = DateTime.Now,
                    fecha_operacion = Convert.ToDateTime(b.fecha_operacion),
                    num_linea = b.num_linea,
                    producto = b.producto,
                    perdida = b.perdida,
                    resultado = b.resultado,
                };
                _context.bita_resul_lineas.Add(result);
            }
            else
            {
                result.fecha_operacion = Convert.ToDateTime(b.fecha_operacion);
                result.num_linea = b.num_linea;
                result.producto = b.producto;
                result.perdida = b.perdida;
                result.resultado = b.resultado;
            }
            await _context.SaveChangesAsync();
            return await GetTablaMto(b.id_bitacora, idEstacion);
        }

        public async Task<dynamic> CreateResultadoTanque(ResultPruebaTanqueDTO b, int idEstacion)
        {
            await VerificarRegistroEstacion(b.id_reg_mto, idEstacion);
            // Tank results follow the same pattern, with the first row per record being the one
            // that is updated.
            var result = await _context.bita_resul_tanques.Where(r => r.id_reg_mto == b.id_reg_mto).FirstOrDefaultAsync();
            if (result == null)
            {
                result = new bita_resul_tanque
                {
                    id_reg_mto = b.id_reg_mto,
                    fecha_creacion = DateTime.Now,
                    fecha_operacion = Convert.ToDateTime(b.fecha_operacion),
                    num_tanque = b.num_tanque,
                    producto = b.producto,
                    capacidad = b.capacidad,
                    resultado = b.resultado,
                    pared_tanque = b.pared_tanque,
                };
                _context.bita_resul_tanques.Add(result);
            }
            else
            {
                // Only fecha_creacion is kept on update. The remaining fields come straight from
                // the DTO.
                result.fecha_operacion = Convert.ToDateTime(b.fecha_operacion);
                result.num_tanque = b.num_tanque;
                result.producto = b.producto;
                result.capacidad = b.capacidad;
                result.resultado = b.resultado;
                result.pared_tanque = b.pared_tanque;
            }
            await _context.SaveChangesAsync();
            return await GetTablaMto(b.id_bitacora, idEstacion);
        }

        public async Task<dynamic> CreateBitacoraMtoPrevCorrectivo(int idBitacora, int idEstacion)
        {
            var mto = new bita_reg_mto();
            mto.id_bitacora = idBitacora;
            mto.fecha_creacion = DateTime.Now;
            mto.id_estacion = idEstacion;
            mto.folio = GetNextFolio(idBitacora, idEstacion);
            mto.modificacion = DateTime.Now;
            _context.bita_reg_mtos.Add(mto);
            // The first save is needed to get the generated id that the checklist row points to.
            // The two saves are separate, so if the second one throws, the record stays without a
            // checklist.
            await _context.SaveChangesAsync();
            // FindAsync returns the entity the context is already tracking, so this normally finds
            // the row that was just added.
            var isSaved = await _context.bita_reg_mtos.FindAsync(mto.id);
            if (isSaved != null)
            {
                // Each new checklist starts with all protective-equipment flags false and an empty
                // otro, which UpdateBitacoraMtoPrevCorrectivo later overwrites.
                var preven = new bita_cpreg_mto_preventivo();
                preven.id_reg_mto = isSaved.id;
                preven.guante = false;
                preven.chaleco = false;
                preven.casco = false;
                preven.extintor = false;
                preven.arnes = false;
                preven.biombos = false;
                preven.lentes = false;
                preven.otro = "";
                _context.bita_cpreg_mto_preventivos.Add(preven);
                await _context.SaveChangesAsync();
                // The record is read back with its checklist, in the same shape that the update
                // and get methods return.
                return await getMtoCorrectivoPreventivo(isSaved.id, idEstacion);
            }
            else
            {
                throw new Exception("Error inesperado, no se guardo correctamente el registro");
            }
        }

        public async Task<dynamic> UpdateBitacoraMtoPrevCorrectivo(BitaMtoPrevCorrectivoDTO b, int idEstacion)
        {
            var mto = await _context.bita_reg_mtos.FirstOrDefaultAsync(m => m.id == b.id && m.id_estacion == idEstacion);
            if (mto == null)
            {
                throw new Exception("ERROR: No fue posible encontrar la bitacora, verifica los datos enviados");
            }
            // The checklist row must match both the DTO's checklist id and this record. Otherwise
            // the method throws before any field is changed.
            var bitaMtoPreven = await _context.bita_cpreg_mto_preventivos.Where(m => m.id == b.bita_cpreg_mto_preventivo.id && m.id_reg_mto == mto.id).FirstOrDefaultAsync()
                ?? throw new Exception("ERROR: No fue posible encontrar la bitacora, verifica los datos enviados");
            mto.fecha_operacion = b.fecha_operacion;
            mto.modificacion = DateTime.Now;
            // A null time string clears the stored time.
            mto.hora_inicio = b.hora_inicio != null ? Utils.ConvertStringToTimeOnly(b.hora_inicio) : null;
            mto.hora_final = b.hora_final != null ? Utils.ConvertStringToTimeOnly(b.hora_final) : null;
            mto.desc_actividad = b.desc_actividad;
            mto.nombre_realiza = b.nombre_realiza;
            mto.nombre_supervisa = b.nombre_supervisa;
            // Unlike UpdateBitacora, both signatures are converted without a null check, so the
            // helper's result for a missing file is stored.
            mto.firma_realiza = Utils.ConvertFormFileToByte(b.firma_realiza);
            mto.firma_supervisa = Utils.ConvertFormFileToByte(b.firma_supervisa);
            bitaMtoPreven.arnes = b.bita_cpreg_mto_preventivo.arnes;
            bitaMtoPreven.biombos = b.bita_cpreg_mto_preventivo.biombos;
            bitaMtoPreven.casco = b.bita_cpreg_mto_preventivo.casco;
            bitaMtoPreven.chaleco = b.bita_cpreg_mto_preventivo.chaleco;
            bitaMtoPreven.extintor = b.bita_cpreg_mto_preventivo.extintor;
            bitaMtoPreven.guante = b.bita_cpreg_mto_preventivo.guante;
            bitaMtoPreven.lentes = b.bita_cpreg_mto_preventivo.lentes;
            bitaMtoPreven.otro = b.bita_cpreg_mto_preventivo.otro;
            // One save stores the record and its checklist changes together.
            await _context.SaveChangesAsync();
            return await getMtoCorrectivoPreventivo(mto.id, idEstacion);
        }

        public async Task<dynamic> GetBitaMtoCorrectivoPreventivo(int idReg, int idEstacion)
        {
            // This method only forwards to the projection, so it returns null when the record is
            // not found for the station.
            return await getMtoCorrectivoPreventivo(idReg, idEstacion);
        }
    }
}
