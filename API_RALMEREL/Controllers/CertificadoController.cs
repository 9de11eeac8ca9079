/*
 * Serves authenticated HTTP endpoints for a certificate and its child lists: suppliers, verified
 * equipment and programs, applied regulations, and compliance entries per requirement. Most
 * actions query the EF Core `_context` inherited from BaseController directly; only the PDF data
 * is built by CertificadoService. Suppliers and equipment are soft-deleted by setting `baja`,
 * while regulations and compliance rows are removed from the table, and most mutating actions
 * return the refreshed list so the caller gets the new state in one round trip. A certificate is
 * created by insertCertificado once inspection lists exist for the request, and getCertificadoPDF
 * later checks that sections C, E, F, G and H are filled before returning data. Every action
 * catches exceptions and answers 400 with a message.
 */
using API_RALMEREL.Helpers;
using API_RALMEREL.Models;
using AutoMapper;
using DatosMySql.Repositories;
using Entidades;
using Entidades.ModelCertificadoDTO;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Servicios.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;

namespace API_RALMEREL.Controllers
{
    /// <summary>
    /// The route resolves to api/Certificado, and [Authorize] applies to every action, so each call
    /// needs an authenticated caller.
    /// </summary>
    [Route("api/[controller]")]
    [ApiController]
    [Authorize]
    public class CertificadoController : BaseController
    {
        /// <summary>
        /// Used only by GetCertificadoPDF; it is built by hand in the constructor from the injected
        /// repository rather than being resolved from the container.
        /// </summary>
        private Servicios.Services.ICertificadoService _certificadoService;

        /// <summary>
        /// The context, mapper and configuration repository go to BaseController, which supplies
        /// `_context` and the inherited helpers GetNomUsuarioByHeader, GetUsuario and
        /// GetRevisionVigente used below.
        /// </summary>
        public CertificadoController(IMapper mapper, renlanix_ralmerel_certificadoContext context, IConfiguracionRepository configuracionRepository, ICertificadoRepository certificadoRepository) : base(context, mapper, configuracionRepository)
        {
            _certificadoService = new CertificadoService(certificadoRepository);
        }

        [HttpGet("getCertificado/{idEstacion}")]
        public async Task<IActionResult> GetCertificado(int idEstacion)
        {
            try
            {
                // Zero is the only rejected value; a negative id passes the guard and simply
                // matches no rows.
                if (idEstacion == 0)
                {
                    return BadRequest("ERRROR:Datos inválidos, nulos o vacios");
                }

                // Filters through the parent request's station. Include loads the request so it
                // appears in the JSON, and AsNoTracking is used because nothing is saved.
                var certificados = await _context.certificados
                    .Where(c => c.id_solicitudNavigation.id_estacion == idEstacion)
                    .AsNoTracking()
                    .Include(c => c.id_solicitudNavigation)
                    .ToArrayAsync();

                return Ok(certificados);
            }
            catch (Exception e)
            {
                // Only the top-level message is returned here, unlike InsertCertificado, which
                // prefers the inner exception's message.
                return BadRequest(e.Message);
            }
        }

        [HttpPost("insertCertificado")]
        public async Task<IActionResult> InsertCertificado([FromBody] CertificadoNewDTO cerDTO)
        {
            try
            {
                if (cerDTO == null)
                {
                    return BadRequest("ERRROR:Datos inválidos, nulos o vacios");
                }

                // The user is looked up before validation, so its nom_usuario can be stamped as
                // usuario_modificacion on the new row.
                string nomUsuario = GetNomUsuarioByHeader();
                var user = await GetUsuario(nomUsuario);

                // Folio uniqueness is checked across all certificates, not only this request's.
                // Include is needed so the error can quote the service order number of the request
                // that already owns the folio.
                var existe = await _context.certificados.AsNoTracking()
                    .Where(c => c.folio_certificado == cerDTO.folio_certificado)
                    .Include(c => c.id_solicitudNavigation)
                    .FirstOrDefaultAsync();

                if (existe != null)
                {
                    return BadRequest("ERROR:Folio ya existe registrado a la orden de servicio número: " + existe.id_solicitudNavigation.num_orden_servicio + ", verifícalo.");
                }

                // Any inspection list for the request satisfies this first check, whatever its
                // type.
                var listaInspeccion = await _context.listas_inspeccions.AsNoTracking()
                    .Where(a => a.id_solicitud == cerDTO.id_solicitud)
                    .FirstOrDefaultAsync();

                if (listaInspeccion == null)
                {
                    return BadRequest("ERROR:No es posible crear el certificado por que aun no se crean las listas de inspección.");
                }

                // The type "A" list is the one that carries the on-site evaluation date used to
                // bound the emission date.
                var listaTipoA = await _context.listas_inspeccions.AsNoTracking()
                    .Where(a => a.id_solicitud == cerDTO.id_solicitud && a.tipo_lista == "A")
                    .FirstOrDefaultAsync();

                // The evaluation date is parsed with Convert.ToDateTime and truncated to a
                // DateOnly, so its time of day is ignored.
                DateOnly fechaEvalSitio = DateOnly.FromDateTime(Convert.ToDateTime(listaTipoA.fecha_eval_sitio));

                // Emission must fall strictly after the evaluation day. Example: evaluation on day
                // 10 and emission on day 10 is rejected; emission on day 11 passes.
                if (cerDTO.fecha_emision <= fechaEvalSitio)
                {
                    return BadRequest("ERROR: La Fecha de emision debe sert mayor a la fecha de Evaluación en Sitio");
                }

                // The last verification must be strictly before emission. A verification on the
                // emission day is rejected, just as in the previous check.
                if (DateOnly.FromDateTime(Convert.ToDateTime(cerDTO.fecha_ultima_verifi)) >= cerDTO.fecha_emision)
                {
                    return BadRequest("ERROR:La fecha de la última verificación debe ser menor a la fecha de la emisión del certificado.");
                }

                // The revision returned for the key "certificado" is stored in id_revision,
                // recording which revision the certificate was created under.
                var rev = await GetRevisionVigente("certificado");

                certificado cer = new certificado();
                // Every certificate created here gets id_empresa 1, regardless of the request
                // body.
                cer.id_empresa = 1;
                cer.id_solicitud = cerDTO.id_solicitud;
                cer.folio_certificado = cerDTO.folio_certificado;
                cer.fecha_emision = cerDTO.fecha_emision;
                cer.fecha_ultima_verifi = cerDTO.fecha_ultima_verifi;
                cer.resultado_ultima_verifi = cerDTO.resultado_ultima_verifi;
                // A new certificate starts uncancelled, with a status text saying filling has not
                // begun. Section H (resultado_certificado_H) is left unset until
                // UpdateResultadoCertificado runs.
                cer.cancelado = false;
                // Uses server local time, not UTC.
                cer.fecha_modificacion = DateTime.Now;
                cer.usuario_modificacion = user.nom_usuario;
                cer.status = "Certificado Creado, pero aun no se empieza el llenado.";
                cer.id_revision = rev.id;

                _context.certificados.Add(cer);
                await _context.SaveChangesAsync();

                // After SaveChangesAsync, EF Core has filled in the generated key, so the returned
                // object carries the new certificate id.
                return Ok(cer);
            }
            catch (Exception e)
            {
                // Database errors raised by EF Core are wrapped in an exception whose own message
                // is generic, so the inner message is preferred when one exists.
                return BadRequest(e.InnerException?.Message ?? e.Message);
            }
        }

        [HttpPost("insertProveedor")]
        public async Task<IActionResult> InsertProveedor([FromBody] JsonElement datosJson)
        {
            try
            {
                // The body is turned into a dynamic object, and id_certificado, rfc and
                // razon_social are read by member name at runtime. Any exception from that is
                // caught below and returned as 400.
                dynamic datos = JsonToDynamic.ConvertirJsonElementADinamico(datosJson);

                if (datos == null)
                {
                    return BadRequest("ERROR: Datos inválidos o nulos, verificalos");
                }

                int idCer = Convert.ToInt32(datos.id_certificado);
                string rfc = Convert.ToString(datos.rfc);

                // No baja filter is applied, so an RFC removed through deleteProveedor still
                // counts as present and cannot be added again to the same certificate.
                var existe = await _context.provedores_certificados.AsNoTracking()
                    .Where(p => p.id_certificado == idCer && p.rfc == rfc)
                    .FirstOrDefaultAsync();

                if (existe != null)
                {
                    return BadRequest("El RFC del proveedor ya existe agregado a la lista");
                }

                string razonSocial = Convert.ToString(datos.razon_social);

                provedores_certificado proveedor = new provedores_certificado();
                proveedor.id_certificado = idCer;
                // The RFC and business name are stored in upper case.
                proveedor.rfc = rfc.ToUpper();
                proveedor.razon_social = razonSocial.ToUpper();
                proveedor.baja = false;

                _context.provedores_certificados.Add(proveedor);
                await _context.SaveChangesAsync();

                // Returns the certificate's active suppliers after the insert; this query runs
                // synchronously.
                var proveedores = _context.provedores_certificados
                    .Where(p => p.id_certificado == idCer && p.baja == false)
                    .ToArray();

                return Ok(proveedores);
            }
            catch (Exception e)
            {
                return BadRequest(e.Message);
            }
        }

        [HttpGet("getProveedores/{id}")]
        public async Task<IActionResult> GetProveedores(int id)
        {
            try
            {
                // Only suppliers with baja false are returned, so soft-deleted ones stay hidden.
                var proveedores = await _context.provedores_certificados.AsNoTracking()
                    .Where(p => p.id_certificado == id && p.baja == false)
                    .ToArrayAsync();

                return Ok(proveedores);
            }
            catch (Exception e)
            {
                return BadRequest(e.Message);
            }
        }

        [HttpPost("deleteProveedor")]
        public async Task<IActionResult> DeleteProveedor([FromBody] JsonElement datosJson)
        {
            try
            {
                dynamic datos = JsonToDynamic.ConvertirJsonElementADinamico(datosJson);

                if (datos == null)
                {
                    return BadRequest("ERROR: Datos inválidos o nulos, verificalos");
                }

                int idCer = Convert.ToInt32(datos.id_certificado);
                string rfc = Convert.ToString(datos.rfc);

                // The row is fetched tracked (no AsNoTracking), so setting baja and calling
                // SaveChangesAsync persists the soft delete.
                provedores_certificado existe = await _context.provedores_certificados
                    .Where(p => p.id_certificado == idCer && p.rfc == rfc && p.baja == false)
                    .FirstOrDefaultAsync();

                if (existe == null)
                {
                    return BadRequest("ERROR:Datos Invalidos, no fue posible encontrar el Item.");
                }

                existe.baja = true;
                await _context.SaveChangesAsync();

                // existe.id_certificado equals idCer here, so this returns the same certificate's
                // remaining active suppliers.
                var proveedores = await _context.provedores_certificados.AsNoTracking()
                    .Where(p => p.id_certificado == existe.id_certificado && p.baja == false)
                    .ToArrayAsync();

                return Ok(proveedores);
            }
            catch (Exception e)
            {
                return BadRequest(e.Message);
            }
        }

        [HttpPost("insertEquipoProgramas")]
        public async Task<IActionResult> InsertEquiposProgramas([FromBody] IEnumerable<EquipoProCertificado> eDTO)
        {
            try
            {
                if (eDTO == null)
                {
                    return BadRequest("ERROR:Datos invalidos o nulos, verifícalos");
                }

                // The first element alone picks the mode for the whole batch. Example:
                // [{id:5},{id:0}] takes the update path, where id 0 is added as new;
                // [{id:0},{id:5}] takes the insert path, where id 5 is inserted as another new
                // row. An empty array yields null here, which is not > 0, so it falls to the
                // insert path and adds nothing.
                if (eDTO.FirstOrDefault()?.id > 0)
                {
                    // These ids collect the existing rows in a single query instead of one lookup
                    // per item.
                    List<int> getEquiposIds = eDTO.Select(equipo => equipo.id).ToList();

                    // Loaded untracked; the changed copies are attached again later through
                    // UpdateRange.
                    var equiposExistentes = await _context.equipo_prog_certificados
                        .Where(t => getEquiposIds.Contains(t.id))
                        .AsNoTracking()
                        .ToListAsync();

                    var equiposActualizados = new List<equipo_prog_certificado>();

                    foreach (var updatedEquipo in eDTO)
                    {
                        // An item with a known id is kept only if its description differs.
                        // Unchanged items, and unknown positive ids, are skipped silently.
                        var equipoExistente = equiposExistentes.FirstOrDefault(t => t.id == updatedEquipo.id);

                        if (equipoExistente != null && equipoExistente.descripcion_equipo != updatedEquipo.descripcion_equipo)
                        {
                            equipoExistente.descripcion_equipo = updatedEquipo.descripcion_equipo;
                            equiposActualizados.Add(equipoExistente);
                        }
                        else if (updatedEquipo.id == 0)
                        {
                            // Within an update batch, items with id 0 become new rows for their
                            // own id_certificado.
                            equiposActualizados.Add(new equipo_prog_certificado { id_certificado = updatedEquipo.id_certificado, descripcion_equipo = updatedEquipo.descripcion_equipo, baja = false });
                        }
                    }

                    if (equiposActualizados.Any())
                    {
                        // UpdateRange marks entities that have a key set as Modified and those
                        // with a default key as Added, so one save writes both the edits and the
                        // new rows.
                        _context.equipo_prog_certificados.UpdateRange(equiposActualizados);
                        await _context.SaveChangesAsync();
                        return Ok("Los equipos se actualizaron correctamente");
                    }

                    // Also returned when none of the sent ids matched an existing row and no id-0
                    // items were present.
                    return Ok("No hubo cambios en la descripción de los equipos.");
                }

                // Input ids are not copied, so the database assigns new keys to every row.
                var nuevosEquipos = eDTO.Select(equipo => new equipo_prog_certificado
                {
                    id_certificado = equipo.id_certificado,
                    descripcion_equipo = equipo.descripcion_equipo,
                    baja = false
                });

                _context.equipo_prog_certificados.AddRange(nuevosEquipos);
                await _context.SaveChangesAsync();

                return Ok("Los Equipos se agregaron al certificado correctamente.");
            }
            catch (Exception e)
            {
                return BadRequest("Error inesperado, no fue posible guardar  los equipos -" + e.Message);
            }
        }

        [HttpGet("getEquipoProgramas/{id}")]
        public async Task<IActionResult> GetEquiposProgramas(int id)
        {
            try
            {
                // Soft-deleted equipment is excluded, matching what the PDF check counts.
                var equipos = await _context.equipo_prog_certificados
                    .Where(p => p.id_certificado == id && p.baja == false)
                    .AsNoTracking()
                    .ToArrayAsync();

                return Ok(equipos);
            }
            catch (Exception e)
            {
                return BadRequest(e.Message);
            }
        }

        [HttpPost("deleteEquipoProgramas")]
        public async Task<IActionResult> DeleteEquiposProgramas([FromBody] EquipoProCertificado eDTO)
        {
            try
            {
                // The id, the certificate and baja false must all match, so an id from another
                // certificate, or one already removed, is rejected.
                equipo_prog_certificado existe = await _context.equipo_prog_certificados
                    .Where(p => p.id == eDTO.id && p.id_certificado == eDTO.id_certificado && p.baja == false)
                    .FirstOrDefaultAsync();

                if (existe == null)
                {
                    return BadRequest("ERROR:Datos Invalidos, no fue posible encontrar el Item.");
                }

                existe.baja = true;
                await _context.SaveChangesAsync();

                var equipos = await _context.equipo_prog_certificados.AsNoTracking()
                    .Where(p => p.id_certificado == existe.id_certificado && p.baja == false)
                    .ToArrayAsync();

                return Ok(equipos);
            }
            catch (Exception e)
            {
                return BadRequest(e.Message);
            }
        }

        [HttpGet("getNormatividadCerti/{id}")]
        public async Task<IActionResult> GetNormatividadCerti(int id)
        {
            try
            {
                // Ids of zero or less are rejected. All rows are returned without a baja filter.
                if (id > 0)
                {
                    var normatividad = await _context.normatividad_certificados
                        .Where(n => n.id_certificado == id)
                        .AsNoTracking()
                        .ToArrayAsync();

                    return Ok(normatividad);
                }

                return BadRequest("ERROR: Datos invalidos o nulos, verificalos");
            }
            catch (Exception e)
            {
                return BadRequest(e.Message);
            }
        }

        [HttpPost("insertNormatividad")]
        public async Task<IActionResult> InsertNormatividad([FromBody] IEnumerable<NormatividadCerDTO> nDTO)
        {
            try
            {
                if (nDTO == null)
                {
                    return BadRequest("ERROR:los datos enviados son nulos o vacios.");
                }

                // The certificate is taken from the first item, so all items are expected to
                // belong to it. The set sent becomes that certificate's complete regulation list.
                int? firstIdCerti = nDTO.FirstOrDefault()?.id_certificado;

                // Example: stored [A,B] and sent [B,C] leaves exactly [B,C], both inserted as new
                // rows.
                var normatividadAnterior = await _context.normatividad_certificados
                    .Where(n => n.id_certificado == firstIdCerti)
                    .ToArrayAsync();

                // The removals and inserts are committed by the single SaveChangesAsync below, so
                // they are saved together.
                _context.normatividad_certificados.RemoveRange(normatividadAnterior);

                var nuevaNormatividad = nDTO.Select(norma => new normatividad_certificado
                {
                    id_certificado = norma.id_certificado,
                    normativa = norma.normativa,
                    baja = false
                });

                _context.normatividad_certificados.AddRange(nuevaNormatividad);
                await _context.SaveChangesAsync();

                // The certificate is read only to put its folio in the reply.
                var cer = await _context.certificados.FindAsync(firstIdCerti);

                return Ok("Normatividad Agregada al certificado con folio " + cer.folio_certificado + " correctamente.");
            }
            catch (Exception e)
            {
                return BadRequest(e.Message);
            }
        }

        [HttpPost("deleteNormatividad")]
        public async Task<IActionResult> DeleteNormatividad([FromBody] NormatividadCerDTO nDTO)
        {
            try
            {
                // The row is matched by certificate and regulation text, not by id. It is then
                // removed from the table rather than flagged with baja.
                normatividad_certificado existe = await _context.normatividad_certificados
                    .Where(n => n.id_certificado == nDTO.id_certificado && n.normativa == nDTO.normativa && n.baja == false)
                    .FirstOrDefaultAsync();

                if (existe == null)
                {
                    return BadRequest("ERROR:Datos Invalidos, no fue posible encontrar el Item.");
                }

                _context.normatividad_certificados.Remove(existe);
                await _context.SaveChangesAsync();

                var normatividad = await _context.normatividad_certificados.AsNoTracking()
                    .Where(n => n.id_certificado == existe.id_certificado && n.baja == false)
                    .ToArrayAsync();

                return Ok(normatividad);
            }
            catch (Exception e)
            {
                return BadRequest(e.Message);
            }
        }

        [HttpGet("getCumplimientoCerti/{idCerti}/{idReq}")]
        public async Task<IActionResult> GetCumplimientoCerti(int idCerti, int idReq)
        {
            try
            {
                // Only idCerti is validated; idReq is used as given, and 0 matches rows whose
                // requirement is 0.
                if (idCerti > 0)
                {
                    var cumplimientos = await _context.cumplimiento_certificados
                        .Where(c => c.id_certificado == idCerti && c.id_requerimiento == idReq)
                        .AsNoTracking()
                        .ToArrayAsync();

                    // Rows are copied into DTOs with the key exposed as idCumplimiento, which is
                    // the field InsertCumplimientoCerti and DeleteCumplimientoCertificado read to
                    // find existing rows.
                    var listaCumplimiento = new List<CumplimientoCertificadoDTO>();

                    foreach (var cumplimiento in cumplimientos)
                    {
                        CumplimientoCertificadoDTO cDTO = new CumplimientoCertificadoDTO();
                        cDTO.idCumplimiento = cumplimiento.id;
                        cDTO.id_requerimiento = cumplimiento.id_requerimiento;
                        cDTO.id_certificado = cumplimiento.id_certificado;
                        cDTO.baja = cumplimiento.baja;
                        cDTO.detalle = cumplimiento.detalle;
                        cDTO.opinion = cumplimiento.opinion;
                        listaCumplimiento.Add(cDTO);
                    }

                    return Ok(listaCumplimiento);
                }

                return BadRequest("ERROR: Datos invalidos o nulos, verificalos");
            }
            catch (Exception e)
            {
                return BadRequest(e.Message);
            }
        }

        [HttpPost("insertCumplimientoCerti/{idCerti}/{idReq}")]
        public async Task<IActionResult> InsertCumplimientoCerti([FromBody] JsonElement datosJson, int idCerti, int idReq)
        {
            try
            {
                // The route values are already int, so these conversions leave them unchanged.
                int idCer = Convert.ToInt32(idCerti);
                int idRequ = Convert.ToInt32(idReq);

                dynamic datos = JsonToDynamic.ConvertirJsonElementADinamico(datosJson);

                if (datos == null)
                {
                    return BadRequest("ERROR:Datos nulos o invalidos");
                }

                // The body is iterated as a JSON array. An item with idCumplimiento > 0 edits that
                // row; any other item creates a row under idCerti and idReq from the route.
                foreach (var item in datos)
                {
                    if (item.idCumplimiento > 0)
                    {
                        int idCumplimiento = Convert.ToInt32(item.idCumplimiento);
                        // Find returns a tracked entity, so assigning its fields is enough for
                        // SaveChangesAsync below to write them. The row's certificate and
                        // requirement stay as stored.
                        cumplimiento_certificado cumplimiento = _context.cumplimiento_certificados.Find(idCumplimiento);

                        // Edited opinions are stored as sent, whereas new rows below store the
                        // opinion in upper case.
                        cumplimiento.opinion = item.opinion;
                        cumplimiento.detalle = item.detalle;
                    }
                    else
                    {
                        cumplimiento_certificado nuevo = new cumplimiento_certificado();
                        string opinion = Convert.ToString(item.opinion);

                        nuevo.id_certificado = idCer;
                        nuevo.id_requerimiento = idRequ;
                        nuevo.detalle = Convert.ToString(item.detalle);
                        nuevo.opinion = opinion.ToUpper();

                        _context.cumplimiento_certificados.Add(nuevo);
                    }
                }

                // A single save commits every edit and insert from the array.
                await _context.SaveChangesAsync();

                // The reply covers every requirement of the certificate with baja false, as raw
                // entities, unlike GetCumplimientoCerti, which filters by requirement and returns
                // DTOs.
                var cumplimientos = await _context.cumplimiento_certificados
                    .Where(c => c.id_certificado == idCer && c.baja == false)
                    .AsNoTracking()
                    .ToArrayAsync();

                return Ok(cumplimientos);
            }
            catch (Exception e)
            {
                return BadRequest(e.Message);
            }
        }

        [HttpPost("deleteCumplimientoCertificado")]
        public async Task<IActionResult> DeleteCumplimientoCertificado([FromBody] JsonElement datosJson)
        {
            try
            {
                dynamic datos = JsonToDynamic.ConvertirJsonElementADinamico(datosJson);

                if (datos == null)
                {
                    return BadRequest("ERROR:Datos nulos o invalidos");
                }

                int idCumplimiento = Convert.ToInt32(datos.idCumplimiento);

                // Found by primary key alone; the row is then removed from the table.
                cumplimiento_certificado existe = _context.cumplimiento_certificados.Find(idCumplimiento);

                if (existe == null)
                {
                    return BadRequest("ERROR:Datos Invalidos, no fue posible encontrar el Item.");
                }

                _context.cumplimiento_certificados.Remove(existe);
                await _context.SaveChangesAsync();

                // Returns what remains for the same certificate and requirement, in the same DTO
                // shape as GetCumplimientoCerti.
                var cumplimientos = await _context.cumplimiento_certificados.AsNoTracking()
                    .Where(c => c.id_certificado == existe.id_certificado && c.id_requerimiento == existe.id_requerimiento)
                    .ToArrayAsync();

                var listaCumplimiento = new List<CumplimientoCertificadoDTO>();

                foreach (var cumplimiento in cumplimientos)
                {
                    CumplimientoCertificadoDTO cDTO = new CumplimientoCertificadoDTO();
                    cDTO.idCumplimiento = cumplimiento.id;
                    cDTO.id_requerimiento = cumplimiento.id_requerimiento;
                    cDTO.id_certificado = cumplimiento.id_certificado;
                    cDTO.baja = cumplimiento.baja;
                    cDTO.detalle = cumplimiento.detalle;
                    cDTO.opinion = cumplimiento.opinion;
                    listaCumplimiento.Add(cDTO);
                }

                return Ok(listaCumplimiento);
            }
            catch (Exception e)
            {
                return BadRequest(e.Message);
            }
        }

        [HttpGet("getTablaCumplimientoStatus/{idCertifi}")]
        public async Task<IActionResult> GetTablaCumplimientoStatus(int idCertifi)
        {
            try
            {
                // Produces one object per requirement id that has at least one compliance row for
                // the certificate, with no baja filter.
                var requerimientos = await _context.cumplimiento_certificados.AsNoTracking()
                    .Where(c => c.id_certificado == idCertifi)
                    .GroupBy(c => c.id_requerimiento)
                    .Select(g => new { id_requerimiento = g.Key })
                    .ToArrayAsync();

                return Ok(requerimientos);
            }
            catch (Exception e)
            {
                return BadRequest(e.Message);
            }
        }

        /// <summary>
        /// Although this is an HttpGet, it writes the section H result.
        /// </summary>
        [HttpGet("updateResultadoCertificado/{idCertifi}/{result}")]
        public async Task<IActionResult> UpdateResultadoCertificado(int idCertifi, int result)
        {
            try
            {
                if (idCertifi > 0)
                {
                    var cer = await _context.certificados.FindAsync(idCertifi);

                    // Convert.ToBoolean on an int gives false for 0 and true for any other value.
                    // Example: result 2 stores true.
                    cer.resultado_certificado_H = Convert.ToBoolean(result);
                    // Saved with the synchronous SaveChanges.
                    _context.SaveChanges();

                    return Ok("Se guardo el Resultado del Folio " + cer.folio_certificado);
                }

                return BadRequest("ERROR: datos invalidos o nulos, verificalos.");
            }
            catch (Exception e)
            {
                return BadRequest(e.Message);
            }
        }

        [HttpGet("getCertificadoPDF/{idSol}/{idCer}")]
        public async Task<IActionResult> GetCertificadoPDF(int idSol, int idCer)
        {
            try
            {
                string msg = "No es posible generar el PDF del CERTIFICADO, falta completar la sección de ";

                // Only idSol is validated; an idCer of 0 or less reaches the checks and fails at
                // the first empty section.
                if (idSol > 0)
                {
                    // Sections are checked in the order G, F, E, C, and the first empty one is
                    // reported. Compliance and regulation rows count regardless of baja, while
                    // equipment and suppliers count only if active.
                    var cumplimientos = await _context.cumplimiento_certificados.AsNoTracking()
                        .Where(p => p.id_certificado == idCer)
                        .ToArrayAsync();

                    if (cumplimientos.Length == 0)
                    {
                        return BadRequest(msg + " G) Tabla de Cumplimiento de los Requisitos Verificados");
                    }

                    var normatividad = await _context.normatividad_certificados.AsNoTracking()
                        .Where(p => p.id_certificado == idCer)
                        .ToArrayAsync();

                    if (normatividad.Length == 0)
                    {
                        return BadRequest(msg + " F) NORMATIVIDAD APLICADA");
                    }

                    var equipos = await _context.equipo_prog_certificados.AsNoTracking()
                        .Where(p => p.id_certificado == idCer && p.baja == false)
                        .ToArrayAsync();

                    if (equipos.Length == 0)
                    {
                        return BadRequest(msg + " E) IDENTIFICACIÓN DE LOS EQUIPOS Y PROGRAMAS VERIFICADOS");
                    }

                    var proveedores = await _context.provedores_certificados.AsNoTracking()
                        .Where(p => p.id_certificado == idCer && p.baja == false)
                        .ToArrayAsync();

                    if (proveedores.Length == 0)
                    {
                        return BadRequest(msg + " C) DATOS DE IDENTIFICACIÓN DEL(LOS) PROVEEDOR(ES) DE EQUIPOS Y PROGRAMAS INFORMÁTICOS");
                    }

                    // The service result is dynamic and is built before section H is checked,
                    // because that check reads the veri member of the result.
                    dynamic certificadoPDF = await _certificadoService.GetCertificadoPDF(idSol, idCer);

                    // Null means no result was ever saved through UpdateResultadoCertificado. A
                    // saved false counts as filled.
                    if (certificadoPDF.veri.resultado_certificado_H == null)
                    {
                        return BadRequest(msg + " H) RESULTADO DEL CERTIFICADO PARA ACREDITAR LA CORRECTA OPERACIÓN Y FUNCIONAMIENTO");
                    }

                    return Ok(certificadoPDF);
                }

                return BadRequest("ERROR: Datos inválidos o nulos");
            }
            catch (Exception e)
            {
                return BadRequest(e.Message);
            }
        }
    }
}
