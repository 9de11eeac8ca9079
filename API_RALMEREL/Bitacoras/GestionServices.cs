/*
 * Stores and returns log ("bitacora") records for one station, in three kinds: price updates,
 * product reception/unload, and dispenser work, plus a per-station product catalog. Each Create
 * method computes the next folio for its bitacora and station, inserts a header row, saves it to
 * obtain the generated id, then returns a fresh read-only projection of that row. Update methods
 * load a tracked entity filtered by id and station, copy the DTO fields onto it, save once, and
 * re-read through the same private projection. Every query is scoped by the station id, so a
 * record of another station behaves as missing. Readers return anonymous projections typed as
 * object.
 */
using API_RALMEREL.Models;
using API_RALMEREL.Models.ModelBitacoraDTO;
using Entidades;
using Microsoft.EntityFrameworkCore;
using Servicios;
using System.Text.Json;

namespace API_RALMEREL.Bitacoras
{
    /// <summary>
    /// All members share one injected EF context. Update methods rely on its change tracking: they
    /// modify loaded entities in place and only persist them at SaveChangesAsync.
    /// </summary>
    public class GestionServices
    {
        /// <summary>
        /// Single unit of work for every method here. Entities added or changed by one call stay
        /// pending in it until that call saves.
        /// </summary>
        private readonly renlanix_ralmerel_certificadoContext _context;

        public GestionServices(renlanix_ralmerel_certificadoContext context)
        {
            _context = context;
        }

        /// <summary>
        /// Folio numbering is per bitacora and per station: the highest existing folio plus one.
        /// With no rows, MaxAsync over the nullable folio yields null, coalesced to 0, so the first
        /// record gets folio 1. With folios 1, 2 and 5 the next is 6; gaps are not reused.
        /// </summary>
        private async Task<int> GetNextFolio_ActualizaPrecio(int idBitacora, int idEstacion)
        {
            int last = await _context.bita_actualiza_precios.Where(b => b.id_estacion == idEstacion && b.id_bitacora == idBitacora).MaxAsync(v => v.folio) ?? 0;
            return last + 1;
        }

        /// <summary>
        /// Same folio rule as the price-update counter, counted only over reception/unload records
        /// of this bitacora and station.
        /// </summary>
        private async Task<int> GetNextFolio_RecepcionDescargaProducto(int idBitacora, int idEstacion)
        {
            int last = await _context.bita_recepcion_productos.Where(b => b.id_estacion == idEstacion && b.id_bitacora == idBitacora).MaxAsync(v => v.folio) ?? 0;
            return last + 1;
        }

        /// <summary>
        /// Same folio rule, counted only over dispenser records of this bitacora and station.
        /// </summary>
        private async Task<int> GetNextFolio_Dispensario(int idBitacora, int idEstacion)
        {
            int last = await _context.bita_dispensarios.Where(b => b.id_estacion == idEstacion && b.id_bitacora == idBitacora).MaxAsync(v => v.folio) ?? 0;
            return last + 1;
        }

        /// <summary>
        /// Returns one price-update header with its detail rows, or null when the id exists only
        /// under another station. The detail collection is projected as whole entities, not a
        /// column subset.
        /// </summary>
        private async Task<object> getBitaActualizacionPrecio(int idReg, int idEstacion)
        {
            try
            {
                // AsNoTracking keeps this read from attaching entities, so it does not interfere
                // with entities an update method has just saved.
                return await _context.bita_actualiza_precios.AsNoTracking()
                                    .Where(b => b.id == idReg && b.id_estacion == idEstacion)
                                    .Select(b => new
                                        {
                                            b.id,
                                            b.id_bitacora,
                                            b.folio,
                                            b.fecha_creacion,
                                            b.modificacion,
                                            b.bita_actualiza_precio_detalles
                                        }).FirstOrDefaultAsync();
            }
            catch (Exception ex)
            {
                // Every failure reaches the caller as a plain Exception whose message starts with
                // "SERVICE_BITACORA: ", followed by the original message.
                throw new Exception("SERVICE_BITACORA: " + ex.Message);
            }
        }

        /// <summary>
        /// Single reception/unload record by id and station, or null when none matches. Detail rows
        /// are reduced to the listed columns, so the navigation back to the header is not
        /// serialized.
        /// </summary>
        private async Task<object> getBitaRecepcionDescargaProducto(int idReg, int idEstacion)
        {
            try
            {
                return await _context.bita_recepcion_productos.AsNoTracking()
                                    .Where(b => b.id == idReg && b.id_estacion == idEstacion)
                                    .Select(b => new
                                        {
                                            b.id,
                                            b.id_bitacora,
                                            b.folio,
                                            b.fecha_creacion,
                                            b.modificacion,
                                            b.guantes,
                                            b.tierra_fisica,
                                            b.extintores,
                                            b.calzas,
                                            b.biombos,
                                            b.num_sello_1,
                                            b.num_sello_2,
                                            b.nombre_chofer,
                                            b.firma_chofer,
                                            b.observaciones,
                                            b.firma_autoriza,
                                            bita_recepcion_producto_detalles = b.bita_recepcion_producto_detalles.Select(d => new { 
                                                d.id,
                                                d.id_recepcion,
                                                d.id_producto,
                                                d.litros,
                                                d.fac_rem,
                                                d.hora_inicio,
                                                d.hora_fin 
                                            })
                                        }).FirstOrDefaultAsync();
            }
            catch (Exception ex)
            {
                throw new Exception("SERVICE_BITACORA: " + ex.Message);
            };
        }

        /// <summary>
        /// All reception/unload records of one bitacora and station, with the same shape as the
        /// single-record projection. The array is ordered newest id first and is empty when nothing
        /// matches.
        /// </summary>
        private async Task<object> getTablaBitaRecepcionDescargaProducto(int idBitacora, int idEstacion)
        {
            try
            {
                return await _context.bita_recepcion_productos.AsNoTracking()
                                    .Where(b => b.id_bitacora == idBitacora && b.id_estacion == idEstacion)
                                    .Select(b => new
                                    {
                                        b.id,
                                        b.id_bitacora,
                                        b.folio,
                                        b.fecha_creacion,
                                        b.modificacion,
                                        b.guantes,
                                        b.tierra_fisica,
                                        b.extintores,
                                        b.calzas,
                                        b.biombos,
                                        b.num_sello_1,
                                        b.num_sello_2,
                                        b.nombre_chofer,
                                        b.firma_chofer,
                                        b.observaciones,
                                        b.firma_autoriza,
                                        bita_recepcion_producto_detalles = b.bita_recepcion_producto_detalles.Select(d => new {
                                            d.id,
                                            d.id_recepcion,
                                            d.id_producto,
                                            d.litros,
                                            d.fac_rem,
                                            d.hora_inicio,
                                            d.hora_fin
                                        })
                                    }).OrderByDescending(b => b.id).ToArrayAsync();
            }
            catch (Exception ex)
            {
                throw new Exception("SERVICE_BITACORA: " + ex.Message);
            };
        }

        /// <summary>
        /// Single dispenser record by id and station, or null. fecha_operacion stays null until
        /// UpdateDispensario sets it.
        /// </summary>
        private async Task<object> getBitaDispensario(int idReg, int idEstacion)
        {
            try
            {
                return await _context.bita_dispensarios.AsNoTracking()
                                    .Where(b => b.id == idReg && b.id_estacion == idEstacion)
                                    .Select(b => new
                                    {
                                        b.id,
                                        b.id_bitacora,
                                        b.folio,
                                        b.fecha_creacion,
                                        b.fecha_operacion,
                                        b.modificacion,
                                        b.descripcion_act,
                                        b.nombre_realiza,
                                        b.firma_realiza,
                                        b.nombre_supervisa,
                                        b.firma_supervisa,
                                        bita_dispensario_detalles = b.bita_dispensario_detalles.Select(d => new
                                        {
                                            d.id,
                                            d.id_reg_dispensario,
                                            d.num_dispensario,
                                            d.posicion_carga,
                                            d.hora_inicio,
                                            d.hora_final
                                        })
                                    }).FirstOrDefaultAsync();
            }
            catch (Exception ex)
            {
                throw new Exception("SERVICE_BITACORA: " + ex.Message);
            }
        }

        /// <summary>
        /// All dispenser records of one bitacora and station, ordered by folio descending, whereas
        /// the reception table is ordered by id.
        /// </summary>
        private async Task<object> getTablaDispensarios(int idBitacora, int idEstacion)
        {
            try
            {
                return await _context.bita_dispensarios.AsNoTracking()
                                    .Where(b => b.id_bitacora == idBitacora && b.id_estacion == idEstacion)
                                    .Select(b => new
                                    {
                                        b.id,
                                        b.id_bitacora,
                                        b.folio,
                                        b.fecha_creacion,
                                        b.fecha_operacion,
                                        b.modificacion,
                                        b.descripcion_act,
                                        b.nombre_realiza,
                                        b.firma_realiza,
                                        b.nombre_supervisa,
                                        b.firma_supervisa,
                                        bita_dispensario_detalles = b.bita_dispensario_detalles.Select(d => new
                                        {
                                            d.id,
                                            d.id_reg_dispensario,
                                            d.num_dispensario,
                                            d.posicion_carga,
                                            d.hora_inicio,
                                            d.hora_final
                                        })
                                    }).OrderByDescending(b => b.folio).ToArrayAsync();
            }
            catch (Exception ex)
            {
                throw new Exception("SERVICE_BITACORA: " + ex.Message);
            }
        }

        /// <summary>
        /// Creates a price-update sheet with a fixed set of detail lines. The header must be saved
        /// first, because the detail rows need its generated id as id_act_precio.
        /// </summary>
        public async Task<object> CreateActualizacionPrecio(int idEstacion, int idBitacora)
        {
            bita_actualiza_precio bita = new()
            {
                id_bitacora = idBitacora,
                fecha_creacion = DateTime.Now,
                id_estacion = idEstacion,
                folio = await GetNextFolio_ActualizaPrecio(idBitacora, idEstacion),
                modificacion = DateTime.Now,
            };

            _context.bita_actualiza_precios.Add(bita);
            await _context.SaveChangesAsync();

            // The entity was just added and saved through this context, so FindAsync normally
            // returns the same tracked instance, now holding the database id.
            var isSaved = await _context.bita_actualiza_precios.FindAsync(bita.id);
            if (isSaved != null)
            {
                // Pre-creates fifteen empty lines numbered 1 to 15. They are later filled one at a
                // time by UpdateActualizacionPrecio; GetTablaPrecios counts them as done once
                // signed.
                for (int x = 0; x < 15; x++)
                {
                    var detalle = new bita_actualiza_precio_detalle();
                    detalle.id_act_precio = isSaved.id;
                    detalle.numeral = x + 1;
                    _context.bita_actualiza_precio_detalles.Add(detalle);
                }

                // Second save commits all fifteen detail rows together, after the header already
                // exists.
                await _context.SaveChangesAsync();

                // Returns the projection re-read from the database rather than the tracked entity.
                return await getBitaActualizacionPrecio(isSaved.id, idEstacion);
            }

            // In this branch no exception is thrown; the caller receives the message string as the
            // result object.
            return new Exception("Error inesperado, no se guardo correctamente el registro").Message;
        }

        /// <summary>
        /// Fills one of the fifteen detail lines. The lookup requires the line id, its parent id,
        /// and a parent belonging to this station; any mismatch throws before anything changes.
        /// </summary>
        public async Task<object> UpdateActualizacionPrecio(int idEstacion, ActualizacionPrecioDetalleDTO dto)
        {
            bita_actualiza_precio_detalle detalleAP = await _context.bita_actualiza_precio_detalles.FirstOrDefaultAsync(d => d.id == dto.id && d.id_act_precio == dto.id_act_precio && d.id_act_precioNavigation.id_estacion == idEstacion)
                ?? throw new Exception("ERROR: No se encontraron registros, verifica los datos enviados");
            detalleAP.folio_cre = dto.folio_cre;
            // Convert.ToDateTime and Convert.ToDecimal parse the DTO values; input they cannot
            // convert throws a FormatException, and nothing is saved.
            detalleAP.fecha_act = Convert.ToDateTime(dto.fecha_act);
            detalleAP.precio_regular = Convert.ToDecimal(dto.precio_regular);
            detalleAP.precio_prem = Convert.ToDecimal(dto.precio_prem);
            detalleAP.precio_diesel = Convert.ToDecimal(dto.precio_diesel);
            // The stored signature is overwritten on every update with whatever the form file
            // converts to. GetTablaPrecios treats a non-null value as a completed line.
            detalleAP.firma_autoriza = Utils.ConvertFormFileToByte(dto.firma_autoriza);

            // The parent header's modificacion is bumped too, so the sheet shows when any of its
            // lines last changed.
            bita_actualiza_precio detalle = await _context.bita_actualiza_precios.FindAsync(dto.id_act_precio);
            detalle.modificacion = DateTime.Now;

            // One save commits both the line and the header timestamp.
            await _context.SaveChangesAsync();

            return await getBitaActualizacionPrecio(dto.id_act_precio, idEstacion);
        }

        /// <summary>
        /// Public wrapper; note the argument order here is station first, while the private getter
        /// takes the record id first.
        /// </summary>
        public async Task<object> GetActualizacionPrecio(int idEstacion, int idRegistro)
        {
            return await getBitaActualizacionPrecio(idRegistro, idEstacion);
        }

        /// <summary>
        /// Lists the price-update sheets of one bitacora and station, newest id first, each with a
        /// progress label.
        /// </summary>
        public async Task<object> GetTablaPrecios(int idBitacora, int idEstacion)
        {
            try
            {
                return await _context.bita_actualiza_precios.AsNoTracking()
                                    .Where(b => b.id_estacion == idEstacion && b.id_bitacora == idBitacora)
                                    .Select(b => new
                                    {
                                        b.id,
                                        b.folio,
                                        b.fecha_creacion,
                                        b.modificacion,
                                        totalRegistros = string.Format("{0} de {1} Completado", b.bita_actualiza_precio_detalles.Where(b => b.firma_autoriza != null).Count(), b.bita_actualiza_precio_detalles.Count()),
                                        b.bita_actualiza_precio_detalles
                                    }).OrderByDescending(o => o.id).ToArrayAsync();
            }
            catch (Exception ex)
            {
                throw new Exception("SERVICE_BITACORA: " + ex.Message);
            }
        }

        /// <summary>
        /// Upsert into the station's product catalog. An id of 0 means a new product; any other id
        /// must already exist under this station.
        /// </summary>
        public async Task<object> InsertOrUpdateProducto(JsonElement datosJson, int idEstacion)
        {
            var productoDTO = Utils.ConvertJsonElementToModel<bita_cproducto>(datosJson);
            if (productoDTO.id == 0)
            {
                // The station comes from the parameter, not the JSON, and new products start
                // active.
                productoDTO.id_estacion = idEstacion;
                productoDTO.baja = false;
                _context.bita_cproductos.Add(productoDTO);
            }
            else
            {
                // The filter includes the station, so an id from another station throws instead of
                // being edited.
                var producto = await _context.bita_cproductos.Where(pr => pr.id == productoDTO.id && pr.id_estacion == idEstacion).FirstOrDefaultAsync()
                    ?? throw new Exception("ERROR: No se encontraron registros, verifica los datos enviados");
                producto.producto = productoDTO.producto;
                // Saving a product always reactivates it, even if it had been marked baja.
                producto.baja = false;
                producto.id_estacion = idEstacion;
            }

            await _context.SaveChangesAsync();

            // Returns the whole catalog, inactive products included, so the caller can refresh its
            // list.
            return await GetProductoAll(idEstacion);
        }

        /// <summary>
        /// Soft delete: only the id is read from the JSON, and the row keeps existing with its baja
        /// flag set to the given value. Passing false restores the product.
        /// </summary>
        public async Task<object> DeleteProducto(JsonElement datosJson, int idEstacion, bool baja)
        {
            var productoDTO = Utils.ConvertJsonElementToModel<bita_cproducto>(datosJson);
            var producto = await _context.bita_cproductos.Where(pr => pr.id == productoDTO.id && pr.id_estacion == idEstacion).FirstOrDefaultAsync();
            if (producto == null)
            {
                throw new Exception("ERROR: no fue posible eliminar el producto, no se encontro registrado el la base de datos");
            }

            // No row is removed, so references to the product from reception detail rows stay
            // valid.
            producto.baja = baja;
            await _context.SaveChangesAsync();
            return await GetProductoAll(idEstacion);
        }

        /// <summary>
        /// Only products not marked baja, for pickers where inactive products must not be offered.
        /// </summary>
        public async Task<object> GetProductoActivo(int idEstacion)
        {
            try
            {
                return await _context.bita_cproductos.AsNoTracking().Where(pr => pr.id_estacion == idEstacion && pr.baja == false)
                                                .Select(p => new { p.id, p.producto, p.baja }).ToArrayAsync();
            }
            catch (Exception ex)
            {
                throw new Exception("SERVICE_BITACORA: " + ex.Message);
            }

        }

        /// <summary>
        /// Every product of the station regardless of baja, the list returned after upserts and
        /// deletes.
        /// </summary>
        public async Task<object> GetProductoAll(int idEstacion)
        {
            try
            {
                return await _context.bita_cproductos.AsNoTracking().Where(p => p.id_estacion == idEstacion)
                                                .Select(p => new { p.id, p.producto, p.baja }).ToArrayAsync();
            }
            catch (Exception ex)
            {
                throw new Exception("SERVICE_BITACORA: " + ex.Message);
            }

        }

        /// <summary>
        /// Creates a reception/unload record whose five safety checks start as false and whose
        /// seals, driver and signatures start empty; UpdateRecepcionDescargaProducto fills them
        /// later.
        /// </summary>
        public async Task<object> CreateRecepcionDescargaProducto(int idEstacion, int idBitacora)
        {
            bita_recepcion_producto bita = new()
            {
                id_bitacora = idBitacora,
                fecha_creacion = DateTime.Now,
                id_estacion = idEstacion,
                folio = await GetNextFolio_RecepcionDescargaProducto(idBitacora, idEstacion),
                modificacion = DateTime.Now,
                guantes = false,
                tierra_fisica = false,
                extintores = false,
                calzas = false,
                biombos = false,
            };

            _context.bita_recepcion_productos.Add(bita);
            await _context.SaveChangesAsync();

            // Reload by the generated id to confirm the insert before projecting it.
            var isSaved = await _context.bita_recepcion_productos.FindAsync(bita.id);

            if (isSaved != null)
            {
                return await getBitaRecepcionDescargaProducto(isSaved.id, idEstacion);
            }

            return new Exception("Error inesperado, no se guardo correctamente el registro").Message;
        }

        /// <summary>
        /// Overwrites the header fields of one reception record from the JSON body and appends new
        /// product lines.
        /// </summary>
        public async Task<object> UpdateRecepcionDescargaProducto(JsonElement obj, int idEstacion)
        {
            var dto = Utils.ConvertJsonElementToModel<RecepcionProductoDTO>(obj);

            // The lookup requires both id and station, so a record of another station throws the
            // "no se encontraron registros" error.
            var recepcion = await _context.bita_recepcion_productos.FirstOrDefaultAsync(r => r.id == dto.id && r.id_estacion == idEstacion)
                ?? throw new Exception("ERROR: No se encontraron registros, verifica los datos enviados");

            recepcion.modificacion = DateTime.Now;
            recepcion.guantes = dto.guantes;
            recepcion.tierra_fisica = dto.tierra_fisica;
            recepcion.extintores = dto.extintores;
            recepcion.calzas = dto.calzas;
            recepcion.biombos = dto.biombos;
            recepcion.num_sello_1 = dto.num_sello_1;
            recepcion.num_sello_2 = dto.num_sello_2;
            recepcion.nombre_chofer = dto.nombre_chofer;
            // Signatures arrive as base64 text. A null value clears the stored signature rather
            // than keeping the previous one, so the client must resend existing signatures on each
            // save.
            recepcion.firma_chofer = dto.firma_chofer != null ? Utils.ConvertBase64ToByte(dto.firma_chofer) : null;
            recepcion.observaciones = dto?.observaciones;
            recepcion.firma_autoriza = dto.firma_autoriza != null ? Utils.ConvertBase64ToByte(dto.firma_autoriza) : null;

            // Only lines with id 0 are inserted. Lines that already have an id are ignored: they
            // are neither updated nor removed by this method.
            if (dto.bita_recepcion_producto_detalles.Count() > 0)
            {
                foreach (var detalle in dto.bita_recepcion_producto_detalles.Where(d => d.id == 0))
                {
                    var aux = new bita_recepcion_producto_detalle();
                    aux.id_recepcion = recepcion.id;
                    aux.id_producto = detalle.id_producto;
                    aux.litros = detalle.litros;
                    aux.fac_rem = detalle.fac_rem;
                    // Time strings become TimeOnly values through the shared helper before
                    // storing.
                    aux.hora_inicio = Utils.ConvertStringToTimeOnly(detalle.hora_inicio);
                    aux.hora_fin = Utils.ConvertStringToTimeOnly(detalle?.hora_fin);
                    _context.bita_recepcion_producto_detalles.Add(aux);
                }
            }

            // One save commits the header changes and all new lines together.
            await _context.SaveChangesAsync();

            // Re-reads through the no-tracking projection, so the response includes the ids
            // generated for the new lines.
            return await getBitaRecepcionDescargaProducto(recepcion.id, recepcion.id_estacion);
        }

        /// <summary>
        /// Thin public wrapper; the arguments keep the private getter's order.
        /// </summary>
        public async Task<object> GetRecepcionDescargProducto(int idReg, int idEstacion)
        {
            return await getBitaRecepcionDescargaProducto(idReg, idEstacion);
        }

        /// <summary>
        /// Thin public wrapper over the reception table query.
        /// </summary>
        public async Task<object> GetTablaRecepcionDescargProducto(int idBitacora, int idEstacion)
        {
            return await getTablaBitaRecepcionDescargaProducto(idBitacora, idEstacion);
        }

        /// <summary>
        /// Creates an empty dispenser record with the next folio; operation date, activity text and
        /// signatures are set later by UpdateDispensario.
        /// </summary>
        public async Task<object> CreateDispensario(int idEstacion, int idBitacora)
        {
            bita_dispensario bita = new()
            {
                id_estacion = idEstacion,
                id_bitacora = idBitacora,
                folio = await GetNextFolio_Dispensario(idBitacora, idEstacion),
                fecha_creacion = DateTime.Now,
                fecha_operacion = null,
                modificacion = DateTime.Now
            };

            _context.bita_dispensarios.Add(bita);
            await _context.SaveChangesAsync();

            // Confirms the insert by its generated id before returning the projection.
            var isSaved = await _context.bita_dispensarios.FindAsync(bita.id);

            if (isSaved != null)
            {
                return await getBitaDispensario(isSaved.id, idEstacion);
            }

            return new Exception("Error inesperado, no se guardo correctamente el registro").Message;
        }

        /// <summary>
        /// Overwrites the dispenser header from the JSON body, then inserts new lines and edits
        /// existing ones. Any exception inside, including the not-found errors, is rethrown with
        /// the "SERVICE_BITACORA: " prefix added, giving messages such as "SERVICE_BITACORA: ERROR:
        /// ...".
        /// </summary>
        public async Task<object> UpdateDispensario(JsonElement obj, int idEstacion)
        {
            try
            {
                var dto = Utils.ConvertJsonElementToModel<DispensarioDTO>(obj);

                // Station-scoped lookup, as in the other updates.
                var detalle = await _context.bita_dispensarios.FirstOrDefaultAsync(d => d.id == dto.id && d.id_estacion == idEstacion)
                    ?? throw new Exception("ERROR: No se encontraron registros, verifica los datos enviados");
                detalle.modificacion = DateTime.Now;
                detalle.fecha_operacion = dto.fecha_operacion;
                detalle.descripcion_act = dto.descripcion_act;
                detalle.nombre_realiza = dto.nombre_realiza;
                // Null signatures clear the stored value, the same rule as in the reception
                // update.
                detalle.firma_realiza = dto.firma_realiza != null ? Utils.ConvertBase64ToByte(dto.firma_realiza) : null;
                detalle.nombre_supervisa = dto.nombre_supervisa;
                detalle.firma_supervisa = dto.firma_supervisa != null ? Utils.ConvertBase64ToByte(dto.firma_supervisa) : null;

                if (dto.bita_dispensario_detalles.Count() > 0)
                {
                    foreach (var item in dto.bita_dispensario_detalles)
                    {
                        // A line with id 0 is new and gets the header's id; any other id is
                        // treated as an existing line to edit.
                        if (item.id == 0)
                        {
                            var aux = new bita_dispensario_detalle();
                            aux.id_reg_dispensario = detalle.id;
                            aux.num_dispensario = item.num_dispensario;
                            aux.posicion_carga = item.posicion_carga;
                            aux.hora_inicio = Utils.ConvertStringToTimeOnly(item.hora_inicio);
                            aux.hora_final = Utils.ConvertStringToTimeOnly(item.hora_final);
                            _context.bita_dispensario_detalles.Add(aux);
                        }
                        else
                        {
                            // An existing line must belong to this dispenser record. If it does
                            // not, the exception aborts the loop before SaveChangesAsync, so
                            // nothing from this call is committed.
                            var lineaUpdate = await _context.bita_dispensario_detalles.FirstOrDefaultAsync(l => l.id == item.id && l.id_reg_dispensario == detalle.id)
                                ?? throw new Exception("ERROR: No se encontraron registros, verifica los datos enviados");
                            // For an existing line only the loading position and the two times
                            // change; num_dispensario keeps its stored value.
                            lineaUpdate.posicion_carga = item.posicion_carga;
                            lineaUpdate.hora_inicio = Utils.ConvertStringToTimeOnly(item.hora_inicio);
                            lineaUpdate.hora_final = Utils.ConvertStringToTimeOnly(item.hora_final);
                        }
                    }
                }

                // Single save for the header, the new lines and the edited lines.
                await _context.SaveChangesAsync();

                // Re-reads the record without tracking, returning generated line ids and the
                // stored field values.
                return await getBitaDispensario(detalle.id, detalle.id_estacion);
            }
            catch (Exception ex)
            {
                throw new Exception("SERVICE_BITACORA: " + ex.Message);
            }
        }

        /// <summary>
        /// Argument order is station then record, reversed when passed to getBitaDispensario, which
        /// takes the record id first.
        /// </summary>
        public async Task<object> GetDispensarios(int idEstacion, int idRegistro)
        {
            return await getBitaDispensario(idRegistro, idEstacion);
        }

        /// <summary>
        /// Thin public wrapper over the dispenser table query, ordered by folio descending.
        /// </summary>
        public async Task<object> GetTablaDispensarios(int idBitacora, int idEstacion)
        {
            return await getTablaDispensarios(idBitacora, idEstacion);
        }
    }
}
