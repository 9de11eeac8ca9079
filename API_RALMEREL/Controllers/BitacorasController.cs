/*
 * Manages station accounts and each station's technician and signature directories over the
 * estacion, bita_ctecnico and bita_cfirmaAutorizadum sets. It uses the context inherited from
 * BaseController. Two kinds of caller appear. Administrative users are resolved with GetUsuario
 * and admitted only when id_tipo is 1. Station accounts are found by matching the header user name
 * to estacion.email_cuenta. An administrator binds an email to a station with CreateAccount, and
 * the station then sets its password with a verification code. Directory queries and changes are
 * then scoped to that station's id, with soft deletion flipping the baja flag in place.
 */
using API_RALMEREL.Bitacoras;
using API_RALMEREL.Helpers;
using API_RALMEREL.Models;
using API_RALMEREL.Models.ModelBitacoraDTO;
using AutoMapper;
using DatosMySql.Repositories;
using Entidades;
using Entidades.ModelBitacorasDTO;
using MailKit;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.StaticFiles;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Hosting;
using Microsoft.IdentityModel.Tokens;
using System;
using System.Data;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;

namespace API_RALMEREL.Controllers
{
    /// <summary>
    /// Class-level [Authorize] applies to every action below, so each request must pass the
    /// configured authentication before any of the checks in these methods run.
    /// </summary>
    [Route("api/[controller]")]
    [ApiController]
    [Authorize]
    public class BitacorasController : BaseController
    {
        #region CONFIG
        /// <summary>
        /// Read once at construction from configuration section JWT_KEY, key KeyEncrypt.
        /// </summary>
        private readonly string keyEncrypt;
        /// <summary>
        /// Service that creates directory entries and builds the directory responses returned after
        /// insert, delete and activate.
        /// </summary>
        private readonly IBitacorasServices _bitacorasService;
        /// <summary>
        /// The context, mapper and configuration repository go to BaseController, which supplies
        /// _context and the GetNomUsuarioByHeader and GetUsuario helpers used throughout.
        /// </summary>
        public BitacorasController(IConfiguration config, 
            IMapper mapper, 
            renlanix_ralmerel_certificadoContext context, 
            IConfiguracionRepository configuracionRepository,
            IBitacorasServices bitaServices,
            IHostEnvironment hostEnvironment )
            : base(context, mapper, configuracionRepository)
        {
            keyEncrypt = config.GetSection("JWT_KEY").GetSection("KeyEncrypt").Value;
            _bitacorasService = bitaServices;
        }
        #endregion

        [HttpPost("updatePassword")]
        public async Task<IActionResult> UpdatePassword([FromBody] ClienteRequestUpdatePassword data)
        {
            try
            {
                // Checked before format validation so a missing password gets its own message.
                if (string.IsNullOrEmpty(data.password))
                {
                    return BadRequest("ERROR: Datos vacios o nulos, verifica");
                }

                // Validaciones.Password decides the format; the rejection text states the intended
                // rule of at least one capital, one digit and 8 to 20 characters.
                if (!Validaciones.Password(data.password))
                {
                    return BadRequest("Formato de contraseña incorrecto, La contraseña debe de contener al menos 1 Mayuscula, 1 Número y al menos 8 caracteres y como maximo 20");
                }
                // Only the output of Encrypt.GetSHA1 is stored in clave, never the plain password.
                string passwordEncrypt = Encrypt.GetSHA1(data.password);
                // The account is located by email_cuenta, the field CreateAccount fills, so an
                // administrator must bind the email to a station before that station can set a
                // password.
                estacion account = await _context.estacions.FirstOrDefaultAsync(e => e.email_cuenta == data.email);
                if(account == null)
                {
                    return BadRequest("ERROR:Cliente no encontrado en el sistema, verificalo");
                }

                // The key joins a fixed prefix with the station id, so station 12 gives
                // "estacion:12". It is passed with the stored code and the submitted code. A false
                // result stops here before anything on the row is changed.
                if(!IntentosCodigo.Valido("estacion:" + account.id, account.codigo_verificacion, data.codigo))
                {
                    return BadRequest("No fue posible actualizar el password, código incorrecto");
                }

                // These three assignments are saved together: the new hash, activation of the
                // account, and clearing the stored codigo_verificacion so the code no longer sits
                // on the row.
                account.clave = passwordEncrypt;
                account.isActivate = true;
                account.codigo_verificacion = null;
                
                await _context.SaveChangesAsync();

                return Ok("Contraseña Guardada Correctamente!!. ahora ya puedes iniciar sesión");


            }
            catch (Exception ex)
            {

                // Any exception, including database errors, becomes a 400 whose body is the
                // exception message; every action in this controller ends the same way.
                return BadRequest(ex.Message);
            }

        }

        [HttpPost("createAccount")]
        public async Task<IActionResult> CreateAccount([FromBody] AccountNew a)
        {
            try
            {
                // The caller is resolved from the request header name; only users whose id_tipo is
                // 1 may bind an email to a station.
                string nomUser = GetNomUsuarioByHeader();
                Usuario usuario = await GetUsuario(nomUser);
                if (usuario.id_tipo != 1)
                {
                    return BadRequest("ERROR:usuario no tiene permiso para realizar esta accion");
                }


                // Only null is rejected here; an empty string goes on to the lookups.
                if (a.email == null)
                {
                    return BadRequest("ERROR:Datos inválidos o nulos, verifica.");
                }

                // Uniqueness is checked across all stations before the target is loaded, so an
                // email already held by any station, even the target itself, is refused. Including
                // rfc_clienteNavigation lets the message show the owning client's razon_social.
                estacion e = await _context.estacions.Include(e => e.rfc_clienteNavigation).FirstOrDefaultAsync(e => e.email_cuenta == a.email);
                if(e != null)
                {
                    return BadRequest($"ERROR: Este correo ya existe registrado a la estación: {e.nombre_estacion}, con Razon Social:{e.rfc_clienteNavigation.razon_social} ");
                }

                // The target station is loaded tracked so the assignments below are written by
                // SaveChangesAsync.
                estacion account = await _context.estacions.Include(e => e.rfc_clienteNavigation).FirstOrDefaultAsync(e=>e.id == a.id_estacion);
                if (account == null)
                {
                    return BadRequest("ERROR: No se encontraron registros, verifica los datos enviados");
                }

                account.email_cuenta = a.email;
                // fecha_creacion is set on every successful call, so binding a new email to a
                // station resets it along with the modification stamp.
                account.fecha_creacion = DateTime.Now;
                account.fecha_modificacion = DateTime.Now;
                account.usuario_modificacion = usuario.nom_usuario;
                await _context.SaveChangesAsync();

                
                return Ok("La cuenta se ha creado exitosamente, el correo " + account.email_cuenta + " se usara para iniciar sesión en el sistema de bitacoras.");


            }
            catch (Exception ex)
            {

                return BadRequest(ex.Message);
            }
        }

        [HttpGet("getAccount/{idEstacion}/{rfcCliente}")]
        public async Task<IActionResult> GetAccount(int idEstacion, string rfcCliente )
        {
            try
            {
                string nomUser = GetNomUsuarioByHeader();
                Usuario user = await GetUsuario(nomUser);
                // Same id_tipo 1 gate as CreateAccount.
                if(user.id_tipo != 1)
                {
                    return BadRequest("ERROR:Usuario no esta Autorizado para realizar esta acción.");
                }

                // Both id and rfc_cliente must match; when nothing matches, no error is raised and
                // Ok receives null.
                estacion account = await _context.estacions.FirstOrDefaultAsync(a => a.id == idEstacion && a.rfc_cliente == rfcCliente);
                return Ok(account);
            }
            catch (Exception ex)
            {

                return BadRequest(ex.Message);
            }
        }


        [HttpGet("activateAccount/{idEstacion}/{rfcCliente}")]
        public async Task<IActionResult> ActivateAccount(int idEstacion, string rfcCliente)
        {
            try
            {
                string nomUser = GetNomUsuarioByHeader();
                Usuario user = await GetUsuario(nomUser);
                if (user.id_tipo != 1)
                {
                    return BadRequest("ERROR:Usuario no esta Autorizado para realizar esta acción.");
                }

                // As in GetAccount, the station is found only when both the id and the rfc_cliente
                // from the route match.
                estacion account = await _context.estacions.FirstOrDefaultAsync(a => a.id == idEstacion && a.rfc_cliente == rfcCliente);
                if (account == null)
                {
                    return BadRequest("ERROR: No se encontraron registros, verifica los datos enviados");
                }
                // A station cannot be activated until a password hash exists in clave, which
                // UpdatePassword writes.
                if (string.IsNullOrEmpty(account.clave))
                {
                    return BadRequest("La cuenta con nombre " + account.nombre_estacion + ", no puede ser activada, primero el cliente debe de registrar sus credenciales de acceso.");
                }

                // Activation records who made the change and when.
                account.isActivate = true;
                account.fecha_modificacion = DateTime.Now;
                account.usuario_modificacion = user.nom_usuario;
                await _context.SaveChangesAsync();
                return Ok("La cuenta con nombre " + account.nombre_estacion + ", ha sido activada exitosamente!!!");
            }
            catch (Exception ex)
            {

                return BadRequest(ex.Message);
            }
        }

        [HttpGet("desactivarAccount/{idEstacion}/{rfcCliente}")]
        public async Task<IActionResult> DesactivarAccount(int idEstacion, string rfcCliente)
        {
            try
            {
                string nomUser = GetNomUsuarioByHeader();
                Usuario user = await GetUsuario(nomUser);
                if (user.id_tipo != 1)
                {
                    return BadRequest("ERROR:Usuario no esta Autorizado para realizar esta acción.");
                }

                // Same two-key lookup; a missing station answers with the same error as
                // activation.
                estacion account = await _context.estacions.FirstOrDefaultAsync(a => a.id == idEstacion && a.rfc_cliente == rfcCliente);
                if (account == null)
                {
                    return BadRequest("ERROR: No se encontraron registros, verifica los datos enviados");
                }

                // Only isActivate changes; unlike activation, no modification date or user is
                // recorded.
                account.isActivate = false;
                await _context.SaveChangesAsync();


                return Ok("La cuenta con nombre " + account.nombre_estacion + ", ha sido desactivada correctamente");
            }
            catch (Exception ex)
            {

                return BadRequest(ex.Message);
            }
        }

        [HttpGet("getUltimaSesionBitacora")]
        public async Task<IActionResult> GetUltimaSesionBitacora()
        {
            
            try
            {
                string nomUser = GetNomUsuarioByHeader();
                Usuario user = await GetUsuario(nomUser);
                if (user.id_tipo != 1)
                {
                    return BadRequest("ERROR:Usuario no esta Autorizado para realizar esta acción.");
                }

                // Projects four columns from every station, active or not, sorted by rfc_cliente
                // and then by station name, so stations of one client appear together with their
                // last bitacora session.
                var ultimas_sesiones = await _context.estacions.Select(e => new
                {

                    e.rfc_cliente,
                    e.nombre_estacion,
                    e.ultima_sesion_bitacora,
                    e.isActivate
                }).OrderBy(o => o.rfc_cliente).ThenBy(d=>d.nombre_estacion).ToArrayAsync();

                return Ok(ultimas_sesiones);
            }
            catch (Exception ex)
            {

                return BadRequest(ex.Message);
            }
        }



        [HttpGet("getBitacoras")]
        public async Task<IActionResult> GetBitacoras()
        {
            try
            {
                // Returns the whole bita_cbitacora set with no id_tipo check, so any authenticated
                // caller can read it.
                bita_cbitacora[] bitacoras = await _context.bita_cbitacoras.ToArrayAsync();
                return Ok(bitacoras);
            }
            catch (Exception ex)
            {

                return BadRequest(ex.Message);
            }
        }
        #region Directorio_tecnico



        #region INSERT_UPDATE
        [HttpPost("insertOrUpdateDirectorioTecnico")]
        public async Task<IActionResult> InsertDirectorioTecnico([FromBody] JsonElement datosJson)
        {

             
                try
                {
                // Only a literal JSON null is refused here; any other shape is passed to the
                // service.
                if (datosJson.ValueKind == JsonValueKind.Null)
                {
                    return BadRequest("ERROR: datos nulos o inválidos, verifícalos");
                }
                string nomUser = GetNomUsuarioByHeader();
                // The station id comes from the caller's email, not from the body, so records are
                // written for the caller's own station. No tracking is needed because only id is
                // read, and if no station matches, reading id throws and the catch answers 400.
                int idEstacion = (await _context.estacions.AsNoTracking().Where(e => e.email_cuenta == nomUser).FirstOrDefaultAsync()).id;
                

                // The service receives the raw JSON and the station id, and its result is returned
                // unchanged.
                return Ok(await _bitacorasService.CreateDirectorioTecnico(datosJson, idEstacion));

                

                

                }
                catch (Exception ex)
                {

                    return BadRequest(ex.Message);
                }
            

        }
        #endregion
        #region GET
        [HttpGet("getDirectorioTecnico/{idBitacora}")]
        public async Task<IActionResult> GetDirectorioTecnico(string idBitacora)
        {
            try
            {
                if (string.IsNullOrEmpty(idBitacora))
                {
                    return BadRequest("ERROR:no fue posible encontrar el directorio, verifica la bitácora.");
                }
                string nombre = GetNomUsuarioByHeader();
                // Read without tracking because only the station id is needed for the filters
                // below.
                estacion esta = (await _context.estacions.AsNoTracking().Where(e => e.email_cuenta == nombre).FirstOrDefaultAsync());
                int idEstacion = esta.id;
                int idBita = 0;
                // A numeric value filters by id_bitacora, so "7" returns the technicians of
                // bitacora 7. Any other text is lowercased and compared with clasificacion, so
                // "Mensual" matches rows whose clasificacion is "mensual".
                bool isDigit = int.TryParse(idBitacora, out idBita);
                if(isDigit)
                {
                    // Rows are not filtered on baja, so soft-deleted technicians are returned too,
                    // with their flag.
                    var di = await _context.bita_ctecnicos.Where(b => b.id_estacion == idEstacion &&
                    b.id_bitacora == idBita)
                        .Select(b => new
                        {
                            b.id,
                            b.nombre,
                            b.telefono,
                            b.baja

                        }).ToArrayAsync();
                    return Ok(di);
                }

                string clasi = idBitacora.ToLower();
                var di_tecnico = await _context.bita_ctecnicos.Where(b => b.id_estacion == idEstacion &&
                b.clasificacion == clasi)
                        .Select(b => new
                        {
                            b.id,
                            b.nombre,
                            b.telefono,
                            b.baja

                        }).ToArrayAsync();
                    return Ok(di_tecnico);
                

            }
            catch (Exception ex)
            {

                return BadRequest(ex.Message);
            }
        }

        #endregion

        #region DELETE
        [HttpPost("deleteDirectorioTecnico")]
        public async Task<IActionResult> DeleteDirectorioTecnico([FromBody] JsonElement datosJson)
        {
            try
            {
                if (datosJson.ValueKind == JsonValueKind.Null)
                {
                    return BadRequest("ERROR: datos inválidos o nulos");
                }
                // Only id is used from the converted body.
                bita_ctecnico catDTO = Utils.ConvertJsonElementToModel<bita_ctecnico>(datosJson);
                string nomUser = GetNomUsuarioByHeader();
                estacion estacion = await _context.estacions.Where(e => e.email_cuenta == nomUser).FirstOrDefaultAsync();

                // The row must also belong to the caller's station, so ids of other stations are
                // not found and get the error below. The query is tracked so SaveChangesAsync
                // persists the baja change.
                bita_ctecnico res = await _context.bita_ctecnicos.Where(b => b.id == catDTO.id && b.id_estacion == estacion.id).FirstOrDefaultAsync();
                if (res == null)
                {
                    return BadRequest("ERROR:Error inesperado no fue posible eliminar el registro.");
                }

                // Deletion is soft: the row stays and is only marked with baja true, which
                // ActivateDirectorioTecnico reverses.
                res.baja = true;

                await _context.SaveChangesAsync();

                // The response is what the service builds from the updated row.
                return Ok(await _bitacorasService.GetDirectorioTecnicos(res));
            }
            catch (Exception ex)
            {

                return BadRequest(ex.Message);
            }
        }

        #endregion

        #region ACTIVAR

        [HttpPost("activateDirectorioTecnico")]
        public async Task<IActionResult> ActivateDirectorioTecnico([FromBody] JsonElement datosJson)
        {
            try
            {
                if (datosJson.ValueKind == JsonValueKind.Null)
                {
                    return BadRequest("ERROR: datos inválidos o nulos");
                }
                bita_ctecnico catDTO = Utils.ConvertJsonElementToModel<bita_ctecnico>(datosJson);
                string nomUser = GetNomUsuarioByHeader();
                estacion estacion = await _context.estacions.Where(e => e.email_cuenta == nomUser).FirstOrDefaultAsync();

                // Same lookup as DeleteDirectorioTecnico: the body id plus the caller's station
                // id, tracked for the save below.
                bita_ctecnico res = await _context.bita_ctecnicos.Where(b => b.id == catDTO.id && b.id_estacion == estacion.id).FirstOrDefaultAsync();
                if (res == null)
                {
                    return BadRequest("ERROR:Error inesperado no fue posible eliminar el registro.");
                }

                // Clears baja, undoing a soft delete.
                res.baja = false;

                await _context.SaveChangesAsync();

                return Ok(await _bitacorasService.GetDirectorioTecnicos(res));
            }
            catch (Exception ex)
            {

                return BadRequest(ex.Message);
            }
        }
        #endregion
        #endregion

        #region Directorio_firmas
        #region INSERT_UPDATE
        [HttpPost("insertOrUpdateDirectorioFirma")]
        public async Task<IActionResult> InsertDirectorioFirma([FromForm] DirectorioFirmasDTO firmas)
        {
            try
            {
                // Bound from form fields; a zero length is refused before any station lookup.
                if (firmas.firma.Length == 0)
                {
                    return BadRequest("ERROR: no se proporcionó la firma.");
                }

                string nomUser = GetNomUsuarioByHeader();
                // Station id from the caller's email, as in the technician insert.
                int idEstacion = (await _context.estacions.Where(e => e.email_cuenta == nomUser).FirstOrDefaultAsync()).id;


                // The DTO and station id go to the service, and its result is returned unchanged.
                return Ok(await _bitacorasService.CreateDirectorioFirma(firmas, idEstacion));


            }
            catch (Exception ex)
            {

                return BadRequest(ex.Message);
            }


        }
        #endregion
        #region GET
        [HttpGet("getDirectorioFirma/{idBitacora}")]
        public async Task<IActionResult> GetDirectorioFirma(string idBitacora)
        {
            try
            {
                if (string.IsNullOrEmpty(idBitacora))
                {
                    return BadRequest("ERROR:no fue posible encontrar el directorio, verifica la bitácora.");
                }
                string nombre = GetNomUsuarioByHeader();
                estacion esta = (await _context.estacions.AsNoTracking().Where(e => e.email_cuenta == nombre).FirstOrDefaultAsync());
                int idEstacion = esta.id;
                int idBita = 0;
                // Same numeric-or-classification rule as GetDirectorioTecnico.
                bool isDigit = int.TryParse(idBitacora, out idBita);
                if (isDigit)
                {
                    // The numeric branch returns id_bitacora while the text branch returns
                    // clasificacion, so the two response shapes differ in that field; both include
                    // firma and baja.
                    var di = await _context.bita_cfirmaAutorizada.Where(b => b.id_estacion == idEstacion &&
                    b.id_bitacora == idBita)
                        .Select(b => new
                        {
                            b.id,
                            b.id_bitacora,
                            b.nombre,
                            b.firma,
                            b.baja

                        }).ToArrayAsync();
                    return Ok(di);
                }

                string clasi = idBitacora.ToLower();
                var di_tecnico = await _context.bita_cfirmaAutorizada.Where(b => b.id_estacion == idEstacion &&
                 b.clasificacion == clasi)
                        .Select(b => new
                        {
                            b.id,
                            b.clasificacion,
                            b.nombre,
                            b.firma,
                            b.baja


                        }).ToArrayAsync();
                return Ok(di_tecnico);


            }
            catch (Exception ex)
            {

                return BadRequest(ex.Message);
            }
        }

        #endregion

        #region DELETE
        [HttpPost("deleteDirectorioFirma")]
        public async Task<IActionResult> DeleteDirectorioFima([FromBody] JsonElement datosJson)
        {
            try
            {
                if (datosJson.ValueKind == JsonValueKind.Null)
                {
                    return BadRequest("ERROR: datos inválidos o nulos");
                }
                // Mirrors the technician deletion on bita_cfirmaAutorizada: only the body id is
                // used.
                bita_cfirmaAutorizadum bitaDTO = Utils.ConvertJsonElementToModel<bita_cfirmaAutorizadum>(datosJson);
                string nomUser = GetNomUsuarioByHeader();
                estacion estacion = await _context.estacions.Where(e => e.email_cuenta == nomUser).FirstOrDefaultAsync();

                // The row must belong to the caller's station, as in the technician deletion.
                bita_cfirmaAutorizadum res = await _context.bita_cfirmaAutorizada.Where(b => b.id == bitaDTO.id && b.id_estacion == estacion.id).FirstOrDefaultAsync();
                if (res == null)
                {
                    return BadRequest("ERROR:Error inesperado no fue posible eliminar el registro.");
                }

                // Soft delete; the signature row remains and ActivateDirectorioFima can clear baja
                // again.
                res.baja = true;

                await _context.SaveChangesAsync();

                // The response is the service's view built from the updated signature row.
                return Ok(await _bitacorasService.GetDirectorioFirmas(res));
            }
            catch (Exception ex)
            {

                return BadRequest(ex.Message);
            }
        }

        #endregion

        #region ACTIVAR

        [HttpPost("activateDirectorioFirma")]
        public async Task<IActionResult> ActivateDirectorioFima([FromBody] JsonElement datosJson)
        {
            try
            {
                if (datosJson.ValueKind == JsonValueKind.Null)
                {
                    return BadRequest("ERROR: datos inválidos o nulos");
                }
                bita_cfirmaAutorizadum bitaDTO = Utils.ConvertJsonElementToModel<bita_cfirmaAutorizadum>(datosJson);
                string nomUser = GetNomUsuarioByHeader();
                estacion estacion = await _context.estacions.Where(e => e.email_cuenta == nomUser).FirstOrDefaultAsync();

                // Same ownership check as the signature deletion, tracked so the change below is
                // saved.
                bita_cfirmaAutorizadum res = await _context.bita_cfirmaAutorizada.Where(b => b.id == bitaDTO.id && b.id_estacion == estacion.id).FirstOrDefaultAsync();
                if (res == null)
                {
                    return BadRequest("ERROR:Error inesperado no fue posible eliminar el registro.");
                }

                // Clears baja; the service then builds the response from the updated row.
                res.baja = false;

                await _context.SaveChangesAsync();

                return Ok(await _bitacorasService.GetDirectorioFirmas(res));
            }
            catch (Exception ex)
            {

                return BadRequest(ex.Message);
            }
        }
        #endregion
        #endregion

    }
}
