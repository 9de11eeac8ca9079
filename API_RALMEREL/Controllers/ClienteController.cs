/*
 * Serves an authenticated HTTP API for clients, their stations, the equipment assigned to each
 * station, a general equipment catalog, and the classification and type catalogs. Most actions
 * read and write directly through the Entity Framework context and mapper inherited from
 * BaseController. Equipment lists, state lists, formatted type lists and new catalog ids come from
 * ClienteService, which wraps the client repository. Clients are addressed by RFC string and the
 * other records by integer id. Deleting and reactivating only flip the baja flag and keep the row.
 * Every action catches any exception and returns it as a 400 with the exception message, and
 * validation or not-found cases also return 400.
 */
using API_RALMEREL.Models;
using AutoMapper;
using DatosMySql.Repositories;
using Entidades;
using Entidades.Maper1;
using Entidades.ModelCertificadoDTO;
using MailKit.Search;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Servicios.Services;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using static Servicios.Services.ClienteService;

namespace API_RALMEREL.Controllers
{
    /// <summary>
    /// Routes resolve as api/Cliente/ plus each action's own segment, and [Authorize] applies to
    /// every action. The delete, activate and enable actions are mapped to GET, so a GET to those
    /// routes changes data.
    /// </summary>
    [Route("api/[controller]")]
    [ApiController]
    [Authorize]
    public class ClienteController : BaseController
    {
        /// <summary>
        /// Built in the constructor around the injected repository rather than injected itself. It
        /// supplies equipment and state lists, the formatted type list and the next catalog ids for
        /// classifications and types.
        /// </summary>
        private readonly IClienteService _clienteService;

        /// <summary>
        /// The context, mapper and configuration repository go to BaseController, which exposes the
        /// _context and _mapper used throughout the class.
        /// </summary>
        public ClienteController(
            IConfiguration config,
            IClienteRepository clienteRepository,
            IMapper mapper,
            renlanix_ralmerel_certificadoContext context,
            IConfiguracionRepository configuracionRepository)
            : base(context, mapper, configuracionRepository)
        {
            // ASP.NET Core creates a controller per request, so each request gets its own
            // ClienteService over the repository resolved for that request.
            _clienteService = new ClienteService(clienteRepository);
        }

        /// <summary>
        /// Maps the DTO to a client entity, rejects an RFC that is already stored, upper-cases the
        /// key text fields, saves, and returns the stored row.
        /// </summary>
        [HttpPost("insertCliente")]
        public async Task<IActionResult> InsertCliente([FromBody] ClienteNewDTO clienteDTO)
        {
            try
            {
                if (clienteDTO == null)
                {
                    return BadRequest("Datos invalidos, el objeto no puede recibirse nulo");
                }
                // AutoMapper copies the DTO fields onto a new entity. The mapping profile decides
                // which fields carry over, and the lines below then overwrite the date, RFC,
                // business name and representative fields.
                var cliente = _mapper.Map<API_RALMEREL.Models.cliente>(clienteDTO);

                // The duplicate lookup uses the RFC exactly as received, before it is upper-cased
                // below. Whether a lower-case RFC matches an upper-case stored one therefore
                // depends on the database collation.
                var profile = _context.clientes.FirstOrDefault(e => e.rfc == cliente.rfc);

                #region VALIDACIONES DE RFC
                // Clients that are flagged baja also count as existing, so an RFC cannot be
                // registered again after a soft delete. Use activateCliente instead.
                if (profile != null)
                {
                    return BadRequest("El RFC " + clienteDTO.rfc + " ya existe registrado, verificalo");
                }
                #endregion

                // The creation time is set here on the server from local time, so any value sent
                // in the DTO is ignored.
                cliente.fecha_creacion_cliente = DateTime.Now;
                // ToUpper throws on a null RFC or business name. The catch turns that into a 400
                // carrying the exception message.
                cliente.rfc = cliente.rfc.ToUpper();
                cliente.razon_social = cliente.razon_social.ToUpper();
                // Representative data is kept only when moral is true. Null or empty
                // representative fields become empty strings. For a client that is not moral, both
                // fields are forced to empty strings whatever was sent.
                if(clienteDTO.moral == true)
                {
                    cliente.rfc_representante = String.IsNullOrEmpty(clienteDTO.rfc_representante) ? "" : clienteDTO.rfc_representante.ToUpper();
                    cliente.nombre_representante = String.IsNullOrEmpty(clienteDTO.nombre_representante) ? "" : clienteDTO.nombre_representante.ToUpper();
                } else
                {
                    cliente.rfc_representante = "";
                    cliente.nombre_representante = "";
                }
                // Add only starts tracking the entity. Nothing reaches the database until
                // SaveChangesAsync on the next statement.
                _context.clientes.Add(cliente);

                await _context.SaveChangesAsync();

                // Re-reads by the now upper-cased RFC, so the response reflects the row as stored,
                // including any values the database generated.
                return Ok(_context.clientes.FirstOrDefault(e => e.rfc == cliente.rfc));
            }
            catch (Exception ex)
            {
                return BadRequest(ex.Message);
            }
        }

        /// <summary>
        /// Finds the client by RFC and overwrites its business name, address, phone and
        /// representative data. The RFC and creation date are never changed here, so the RFC works
        /// as the fixed identifier.
        /// </summary>
        [HttpPost("updateCliente")]
        public async Task<IActionResult> UpdateCliente([FromBody] ClienteNewDTO clienteDTO)
        {
            try
            {
                if (clienteDTO == null)
                {
                    return BadRequest("Datos invalidos, el objeto no puede recibirse nulo");
                }
                // The entity is tracked, so the assignments below are detected and written when
                // SaveChangesAsync runs. No explicit Update call is needed.
                var cliente = _context.clientes.FirstOrDefault(e => e.rfc == clienteDTO.rfc);

                #region VALIDACIONES DE RFC
                if (cliente == null)
                {
                    return BadRequest("El RFC " + clienteDTO.rfc + " No existe registrado, verificalo");
                } 
                #endregion

                // Only the business name is upper-cased. The address and contact fields are copied
                // exactly as sent, so a null in the DTO overwrites the stored value with null.
                cliente.razon_social = clienteDTO.razon_social.ToUpper();
                cliente.alias = clienteDTO.alias;
                cliente.calle = clienteDTO.calle;
                cliente.num_ext = clienteDTO.num_ext;
                cliente.num_int = clienteDTO.num_int;
                cliente.colonia = clienteDTO.colonia;
                cliente.cp_fiscal = clienteDTO.cp_fiscal;
                cliente.municipio = clienteDTO.municipio;
                cliente.localidad = clienteDTO.localidad;
                cliente.estado = clienteDTO.estado;
                cliente.telefono = clienteDTO.telefono;

                // moral is copied first. The representative fields then follow the same rule as in
                // InsertCliente: kept and upper-cased only for moral clients, otherwise cleared to
                // empty strings.
                cliente.moral = clienteDTO.moral;
                if (clienteDTO.moral == true)
                {
                    cliente.rfc_representante = String.IsNullOrEmpty(clienteDTO.rfc_representante) ? "" : clienteDTO.rfc_representante.ToUpper();
                    cliente.nombre_representante = String.IsNullOrEmpty(clienteDTO.nombre_representante) ? "" : clienteDTO.nombre_representante.ToUpper();
                }
                else
                {
                    cliente.rfc_representante = "";
                    cliente.nombre_representante = "";
                }

                await _context.SaveChangesAsync();

                return Ok(_context.clientes.FirstOrDefault(e => e.rfc == cliente.rfc));
            }
            catch (Exception ex)
            {
                return BadRequest(ex.Message);
            }
        }

        /// <summary>
        /// Loads every client, including soft-deleted ones, with each client's stations and each
        /// station's service requests. It labels each client and returns the entity array.
        /// </summary>
        [HttpGet("getClientes")]
        public async Task<IActionResult> GetClientes()
        {
            try
            {
                // Include and ThenInclude load the stations and their service requests in the same
                // query. Without them the estacions collections would come back unloaded.
                var clientes = await _context.clientes.Select(c => c).Include(c => c.estacions).
                    ThenInclude(c => c.solicitud_servicios).ToArrayAsync();

                foreach(var cliente in clientes)
                {
                    // Builds the display label from the flag. For example, baja true gives
                    // "Eliminado" and false gives "Activo". If baja is a nullable value and holds
                    // null, Convert.ToBoolean yields false and the client shows as Activo.
                    cliente.c_Estado = (Convert.ToBoolean(cliente.baja)) ? "Eliminado" : "Activo";
                }

                var model = _mapper.Map<IEnumerable<ClienteDTO>>(clientes);

                // The response is the entity array itself, serialized with the labels set above
                // and the loaded stations and requests.
                return Ok(clientes);
            }
            catch (Exception ex)
            {
                return BadRequest(ex.Message);
            }
        }

        /// <summary>
        /// Returns only clients whose baja flag is false, without related stations, mapped to
        /// ClienteDTO.
        /// </summary>
        [HttpGet("getClientesActivos")]
        public async Task<IActionResult> GetClientesActivos()
        {
            try
            {
                var clientes = await _context.clientes.Where(c => c.baja == false).ToArrayAsync();
                var model = _mapper.Map<IEnumerable<ClienteDTO>>(clientes);
                return Ok(model);
            }
            catch (Exception ex)
            {
                return BadRequest(ex.Message);
            }
        }

        /// <summary>
        /// Searches clients whose business name or RFC contains the given text anywhere. For
        /// example, valor "ABC" matches RFC "XABC010101". The results are entities without related
        /// data and include soft-deleted clients.
        /// </summary>
        [HttpGet("getClientes/{valor}")]
        public async Task<IActionResult> GetClientes(string valor)
        {
            try
            {
                if (String.IsNullOrEmpty(valor))
                {
                    return BadRequest("Datos invalidos, el dato a buscar no puede ser nulo");
                }
                // EF translates Contains into a SQL LIKE match, so case sensitivity follows the
                // database collation, not C# string rules.
                var query = _context.clientes.Where(cliente => cliente.razon_social.Contains(valor) ||
                                                                  cliente.rfc.Contains(valor));

                query = query.Where(e => e.razon_social.Contains(valor) ||
                                         e.rfc.Contains(valor));

                var clientes = await query.ToListAsync();
                return Ok(clientes);
            }
            catch (Exception ex)
            {
                return BadRequest(ex.Message);
            }
        }


        /// <summary>
        /// Returns one client by exact RFC with its stations and each station's equipment details,
        /// labelling each station's status. An unknown RFC gives a 400, not a 404.
        /// </summary>
        [HttpGet("getCliente/{rfc}")]
        public async Task<IActionResult> GetCliente(string rfc)
        {
            try
            {
                if (String.IsNullOrEmpty(rfc))
                {
                    return BadRequest("Datos invalidos, el dato a buscar no puede ser nulo");
                }
                var cliente = await _context.clientes.Where(c => c.rfc == rfc).
                                                        Include(c => c.estacions).
                                                        ThenInclude(e => e.equipos_detalles).
                                                        FirstOrDefaultAsync();

                if (cliente != null)
                {
                    // estacions is filled by the Include above. Each station gets the same
                    // "Eliminado" or "Activo" label rule used for clients in GetClientes.
                    foreach(var estacion in cliente.estacions)
                    {
                        estacion.status = (Convert.ToBoolean(estacion.baja)) ? "Eliminado" : "Activo";
                    }
                    return Ok(cliente);
                }

                return BadRequest("ERROR: Cliente no encontrado");
            }
            catch (Exception ex)
            {
                return BadRequest(ex.Message);
            }
        }

        /// <summary>
        /// Soft-deletes a client by RFC and returns a confirmation message naming its business
        /// name.
        /// </summary>
        [HttpGet("deleteCliente/{rfc}")]
        public async Task<IActionResult> DeleteCliente(string rfc)
        {
            try
            {
                if (String.IsNullOrEmpty(rfc))
                {
                    return BadRequest("ERROR: Datos inválidos o nulos");
                }

                var cliente = await _context.clientes.Where(e => e.rfc == rfc).FirstOrDefaultAsync();

                if (cliente == null)
                {
                    return BadRequest("ERROR: no fue posible encontrar el cliente.");
                }

                // Only the client's flag changes. Its stations and their equipment keep their own
                // baja values, and GetClientesActivos stops returning the client.
                cliente.baja = true;

                await _context.SaveChangesAsync();

                return Ok("El Cliente con Razon Social " + cliente.razon_social +" se ha dado de baja corerctamente");

            }
            catch (Exception ex)
            {
                return BadRequest(ex.Message);
            }
        }

        /// <summary>
        /// Reverses DeleteCliente by clearing the baja flag on the client found by RFC. Its
        /// stations are left as they are.
        /// </summary>
        [HttpGet("activateCliente/{rfc}")]
        public async Task<IActionResult> ActivateCliente(string rfc)
        {
            try
            {
                if (String.IsNullOrEmpty(rfc))
                {
                    return BadRequest("ERROR: Datos inválidos o nulos");
                }

                var cliente = await _context.clientes.Where(e => e.rfc == rfc).FirstOrDefaultAsync();

                if (cliente == null)
                {
                    return BadRequest("ERROR: no fue posible encontrar el cliente.");
                }

                cliente.baja = false;
                await _context.SaveChangesAsync();

                return Ok("El Cliente con Razon Social " + cliente.razon_social + " se activo correctamente");

            }
            catch (Exception ex)
            {
                return BadRequest(ex.Message);
            }
        }

        /// <summary>
        /// Creates a station from the DTO field by field and returns every station of the same
        /// client.
        /// </summary>
        [HttpPost("insertEstacion")]
        public async Task<IActionResult> InsertEstacion([FromBody] EstacionNewDTO dto)
        {
            try
            {
                if (dto == null)
                {
                    return BadRequest("Datos invalidos, el objeto no puede recibirse nulo");
                }

                // baja is not assigned, so the new station takes the entity's or the database's
                // default. No check is made here that rfc_cliente names an existing client, and
                // any database error on save comes back as a 400.
                estacion newEstacion = new estacion();
                newEstacion.rfc_cliente = dto.rfc_cliente;
                newEstacion.codigo_estacion = dto.codigo_estacion;
                newEstacion.codigo_interno = dto.codigo_interno;
                newEstacion.cp = dto.cp;
                newEstacion.calle = dto.calle;
                newEstacion.num_ext = dto.num_ext;
                newEstacion.num_int = dto.num_int;
                newEstacion.colonia = dto.colonia;
                newEstacion.email = dto.email;
                newEstacion.estado = dto.estado;
                newEstacion.lacre = dto.lacre;
                newEstacion.localidad = dto.localidad;
                newEstacion.municipio = dto.municipio;
                newEstacion.nombre_estacion = dto.nombre_estacion;
                newEstacion.persona_contacto = dto.persona_contacto;
                newEstacion.telefono = dto.telefono;
                newEstacion.tipo_instalacion = dto.tipo_instalacion;
                newEstacion.estado_string = dto.estado_string;

                _context.estacions.Add(newEstacion);
                await _context.SaveChangesAsync();

                // The list covers all of the client's stations, including soft-deleted ones, so
                // callers can refresh their station table in one call.
                var estaciones = await _context.estacions.Where(e => e.rfc_cliente == dto.rfc_cliente).ToArrayAsync();

                return Ok(estaciones);
            }
            catch (Exception ex)
            {
                return BadRequest(ex.Message);
            }
        }

        /// <summary>
        /// Overwrites every editable field of the station found by id and returns the stored row.
        /// baja is left unchanged.
        /// </summary>
        [HttpPost("updateEstacion")]
        public async Task<IActionResult> UpdateEstacion([FromBody] EstacionNewDTO dto)
        {
            try
            {
                if (dto == null)
                {
                    return BadRequest("Datos invalidos, el objeto no puede recibirse nulo");
                }
                var estacion = _context.estacions.FirstOrDefault(e => e.id == dto.id);
                if (estacion == null)
                {
                    return BadRequest("ERROR: No se encontraron registros, verifica los datos enviados");
                }
                estacion.codigo_estacion = dto.codigo_estacion;
                estacion.codigo_interno = dto.codigo_interno;
                estacion.cp = dto.cp;
                estacion.calle = dto.calle;
                estacion.num_ext = dto.num_ext;
                estacion.num_int = dto.num_int;
                estacion.colonia = dto.colonia;
                estacion.email = dto.email;
                estacion.estado = dto.estado;
                estacion.lacre = dto.lacre;
                estacion.localidad = dto.localidad;
                estacion.municipio = dto.municipio;
                estacion.nombre_estacion = dto.nombre_estacion;
                estacion.persona_contacto = dto.persona_contacto;
                // rfc_cliente is overwritten too, so sending another client's RFC moves the
                // station to that client.
                estacion.rfc_cliente = dto.rfc_cliente;
                estacion.telefono = dto.telefono;
                estacion.tipo_instalacion = dto.tipo_instalacion;
                estacion.estado_string = dto.estado_string;

                await _context.SaveChangesAsync();

                return Ok(_context.estacions.FirstOrDefault(e => e.id == dto.id));
            }
            catch (Exception ex)
            {
                return BadRequest(ex.Message);
            }
        }

        /// <summary>
        /// Soft-deletes a station by id and returns a confirmation message with the station name.
        /// </summary>
        [HttpGet("deleteEstacion/{id}")]
        public async Task<IActionResult> DeleteEstacion(int id)
        {

            try
            {

                // Only id 0 is rejected up front. Any other number, including a negative one, goes
                // on to the lookup and gets the not-found 400 if no station has it.
                if (String.IsNullOrEmpty(id.ToString()) || id == 0)
                {
                    return BadRequest("ERROR: Datos invalidos o nulos.");
                }

                var estacion = await _context.estacions.Where(e => e.id == id).FirstOrDefaultAsync();

                if (estacion == null)
                {
                    return BadRequest("ERROR: no fue posible encontrar la estación.");
                }

                // The station's equipment details are not touched. GetEstacionesActivas stops
                // listing the station, and GetCliente labels it "Eliminado".
                estacion.baja = true;

                await _context.SaveChangesAsync();

                return Ok("La estación " + estacion.nombre_estacion + " se ha dado de baja corerctamente");

            }
            catch (Exception ex)
            {
                return BadRequest(ex.Message);
            }
        }
        /// <summary>
        /// Reverses DeleteEstacion with the same id 0 and not-found checks, clearing the station's
        /// baja flag.
        /// </summary>
        [HttpGet("activarEstacion/{id}")]
        public async Task<IActionResult> ActivarEstacion(int id)
        {
            try
            {

                if (String.IsNullOrEmpty(id.ToString()) || id == 0)
                {
                    return BadRequest("ERROR: Datos invalidos o nulos.");
                }

                var estacion = await _context.estacions.Where(e => e.id == id).FirstOrDefaultAsync();

                if (estacion == null)
                {
                    return BadRequest("ERROR: no fue posible encontrar la estación.");
                }

                estacion.baja = false;

                await _context.SaveChangesAsync();

                return Ok("La estación " + estacion.nombre_estacion + " se reactivo correctamente");

            }
            catch (Exception ex)
            {
                return BadRequest(ex.Message);
            }
        }
        /// <summary>
        /// Returns the client's stations whose baja flag is false. An RFC with no stations gives an
        /// empty array, not an error.
        /// </summary>
        [HttpGet("getEstacionesActivas/{rfc}")]
        public async Task<IActionResult> GetEstacionesActivas(string rfc)
        {
            try
            {
                var estaciones = await _context.estacions.Where(e => e.rfc_cliente == rfc && e.baja == false).ToArrayAsync();
                return Ok(estaciones);
            }
            catch (Exception ex)
            {
                return BadRequest(ex.Message);
            }
        }


        /// <summary>
        /// Loads a station with its owning client through the navigation property. For an unknown
        /// id, Ok(null) makes ASP.NET Core answer 204 No Content by default instead of a 400.
        /// </summary>
        [HttpGet("getEstacion/{idEstacion}")]
        public async Task<IActionResult> GetEstacion(int idEstacion)
        {
            try
            {
                estacion estacion = await _context.estacions.Include(e => e.rfc_clienteNavigation).Where(e => e.id == idEstacion).FirstOrDefaultAsync();
                return Ok(estacion);
            }
            catch (Exception ex)
            {
                return BadRequest(ex.Message);
            }
        }

        /// <summary>
        /// Returns the general equipment catalog from the service. The route name getEquiposCreate
        /// tells it apart from the per-station overload below.
        /// </summary>
        [HttpGet("getEquiposCreate")]
        public async Task<IActionResult> GetEquipos()
        {
            try
            {
                var model = await _clienteService.GetEquipos();
                return Ok(model);
            }
            catch (Exception ex)
            {
                return BadRequest(ex.Message);
            }
        }

        /// <summary>
        /// Returns the equipment the service associates with the given station id.
        /// </summary>
        [HttpGet("getEquipos/{idEstacion}")]
        public async Task<IActionResult> GetEquipos(int idEstacion)
        {
            try
            {
                var model = await _clienteService.GetEquipos(idEstacion);
                return Ok(model);
            }
            catch (Exception ex)
            {
                return BadRequest(ex.Message);
            }
        }


        /// <summary>
        /// Finds the service request by primary key, then lists the equipment of that request's
        /// station as one combined text per item.
        /// </summary>
        [HttpGet("getEquiposBySolicitud/{idSolicitud}")]
        public async Task<IActionResult> GetEquiposBySolicitud(int idSolicitud)
        {
            try
            {
                var soli = await _context.solicitud_servicios.FindAsync(idSolicitud);
                if (soli == null)
                {
                    return BadRequest("ERROR: No se encontraron registros, verifica los datos enviados");
                }
                // No baja filter is applied, so soft-deleted equipment is listed too. Each item
                // becomes an anonymous object whose single field joins description and identifier
                // with a space. For example, "Dispensario" and "D-01" give "Dispensario D-01", and
                // a null description gives " D-01".
                var equipos = await _context.equipos_detalles.Where(e => e.id_estacion == soli.id_estacion)
                    .Select(e => new { descripcion_equipo = string.Format("{0} {1}", e.descripcion, e.identificador) })
                    .ToArrayAsync();
                return Ok(equipos);
            }
            catch (Exception ex)
            {
                return BadRequest(ex.Message);
            }
        }


        /// <summary>
        /// Returns every equipment type, active or not, as stored entities.
        /// </summary>
        [HttpGet("getTipoEquipo")]
        public async Task<IActionResult> GetTipoEquipos()
        {
            try
            {
                var model = await _context.cequipo_tipos.ToListAsync();
                return Ok(model);
            }
            catch (Exception ex)
            {
                return BadRequest(ex.Message);
            }
        }

        /// <summary>
        /// Returns the types that belong to one classification id. An unknown id gives an empty
        /// list.
        /// </summary>
        [HttpGet("getTipoEquipo/{idClasificacion}")]
        public async Task<IActionResult> GetTipoEquipos(int idClasificacion)
        {
            try
            {
                var model = await _context.cequipo_tipos.Where(e => e.id_clasificacion == idClasificacion).ToListAsync();
                return Ok(model);
            }
            catch (Exception ex)
            {
                return BadRequest(ex.Message);
            }
        }

        /// <summary>
        /// Returns every classification, active or not.
        /// </summary>
        [HttpGet("getClasificacionEquipo")]
        public async Task<IActionResult> GetClasificacionEquipos()
        {
            try
            {
                var model = await _context.cequipo_clasificacions.ToListAsync();
                return Ok(model);
            }
            catch (Exception ex)
            {
                return BadRequest(ex.Message);
            }
        }


        /// <summary>
        /// Delegates to the service to list catalog equipment filtered by the given type id.
        /// </summary>
        [HttpGet("getEquiposFilter/{tipo}")]
        public async Task<IActionResult> GetEquiposFilter(int tipo)
        {
            try
            {
                var model = await _clienteService.GetEquiposFilter(tipo);
                return Ok(model);
            }
            catch (Exception ex)
            {
                return BadRequest(ex.Message);
            }
        }


        /// <summary>
        /// Saves one station equipment record. A positive id updates the existing row and any other
        /// id inserts a new one. Both paths force baja to false, so re-posting a soft-deleted
        /// record with its id also reactivates it.
        /// </summary>
        [HttpPost("insertEquipoPorEstacion")]
        public async Task<IActionResult> InsertEquipo([FromBody] EquipoNewDTO e)
        {
            try
            {

                if (e == null)
                {
                    return BadRequest("ERROR: datos nulos o invalidos.");

                }

                // e.id greater than 0 selects the update path. An id of 0 or a negative id creates
                // a new row.
                if (e.id > 0)
                {
                    var equipo = _context.equipos_detalles.FirstOrDefault(d => d.id == e.id);
                    if (equipo == null)
                    {
                        return BadRequest("ERROR: No se encontraron registros, verifica los datos enviados");
                    }

                    // id_estacion is overwritten as well, so an update can move the equipment to
                    // another station.
                    equipo.id_estacion = e.id_estacion;
                    equipo.baja = false;
                    equipo.clave_sat = e.clave_sat;
                    equipo.descripcion = e.descripcion;
                    equipo.marca = e.marca;
                    equipo.modelo = e.modelo;
                    equipo.nserie = e.nserie;
                    equipo.capacidad = e.capacidad;
                    equipo.producto_manejado = e.producto_manejado;
                    equipo.version_interfaz = e.version_interfaz;
                    equipo.identificador = e.identificador;
                    equipo.id_tipo = e.id_tipo;

                    await _context.SaveChangesAsync();
                }
                else
                {
                    // The new row's id is not set here, and the response is only a fixed text, so
                    // the caller does not receive the new id.
                    var detalle = new equipos_detalle()
                    {
                        id_estacion = e.id_estacion,
                        baja = false,
                        clave_sat = e.clave_sat,
                        descripcion = e.descripcion,
                        marca = e.marca,
                        modelo = e.modelo,
                        nserie = e.nserie,
                        capacidad = e.capacidad,
                        producto_manejado = e.producto_manejado,
                        version_interfaz = e.version_interfaz,
                        identificador = e.identificador,
                        id_tipo = e.id_tipo
                    };
                    _context.equipos_detalles.Add(detalle);
                    await _context.SaveChangesAsync();

                }

                return Ok("succes");
            }
            catch (Exception ex)
            {
                return BadRequest(ex.Message);
            }
        }


        /// <summary>
        /// Soft-deletes one station equipment record by id. Posting it again to
        /// insertEquipoPorEstacion with the same id clears baja again.
        /// </summary>
        [HttpGet("deleteEquipo/{idEquipo}")]
        public async Task<IActionResult> DeleteEquipo(int idEquipo)
        {
            try
            {
                // Only id 0 is rejected early. Other values go to the lookup and return the
                // not-found 400 when absent.
                if (String.IsNullOrEmpty(idEquipo.ToString()) || idEquipo == 0)
                {
                    return BadRequest("ERROR: Datos invalidos o nulos.");
                }

                var equipo = await _context.equipos_detalles.Where(e => e.id == idEquipo).FirstOrDefaultAsync();

                if (equipo == null)
                {
                    return BadRequest("ERROR: no fue posible encontrar el equipo.");
                }

                equipo.baja = true;

                await _context.SaveChangesAsync();

                return Ok("El equipo se ha dado de baja corerctamente");

            }
            catch (Exception ex)
            {
                return BadRequest(ex.Message);
            }
        }

        /// <summary>
        /// Creates an equipment classification from the route text and returns the full
        /// classification list. A name that already exists is refused.
        /// </summary>
        [HttpPost("insertClasificacion/{clasificacion}")]
        public async Task<IActionResult> InsertClasificaion(string clasificacion)
        {
            
            try
            {
                // Trimming first means a whitespace-only value becomes empty and is rejected, and
                // "  Medidores " is checked and stored as "Medidores".
                var valor = clasificacion.Trim();
                if (String.IsNullOrEmpty(valor))
                {
                    return BadRequest("ERROR:datos inválidos, nulos o vacios");
                }

                
                // The duplicate check is an exact match on the trimmed text and includes
                // soft-deleted classifications. A deleted name therefore blocks re-creation and
                // has to be re-enabled instead.
                var clasificacionProfile = await _context.cequipo_clasificacions
                    .Where(e => e.descripcion == valor).FirstOrDefaultAsync();

                

                if (clasificacionProfile == null)
                {

                    // The id is supplied by the service's next-id method rather than generated by
                    // the database, so the row is inserted with an explicit key.
                    var cEquipoClasificacion = new cequipo_clasificacion()
                    {
                        id = await _clienteService.GetNextIDClasificacion(),
                        descripcion = valor, 
                        baja = false
                    };
                    
                    _context.cequipo_clasificacions.Add(cEquipoClasificacion);
                    await _context.SaveChangesAsync();
                    // The returned list includes soft-deleted classifications, so clients can show
                    // and re-enable them.
                    var clasificaciones = await _context.cequipo_clasificacions.ToListAsync();
                    return Ok(clasificaciones);
                }

                return BadRequest("La clasificacion ya existe, selecciona otro nombre");


            }
            catch (Exception ex)
            {
                return BadRequest(ex.Message);
            }
        }

        /// <summary>
        /// Soft-deletes a classification by id and returns the full list. Types that point to it
        /// keep their own baja values.
        /// </summary>
        [HttpGet("deleteClasificacion/{id}")]
        public async Task<IActionResult> DeleteClasificacion(int id)
        {
            try
            {
                // An int always formats to a non-empty string, so every id, including 0, reaches
                // the lookup, and a missing one gets the not-found 400.
                if (String.IsNullOrEmpty(id.ToString()))
                {
                    return BadRequest("ERROR:datos inválidos, nulos o vacios");
                }
                var clasificacion = await _context.cequipo_clasificacions.Where(c => c.id == id).FirstOrDefaultAsync();
                if (clasificacion != null)
                {
                    clasificacion.baja = true;
                    await _context.SaveChangesAsync();
                    var clasificaciones = await _context.cequipo_clasificacions.ToListAsync();
                    return Ok(clasificaciones);
                }
                return BadRequest("No se ha podido dar de baja, la clasificación no fue encontrada.");
            }
            catch (Exception ex)
            {
                return BadRequest(ex.Message);
            }
        }
        /// <summary>
        /// Clears a classification's baja flag and returns the full list. The not-found message
        /// reuses the wording of the delete action.
        /// </summary>
        [HttpGet("enableClasificacion/{id}")]
        public async Task<IActionResult> EnableClasificacion(int id)
        {
            try
            {
                if (String.IsNullOrEmpty(id.ToString()))
                {
                    return BadRequest("ERROR:datos inválidos, nulos o vacios");
                }
                var clasificacion = await _context.cequipo_clasificacions.Where(c => c.id == id).FirstOrDefaultAsync();
                if (clasificacion != null)
                {
                    clasificacion.baja = false;
                    await _context.SaveChangesAsync();
                    var clasificaciones = await _context.cequipo_clasificacions.ToListAsync();
                    return Ok(clasificaciones);
                }
                return BadRequest("No se ha podido dar de baja, la clasificación no fue encontrada.");
            }
            catch (Exception ex)
            {
                return BadRequest(ex.Message);
            }
        }

        /// <summary>
        /// Creates an equipment type under a classification and returns the service's formatted
        /// type list. A description that already exists is refused.
        /// </summary>
        [HttpPost("insertTipo")]
        public async Task<IActionResult> InsertTipo([FromBody] TipoEquipoDTO tipoDTO)
        {
            try
            {
                if (tipoDTO == null)
                {
                    return BadRequest("ERROR:datos inválidos, nulos o vacios");
                }

                // The match is on the description exactly as sent, with no trimming, and covers
                // all classifications and soft-deleted types. A type name must therefore be unique
                // across the whole catalog, not just within its classification.
                var tipoProfile = await _context.cequipo_tipos
                    .Where(e => e.descripcion == tipoDTO.descripcion)
                    .FirstOrDefaultAsync();



                if (tipoProfile == null)
                {

                    // As with classifications, the id comes from the service. id_clasificacion is
                    // stored without checking here that the classification exists.
                    var cEquipoTipo = new cequipo_tipo()
                    {
                        id = await _clienteService.GetNextIDTipoEquipo(),
                        descripcion = tipoDTO.descripcion,
                        baja = false,
                        id_clasificacion = tipoDTO.id_clasificacion
                    };

                    _context.cequipo_tipos.Add(cEquipoTipo);
                    await _context.SaveChangesAsync();

             
                    return Ok(await _clienteService.GetTipoEquipoString());
                }
                return BadRequest("La clasificacion ya existe, selecciona otro nombre");

            }
            catch (Exception ex)
            {
                return BadRequest(ex.Message);
            }
        }

        /// <summary>
        /// Passes through the service's formatted list of equipment types.
        /// </summary>
        [HttpGet("getTipoEquipoString")]
        public async Task<IActionResult> GetTipoEquipoString()
        {
            try
            {
                
                return Ok(await _clienteService.GetTipoEquipoString());
            }
            catch (Exception ex)
            {
                return BadRequest(ex.Message);
            }
        }

        /// <summary>
        /// Soft-deletes a type by id and returns the refreshed formatted type list from the
        /// service.
        /// </summary>
        [HttpGet("deleteTipo/{id}")]
        public async Task<IActionResult> DeleteTipo(int id)
        {
            try
            {
                if (String.IsNullOrEmpty(id.ToString()))
                {
                    return BadRequest("ERROR:datos inválidos, nulos o vacios");
                }
                var tipo = await _context.cequipo_tipos.Where(c => c.id == id).FirstOrDefaultAsync();
                if (tipo != null)
                {
                    tipo.baja = true;
                    await _context.SaveChangesAsync();

                   
                    return Ok(await _clienteService.GetTipoEquipoString());
                }
                return BadRequest("No se ha podido dar de baja, la clasificación no fue encontrada.");
            }
            catch (Exception ex)
            {
                return BadRequest(ex.Message);
            }
        }
        /// <summary>
        /// Clears a type's baja flag and returns the same formatted list as DeleteTipo.
        /// </summary>
        [HttpGet("enableTipo/{id}")]
        public async Task<IActionResult> EnableTipo(int id)
        {
            try
            {
                if (String.IsNullOrEmpty(id.ToString()))
                {
                    return BadRequest("ERROR:datos inválidos, nulos o vacios");
                }
                var tipo = await _context.cequipo_tipos.Where(c => c.id == id).FirstOrDefaultAsync();

                if (tipo != null)
                {
                    tipo.baja = false;
                    await _context.SaveChangesAsync();

                 
                    return Ok(await _clienteService.GetTipoEquipoString());
                }
                return BadRequest("No se ha podido dar de baja, la clasificación no fue encontrada.");
            }
            catch (Exception ex)
            {
                return BadRequest(ex.Message);
            }
        }

        /// <summary>
        /// Adds an item to the general equipment catalog (cequipos). This is a separate table from
        /// the station-assigned equipos_detalles, and it returns the stored row.
        /// </summary>
        [HttpPost("insertEquipoCreate")]
        public async Task<IActionResult> InsertEquipoCreate([FromBody] EquipoCreateDTO equipoDTO)
        {
            try
            {
                if (equipoDTO == null)
                {
                    return BadRequest("ERROR: datos inválidos o vacios");
                }

                // baja is not assigned, so the new catalog item takes the entity's or the
                // database's default.
                var equipo = new API_RALMEREL.Models.cequipo()
                {
                    capacidad = equipoDTO.capacidad,
                    descripcion = equipoDTO.descripcion,
                    identificador = equipoDTO.identificador,
                    id_tipo = equipoDTO.id_tipo,
                    marca = equipoDTO.marca,
                    modelo = equipoDTO.modelo,
                    nserie = equipoDTO.nserie,
                    producto_manejado = equipoDTO.producto_manejado,
                    version_interfas = equipoDTO.version_interfas
                };

                _context.cequipos.Add(equipo);
                await _context.SaveChangesAsync();


                // SaveChangesAsync fills in equipo.id when the key is generated by the store.
                // FindAsync checks the entities the context already tracks first, so it returns
                // the instance just added.
                var profile = await _context.cequipos.FindAsync(equipo.id);

                if (profile != null)
                {
                    return Ok(profile);
                }

                return BadRequest("Producto No Encontrado Después de Insertar");

            }
            catch (Exception ex)
            {
                return BadRequest(ex.Message);
            }
        }



        /// <summary>
        /// Updates a catalog equipment item found by primary key, copying all descriptive fields
        /// from the posted Entidades.Equipo. baja is left unchanged.
        /// </summary>
        [HttpPost("updateEquipoCreate")]
        public async Task<IActionResult> UpdateEquipoCreate([FromBody] Entidades.Equipo equipo)
        {
            try
            {


                if (equipo == null)
                {
                    return BadRequest("ERROR: datos inválidos o vacios");
                }

                // FindAsync looks up by primary key. An id with no row returns null and ends in
                // the 400 below.
                var profile = await _context.cequipos.FindAsync(equipo.id);
                if (profile == null)
                {
                    return BadRequest("ERROR: No se encontraron registros, verifica los datos enviados");
                }

                profile.capacidad = equipo.capacidad;
                profile.descripcion = equipo.descripcion;
                profile.identificador = equipo.identificador;
                profile.id_tipo = equipo.id_tipo;
                profile.marca = equipo.marca;
                profile.modelo = equipo.modelo;
                profile.nserie = equipo.nserie;
                profile.producto_manejado = equipo.producto_manejado;
                profile.version_interfas = equipo.version_interfas;


                await _context.SaveChangesAsync();

                // The entity is still tracked, so this FindAsync returns the same instance that
                // was just saved, not a fresh database read.
                var profile2 = await _context.cequipos.FindAsync(profile.id);
                
                return Ok(profile2);
            }
            catch (Exception ex)
            {
                return BadRequest(ex.Message);
            }
        }


        /// <summary>
        /// Soft-deletes a catalog equipment item and returns the service's catalog list. Whether
        /// that list still shows the item depends on how the service filters it.
        /// </summary>
        [HttpGet("deleteEquipoCreate/{id}")]
        public async Task<IActionResult> DeleteEquipoCreate(int id)
        {
            try
            {
                // The int-to-string check cannot catch anything, so a missing id is handled only
                // by the null check after FindAsync.
                if (String.IsNullOrEmpty(id.ToString()))
                {
                    return BadRequest("ERROR: datos inválidos o vacios");
                }

                var equipo = await _context.cequipos.FindAsync(id);
                if (equipo == null)
                {
                    return BadRequest("No se ha podido dar de baja, no fue posible localizar el equipo");
                }

                equipo.baja = true;

                await _context.SaveChangesAsync();


                return Ok(await _clienteService.GetEquipos());
            }
            catch (Exception ex)
            {
                return BadRequest(ex.Message);
            }
        }

        /// <summary>
        /// Passes through the service's list of equipment with programs.
        /// </summary>
        [HttpGet("getEquiposProgramas")]
        public async Task<IActionResult> GetEquiposProgramas()
        {
            try
            {
                var model = await _clienteService.GetEquipos_Programas();
                return Ok(model);
            }
            catch (Exception ex)
            {
                return BadRequest(ex.Message);
            }
        }


        /// <summary>
        /// Passes through the service's list of states.
        /// </summary>
        [HttpGet("getEstados")]
        public async Task<IActionResult> GetEstados()
        {
            try
            {
                var model = await _clienteService.GetEstados();
                return Ok(model);
            }
            catch (Exception ex)
            {
                return BadRequest(ex.Message);
            }
        }

    }
}
