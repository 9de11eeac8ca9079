/*
 * Serves account endpoints for the signed-in user: reading account data, changing the password,
 * setting the notification email and replacing the logo. Each action finds the caller through the
 * inherited GetNomUsuarioByHeader and loads the matching estacions row by email_cuenta from the
 * shared _context. Updates change the tracked entity and persist with SaveChangesAsync, and two of
 * them answer with a fresh GetAccount result. Exceptions become 400 responses that carry the
 * exception message.
 */
using API_RALMEREL.Bitacoras;
using API_RALMEREL.Helpers;
using API_RALMEREL.Models;
using API_RALMEREL.Models.ModelBitacoraDTO;
using AutoMapper;
using DatosMySql.Repositories;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using System.IdentityModel.Tokens.Jwt;
using System.Text.Json;

namespace API_RALMEREL.Controllers
{
    /// <summary>
    /// [controller] resolves to AccountBitacora, so every route sits under api/AccountBitacora, and
    /// Authorize makes each action require an authenticated caller.
    /// </summary>
    [Route("api/[controller]")]
    [ApiController]
    [Authorize]
    public class AccountBitacoraController : BaseController
    {
        private readonly string keyEncrypt;
        private readonly IBitacorasServices _bitacorasService;
        private readonly ILogger<AccountBitacoraController> _logger;

        /// <summary>
        /// Context, mapper and configuration repository go to BaseController, which supplies the
        /// _context and the inherited helpers called below.
        /// </summary>
        public AccountBitacoraController(IConfiguration config, IMapper mapper, renlanix_ralmerel_certificadoContext context, IConfiguracionRepository configuracionRepository, IBitacorasServices bitaServices, ILogger<AccountBitacoraController> logger) : base(context, mapper, configuracionRepository)
        {
            // Read from the nested JWT_KEY:KeyEncrypt configuration entry; Value is null when that
            // entry is absent.
            keyEncrypt = config.GetSection("JWT_KEY").GetSection("KeyEncrypt").Value;
            _bitacorasService = bitaServices;
            _logger = logger;
        }


        [HttpGet("getAccount/{email}")]
        public async Task<IActionResult> GetAccountController(string email)
        {
            try
            {
                // The route email only gates the request and appears in the error log; the account
                // returned is looked up from the header identity.
                if (String.IsNullOrEmpty(email))
                {
                    return BadRequest("ERROR:email incorrecto");
                }
                var nomUser = GetNomUsuarioByHeader();
                return Ok(await GetAccount(nomUser));
            }
            catch (Exception error)
            {
                _logger.LogError(error, "Ocurrió un error al obtener datos de la cuenta " + email + ",");
                return BadRequest(error.Message);
            }
        }
        [HttpPost("changePassword")]
        public async Task<IActionResult> UpdatePassword([FromBody] ChangePasswordRequest data)
        {
            try
            {
                // Both fields are required because the old password must match the stored one
                // before the new one is accepted.
                if (String.IsNullOrEmpty(data.password_old) || String.IsNullOrEmpty(data.password_new))
                {
                    return BadRequest("ERROR: Datos vacios o nulos, verifica");
                }
                if (!Validaciones.Password(data.password_new))
                {
                    return BadRequest("Formato de contraseña incorrecto, La contraseña debe de contener al menos 1 Mayuscula, 1 Número y al menos 8 caracteres y como maximo 20");
                }
                string nomUser = GetNomUsuarioByHeader();
                var cuenta = await _context.estacions.FirstOrDefaultAsync(e => e.email_cuenta == nomUser);
                if (cuenta == null)
                {
                    return BadRequest("ERROR:Cliente no encontrado en el sistema, verifícalo");
                }
                // Passwords are kept as SHA1 hashes, so the old one is hashed the same way and
                // compared with the stored clave.
                string passTemp = Encrypt.GetSHA1(data.password_old);
                if (passTemp != cuenta.clave)
                {
                    return BadRequest("ERROR: Escribe la contrasaeña actual correctamente.");
                }
                cuenta.clave = Encrypt.GetSHA1(data.password_new);
                // A successful change through this action also marks the account as activated.
                cuenta.isActivate = true;
                await _context.SaveChangesAsync();
                return Ok("La contraseña ha sido cambiada correctamente.");
            }
            catch (Exception error)
            {
                // The log names the email_cuenta sent in the body, which may differ from the
                // header identity used for the lookup.
                _logger.LogError(error, "Ocurrió un error al cambiar la contraseña " + data.email_cuenta);
                return BadRequest(error.Message);
            }
        }

        [HttpPost("updateEmailNotifi")]
        public async Task<IActionResult> UpdateEmailNotifi([FromBody] JsonElement json)
        {
            try
            {
                string nomUser = GetNomUsuarioByHeader();
                var cuenta = await _context.estacions.FirstOrDefaultAsync(e => e.email_cuenta == nomUser);
                if (cuenta == null) return BadRequest("ERROR:Error inesperado, no fue posible encontrar informacion del cliente");
                // The body is read as a dynamic object, so email_notificacion is bound at run time
                // and any failure there lands in the catch as a 400.
                var cuentaDeserializada = JsonToDynamic.ConvertirJsonElementADinamico(json);
                cuenta.email_notificacion = cuentaDeserializada.email_notificacion;
                await _context.SaveChangesAsync();
                return Ok(await GetAccount(nomUser));  //regreso la info cargada
            }
            catch (Exception error)
            {
                return BadRequest(error.Message);
            }
        }

        [HttpPost("updateLogo")]
        public async Task<IActionResult> UpdateLogo([FromForm] SoloUnaImagenDTO image)
        {
            try
            {
                string nomUser = GetNomUsuarioByHeader();
                var cuenta = await _context.estacions.FirstOrDefaultAsync(e => e.email_cuenta == nomUser);
                if (cuenta == null) return BadRequest("ERROR:Error inesperado, no fue posible encontrar informacion del cliente");
                using (var memoryStream = new MemoryStream())
                {
                    // The whole upload is buffered in memory so its bytes can go to
                    // Utils.ResizeImagen, whose output replaces the stored logo.
                    await image.imagen.CopyToAsync(memoryStream);
                    cuenta.logo = Utils.ResizeImagen(memoryStream.ToArray());
                }
                await _context.SaveChangesAsync();
                return Ok(await GetAccount(nomUser));  //regreso la info cargada
            }
            catch (Exception error)
            {
                // The user for the log comes straight from the bearer token: the header is split
                // on spaces and the last piece is kept, e.g. "Bearer abc" gives "abc", then its
                // sub claim is read.
                var token = HttpContext.Request.Headers["Authorization"].FirstOrDefault()?.Split(" ").Last();
                var jwt = new JwtSecurityTokenHandler().ReadToken(token) as JwtSecurityToken;
                var usuario = jwt.Claims.First(claim => claim.Type == "sub").Value;
                _logger.LogError(error, "Ocurrió un error al actualizar el logo " + usuario);
                return BadRequest(error.Message);
            }
        }

    }
}
