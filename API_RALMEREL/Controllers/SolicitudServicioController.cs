/*
 * Exposes authorized HTTP endpoints under api/SolicitudServicio to create, edit and read service
 * requests (solicitud_servicio rows). Writes go straight through the EF context inherited from
 * BaseController, while list queries and the PDF-shaped responses go through a
 * SolicitudServicioService built over the injected repository. Every endpoint first resolves the
 * caller from a request header through GetNomUsuarioByHeader and GetUsuario, and users of type 3
 * are limited to requests whose id_usuario is their own. Insert and update both keep
 * num_orden_servicio unique across all requests and both answer with the GetSolicitudParaPDF view
 * of the saved row. Any exception is returned as a 400 carrying its message.
 */
using API_RALMEREL.Models;
using AutoMapper;
using DatosMySql.Repositories;
using Entidades;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Serilog;
using Servicios.Services;

namespace API_RALMEREL.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    [Authorize]
    public class SolicitudServicioController : BaseController
    {
        private readonly ISolicitudServicioService _solicitudService;

        public SolicitudServicioController(
            ISolicitudServicioRepository solicitudRepository, IMapper mapper, renlanix_ralmerel_certificadoContext context,
            IConfiguracionRepository configuracionRepository)
            : base(context, mapper, configuracionRepository)
        {
            // Built here from the injected repository rather than resolved from the container, so
            // each controller instance gets its own service.
            _solicitudService = new SolicitudServicioService(solicitudRepository);
        }

        [HttpPost("insertSolicitudServicio")]
        public async Task<IActionResult> InsertSolicitudServicio([FromBody] SolicitudServicio solicitud)
        {
            try
            {
                if (solicitud == null)
                {
                    return BadRequest("Datos invalidos, el objeto no puede recibirse nulo");
                }
                // Mapped before any check; the server-side fields (empresa, usuario, revision,
                // audit data) are assigned below, so whatever the body sent for them is
                // overwritten.
                solicitud_servicio solServicio = _mapper.Map<solicitud_servicio>(solicitud);
                // --- VALIDACION PARA VERIFICAR EL NUMERO de orden que sea exclusivo para los clientes
                solicitud_servicio? VerificarNumOrdenExited = _context.solicitud_servicios
                                 .AsNoTracking()
                                 .FirstOrDefault(s => s.num_orden_servicio == solicitud.num_orden_servicio);
                // Any existing row with the same number blocks the insert, whichever client or
                // user owns it.
                if (VerificarNumOrdenExited != null)
                {
                    return BadRequest("Ya existe una orden creada con el numero " + VerificarNumOrdenExited.num_orden_servicio + ", captura el numero de orden correcto.");
                }
                // --- VERIFICACION PARA SABER QUE EXISTA EL REGISTRO DE LA REVISION VIGENTE PARA ASIGNARLE
                Revision? rev = await GetRevisionVigente("solicitud");
                // Without a current revision for the "solicitud" key the new row would have no
                // id_revision to reference, so creation stops here.
                if (rev is null)
                {
                    return BadRequest("ERROR:No fue posible crear la Orden de Servicio, no se encontraron datos del número de Revicion.");
                }
                // Uses the id of the first empresa row; FirstAsync throws on an empty table, and
                // the catch turns that into a 400.
                solServicio.id_empresa = await _context.empresas.Select(e => e.id).FirstAsync();
                // The caller becomes both the owner (id_usuario) and the last modifier recorded by
                // name.
                Usuario user = await GetUsuario(GetNomUsuarioByHeader());
                solServicio.id_usuario = user.id;
                solServicio.id_revision = rev.id;
                solServicio.fecha_ultima_modificacion = DateTime.Now;
                solServicio.usuario_ultima_modificacion = user.nombre;

                // After SaveChangesAsync, EF fills solServicio.id with the key generated on
                // insert, which the response lookup below depends on.
                _context.solicitud_servicios.Add(solServicio);
                await _context.SaveChangesAsync();
                // Returns the PDF-ready projection fetched by id rather than the saved entity
                // itself.
                return Ok(await _solicitudService.GetSolicitudParaPDF(solServicio.id));
            }
            catch (Exception ex)
            {
                return BadRequest(ex.Message);
            }

        }

        [HttpPost("updateSolicitud")]
        public async Task<IActionResult> UpdateSolicitud([FromBody] SolicitudServicio solicitud)
        {
            try
            {
                if (solicitud == null)
                {
                    return BadRequest("Datos invalidos, el objeto no puede recibirse nulo");
                }
                String nom_user = GetNomUsuarioByHeader();
                Usuario user = await GetUsuario(nom_user);
                // FindAsync returns a tracked entity, so the assignments below are persisted by
                // the single SaveChangesAsync call.
                solicitud_servicio sol = await _context.solicitud_servicios.FindAsync(solicitud.id);
                // A type 3 user asking for someone else's request gets the same message as for a
                // missing one.
                if (sol == null || (user.id_tipo == 3 && sol.id_usuario != user.id))
                {
                    return BadRequest("La solicitud no fue posible encontrarla, verificalo");

                }
                // Excludes the row being edited, so keeping its own number passes: updating id 5
                // with the number already on id 5 is allowed, while a number held by id 7 is
                // rejected.
                if (await _context.solicitud_servicios.AnyAsync(s => s.num_orden_servicio == solicitud.num_orden_servicio && s.id != sol.id))
                {
                    return BadRequest("Ya existe una orden creada con el numero " + solicitud.num_orden_servicio + ", captura el numero de orden correcto.");
                }
                // Only these four fields plus the audit pair are copied; every other property in
                // the body is ignored.
                sol.num_orden_servicio = solicitud.num_orden_servicio;
                sol.nombre_solicitante = solicitud.nombre_solicitante;
                sol.clave_inspector = solicitud.clave_inspector;
                sol.fecha_solicitud = solicitud.fecha_solicitud;
                sol.usuario_ultima_modificacion = user.nombre;
                sol.fecha_ultima_modificacion = DateTime.Now;
                await _context.SaveChangesAsync();
                return Ok(await _solicitudService.GetSolicitudParaPDF(sol.id));

            }
            catch (Exception ex)
            {
                return BadRequest(ex.Message);
            }
        }

        [HttpGet("getSolicitudServicio/{id}")]
        public async Task<IActionResult> GetSolicitudServicio(int id)
        {
            try
            {
                if (string.IsNullOrEmpty(id.ToString()))
                {
                    return BadRequest("ERROR: datos inválidos, nulos o vacios");
                }
                Usuario user = await GetUsuario(GetNomUsuarioByHeader());
                // Ownership is filtered inside the query, so for a type 3 user requesting another
                // user's id the result is null and is still returned through Ok, unlike the PDF
                // endpoint, which answers 400. Loads the station and that station's client along
                // with the request.
                var solicitud_servicio = await _context.solicitud_servicios
                                          .AsNoTracking()
                                          .Include(s => s.id_estacionNavigation)
                                          .ThenInclude(s => s.rfc_clienteNavigation)
                                          .Where(s => s.id == id && (user.id_tipo != 3 || s.id_usuario == user.id)).FirstOrDefaultAsync();
                return Ok(solicitud_servicio);
            }
            catch (Exception ex)
            {
                return BadRequest(ex.Message);
            }

        }

        [HttpGet("getSolicitudServicioPDF/{id}")]
        public async Task<IActionResult> GetSolicitudServicioPDF(int id)
        {
            try
            {
                if (string.IsNullOrEmpty(id.ToString()))
                {
                    return BadRequest("ERROR: datos inválidos, nulos o vacios");
                }
                Usuario user = await GetUsuario(GetNomUsuarioByHeader());
                // Ownership is checked with a separate existence query because the service call
                // below receives only the id.
                if (user.id_tipo == 3 && !await _context.solicitud_servicios.AnyAsync(s => s.id == id && s.id_usuario == user.id))
                {
                    return BadRequest("La solicitud no fue posible encontrarla, verificalo");
                }
                return Ok(await _solicitudService.GetSolicitudParaPDF(id));
            }
            catch (Exception ex)
            {
                return BadRequest(ex.Message);
            }

        }

        [HttpGet("getAllSolicitudServicio/{orderBy}")]
        public async Task<IActionResult> GetAllSolicitudServicio(String orderBy)
        {
            try
            {
                if (string.IsNullOrEmpty(orderBy))
                {
                    return BadRequest("ERROR: datos inválidos, nulos o vacios");
                }
                String nom_usuario = GetNomUsuarioByHeader();
                Usuario user = await GetUsuario(nom_usuario);
                // User type and id are passed through so the service applies any per-user
                // filtering alongside the requested ordering.
                return Ok(await _solicitudService.GetAllSolicitudOrderBy(orderBy, user.id_tipo, user.id));

            }
            catch (Exception ex)
            {
                return BadRequest(ex.Message);
            }
        }

        [HttpGet("getAllSolicitudServicioByRFC/{rfc}")]
        public async Task<IActionResult> GetAllSolicitudServicioByRFC(string rfc)
        {
            try
            {
                if (string.IsNullOrEmpty(rfc))
                {
                    return BadRequest("ERROR: datos inválidos, nulos o vacios");
                }
                String nom_usuario = GetNomUsuarioByHeader();
                Usuario user = await GetUsuario(nom_usuario);
                // Same pattern as the ordered list: the RFC plus the caller's type and id go to
                // the service.
                return Ok(await _solicitudService.GetAllSolicitudServicioByRFC(rfc, user.id_tipo, user.id));

            }
            catch (Exception ex)
            {
                return BadRequest(ex.Message);
            }
        }

        [HttpGet("getAllSolicitudServicioByEstacion/{idEstacion}")]
        public async Task<IActionResult> GetAllSolicitudServicioByEstacion(int idEstacion)
        {
            try
            {
                String nom_usuario = GetNomUsuarioByHeader();
                Usuario user = await GetUsuario(nom_usuario);
                // The station object is fetched first and then used as the response container; its
                // solicitud_servicio, cliente and usuario properties are filled in below.
                var estacion = await _solicitudService.getEstacionByID(idEstacion);

                // Type 1 users see every request of the station with owner, contracts, reception
                // acts with their inspector, certificates and empresa; any other type sees only
                // its own requests with fewer related sets.
                if (user.id_tipo == 1)
                {
                    var res = await _context.solicitud_servicios
                    .AsNoTracking()
                    .Where(s => s.id_estacion == idEstacion)
                    .Include(s => s.id_usuarioNavigation)
                    .Include(s => s.contrato_servicios)
                    .Include(s => s.acta_recepcions)
                    .ThenInclude(a => a.inspector_informaticosNavigation)
                    .Include(s => s.certificados)
                    .Include(s => s.id_empresaNavigation)
                    .ToArrayAsync();

                    if (res == null)
                    {
                        var emp = await _context.estacions.FindAsync(idEstacion);
                        return BadRequest(emp);
                    }
                    estacion.solicitud_servicio = res;
                }
                else
                {
                    var res = await _context.solicitud_servicios
                    .AsNoTracking()
                    .Include(s => s.contrato_servicios)
                    .Include(s => s.acta_recepcions)
                    .Include(s => s.certificados)
                    .Where(s => s.id_estacion == idEstacion && s.id_usuario == user.id).ToArrayAsync();
                    if (res == null)
                    {
                        var emp = await _context.estacions.FindAsync(idEstacion);
                        return BadRequest(emp);
                    }
                    estacion.solicitud_servicio = res;

                }

                // Client is looked up through the station's rfc_cliente; usuario is the caller,
                // not the owners of the listed requests.
                var cliente = await _solicitudService.getClienteByRfc(estacion.rfc_cliente);
                var usuario = await _solicitudService.getUsuarioByID(user.id);
                estacion.cliente = cliente;
                estacion.usuario = usuario;
                return Ok(estacion);

            }
            catch (Exception ex)
            {
                return BadRequest(ex.Message);
            }
        }

    }
}
