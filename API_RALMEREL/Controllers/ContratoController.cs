/*
 * Exposes authenticated endpoints that create and reprint service contracts and reception
 * certificates (actas) tied to a service request, and list contracts by service order. Every write
 * endpoint resolves the calling user from the request header, validates against the stored
 * request, saves through the shared context from BaseController, and then asks IContratoService
 * for the PDF payload of the saved row. Creation enforces one contract and one acta per request.
 * Reprinting updates the audit fields and status before building the PDF. Any exception inside an
 * action becomes a 400 response carrying the exception message.
 */
using API_RALMEREL.Models;
using AutoMapper;
using DatosMySql.Repositories;
using Entidades;
using Entidades.ModelCertificadoDTO;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Serilog;
using Servicios.Services;
using System;
using System.Dynamic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;


namespace API_RALMEREL.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    [Authorize]
    public class ContratoController : BaseController
    {
        #region ContratosYActas
        /// <summary>
        /// Built in the constructor from the injected repository, not injected itself, so it shares
        /// no state with the base class context.
        /// </summary>
        private readonly IContratoService _contratoService;

        /// <summary>
        /// The context, mapper and configuration repository go to BaseController, which supplies
        /// _context and the user and revision helpers used below.
        /// </summary>
        public ContratoController(IContratoRepository contratoRepository, IMapper mapper, renlanix_ralmerel_certificadoContext context, IConfiguracionRepository configuracionRepository) : base(context, mapper, configuracionRepository)
        {
            _contratoService = new ContratoService(contratoRepository);
        }

        [HttpPost("insertContrato")]
        public async Task<IActionResult> InsertContrato([FromBody] ContratoNewDTO contratoDTO)
        {
            // Exceptions thrown anywhere below end in the catch, so a failed query or save returns
            // 400 with its message instead of 500.
            try
            {
                if (contratoDTO == null)
                {
                    return BadRequest("Datos invalidos, el objeto no puede recibirse nulo");
                }

                //=========== Recibe el username del HttpHeader =============
                var userName = GetNomUsuarioByHeader();
                var user = await GetUsuario(userName);

                // The request is read without tracking because it is only used for validation and
                // never saved here.
                var solicitud = await _context.solicitud_servicios
                    .AsNoTracking()
                    .Where(s => s.id == contratoDTO.id_solicitud)
                    .FirstOrDefaultAsync();

                if (solicitud == null)
                {
                    return BadRequest("ERROR: No se encontraron registros, verifica los datos enviados");
                }

                // Equal dates pass; only a contract dated before the request is rejected, e.g. a
                // request on the 10th accepts a contract dated the 10th but not the 9th.
                if (contratoDTO.fecha_contrato < solicitud.fecha_solicitud)
                {
                    return BadRequest("ERROR: La fecha del contrato debe ser mayor o igual a la fecha de la solicitud.");
                }

                // The request and its user are included so the duplicate error can show the order
                // number and creator without further queries.
                var dato = await _context.contrato_servicios
                    .AsNoTracking()
                    .Where(c => c.id_solicitud == contratoDTO.id_solicitud)
                    .Include(c => c.id_solicitudNavigation)
                    .ThenInclude(s => s.id_usuarioNavigation)
                    .FirstOrDefaultAsync();

                // Only one contract is allowed per request; a second insert for the same
                // id_solicitud is refused here.
                if (dato != null)
                {
                    return BadRequest($"ERROR: Al generar el contrato, ya existe un contrato para la orden de servicio número {dato.id_solicitudNavigation.num_orden_servicio} creado por: {dato.id_solicitudNavigation.id_usuarioNavigation.nombre} ");
                }
                #region obtener revisión vigente
                // The current revision id is stamped on the contract.
                var rev = await GetRevisionVigente("contrato");
                #endregion

                // id_empresa takes the first empresa id; with no empresa rows FirstAsync throws
                // and the request ends as a 400.
                var contrato = new contrato_servicio()
                {
                    fecha_contrato = contratoDTO.fecha_contrato,
                    fecha_creacion = DateTime.Now,
                    id_empresa = await _context.empresas.Select(e => e.id).FirstAsync(),
                    id_solicitud = contratoDTO.id_solicitud,
                    fecha_ultima_modificacion = DateTime.Now,
                    usuario_ultima_modificacion = user.nombre,
                    id_revision = rev.id,
                    status = "Contrato Creado"
                };

                _context.contrato_servicios.Add(contrato);
                // Saving must come before the PDF call, because EF fills the generated contrato.id
                // only after SaveChangesAsync.
                await _context.SaveChangesAsync();

                // The PDF data is read back through the service by the new id, so the response
                // reflects what was stored.
                dynamic expand = await _contratoService.GetContratoByPDF(contrato.id);
                
                return Ok(expand);
            }
            catch (Exception e)
            {
                return BadRequest(e.Message);
            }
        }

        [HttpGet("getContratoPDF/{id}")]
        public async Task<IActionResult> GetContratoPDF(int id)
        {
            try
            {
                if (string.IsNullOrEmpty(id.ToString()))
                {
                    return BadRequest("ERROR: datos inválidos, nulos o vacios");
                }

                //=========== Recibe el username del HttpHeader =============
                var userName = GetNomUsuarioByHeader();
                var user = await GetUsuario(userName);

                // FindAsync returns a tracked entity, so the field changes below are written by
                // the following SaveChangesAsync without calling Update.
                var contrato = await _context.contrato_servicios.FindAsync(id);
                if (contrato == null)
                {
                    return BadRequest("ERROR: No se encontraron registros, verifica los datos enviados");
                }

                //Modificación de valores antes de guardar
               
                contrato.fecha_ultima_modificacion = DateTime.Now;
                contrato.usuario_ultima_modificacion = user.nombre;
                // Each reprint overwrites the status and audit fields, so the row keeps only the
                // most recent reprint and its user.
                contrato.status = "El Contrato ha sido reimpreso";

                // The change is saved before the PDF is built, so the service reads the updated
                // status.
                await _context.SaveChangesAsync();

                dynamic expand = await _contratoService.GetContratoByPDF(id);

                return Ok(expand);
            }
            catch (Exception e)
            {
                return BadRequest(e.Message);
            }
        }

        [HttpGet("getAllContratoByOrden/{id}")]
        public async Task<IActionResult> GetAllContratoByOrden(int id)
        {
            try
            {
                if (string.IsNullOrEmpty(id.ToString()))
                {
                    return BadRequest("ERROR: datos inválidos, nulos o vacios");
                }

                // The id is passed to the service as a service-order id, not a contract id; the
                // result is returned unchanged.
                var contratos = await _contratoService.GetAllContratoByOrdenDeServicio(id);

                return Ok(contratos);
            }
            catch (Exception ex)
            {
                return BadRequest(ex.Message);
            }
        }

        /// <summary>
        /// Genera un Acta de Recepción
        /// </summary>
        /// <param name="actaDTO"></param>
        /// <returns>Un acta de recepción en formato PDF con los datos introducidos</returns>
        [HttpPost("insertActa")]
        public async Task<IActionResult> InsertActa([FromBody] ActaNewDTO actaDTO)
        {
            try
            {
                if (actaDTO == null)
                {
                    return BadRequest("Datos invalidos, el objeto no puede recibirse nulo");
                }

                //=========== Recibe el username del HttpHeader =============
                var userName = GetNomUsuarioByHeader();
                var user = await GetUsuario(userName);

                // Read-only lookup of the request, used to validate existence and the acta date.
                var solicitud = await _context.solicitud_servicios
                    .AsNoTracking()
                    .Where(s => s.id == actaDTO.id_solicitud)
                    .FirstOrDefaultAsync();

                if (solicitud == null)
                {
                    return BadRequest("ERROR: No se encontraron registros, verifica los datos enviados");
                }

                // As with contracts, an acta dated on the same day as the request is accepted;
                // only earlier dates are rejected.
                if (actaDTO.fecha_acta < solicitud.fecha_solicitud)
                {
                    return BadRequest("ERROR: La fecha de la acta debe ser mayor a la fecha de la orden de servicio");
                }

                // Enforces one acta per request; the included navigations feed the order number
                // and creator into the error text.
                var dato = await _context.acta_recepcions
                    .AsNoTracking()
                    .Where(c => c.id_solicitud == actaDTO.id_solicitud)
                    .Include(c => c.id_solicitudNavigation)
                    .ThenInclude(s => s.id_usuarioNavigation)
                    .FirstOrDefaultAsync();

                if (dato != null)
                {
                    return BadRequest($"ERROR: Al generar la Acta de Recepción, ya existe una Acta para la orden de servicio número {dato.id_solicitudNavigation.num_orden_servicio} creado por: {dato.id_solicitudNavigation.id_usuarioNavigation.nombre} ");
                }

                #region obtener revisión vigente

                // The revision returned here is stamped on the acta as id_revision.
                var rev = await GetRevisionVigente("contrato");

                #endregion

                // Inspector fields and the terms acceptance are copied straight from the DTO;
                // company, timestamps, user and status are set server-side.
                var acta = new acta_recepcion()
                {
                    id_solicitud = actaDTO.id_solicitud,
                    fecha_acta = actaDTO.fecha_acta,
                    fecha_creacion = DateTime.Now,
                    id_empresa = await _context.empresas.Select(e => e.id).FirstAsync(),
                    inspector_medicion = actaDTO.inspector_medicion,
                    inspector_informaticos = actaDTO.inspector_informaticos,
                    aceptacion_terminos = actaDTO.aceptacion_terminos,
                    fecha_ultima_modificacion = DateTime.Now,
                    usuario_ultima_modificacion = user.nombre,
                    id_revision = rev.id,
                    status = "Acta de Recepción Creada"
                };

                _context.acta_recepcions.Add(acta);
                // The acta must be saved first so that acta.id holds the generated key used for
                // the PDF.
                await _context.SaveChangesAsync();

                dynamic expand = await _contratoService.GetActaByPDF(acta.id);

                return Ok(expand);
            }
            catch(Exception e)
            {
                return BadRequest(e.Message);
            }
        }

        /// <summary>
        /// Retorna el Acta ya creada
        /// </summary>
        [HttpGet("getActaPDF/{id}")]
        public async Task<IActionResult> GetActaPDF(int id)
        {
            try
            {
                //=========== Recibe el username del HttpHeader =============
                var userName = GetNomUsuarioByHeader();
                var user = await GetUsuario(userName);

                // Tracked lookup by primary key; a missing id returns 400 rather than 404.
                var acta = await _context.acta_recepcions.FindAsync(id);
                if (acta == null)
                {
                    return BadRequest("ERROR: No se encontraron registros, verifica los datos enviados");
                }

                //Modificación de valores antes de guardar
            
                acta.fecha_ultima_modificacion = DateTime.Now;
                acta.usuario_ultima_modificacion = user.nombre;
                // Marks the acta as reprinted and records who did it, overwriting any earlier
                // status.
                acta.status = "La acta de recepción ha sido reimpresa";

                // Persisted before GetActaByPDF so the generated document reads the updated row.
                await _context.SaveChangesAsync();

                dynamic expand = await _contratoService.GetActaByPDF(id);

                return Ok(expand);
            }
            catch (Exception e)
            {
                return BadRequest(e.Message);
            }
        }


        #endregion
    }
}
