/*
 * Handles sign-in, verification codes and password changes for two kinds of accounts: `usuarios`
 * rows, found by user name or email, and `estacions` rows, found by `email_cuenta`. Each
 * successful sign-in or code check returns a session object carrying a signed JWT built by
 * `GetJWT`. For `usuarios`, `GetCodigoRestartPassword` stores a new code and emails it,
 * `ValidarCodigoRalmerel` checks that code and returns a token, and `UpdatePassword` (the only
 * action that needs that token) checks the code again before saving the new hash. Every action
 * catches all exceptions and answers 400 with the exception message, so database or mail failures
 * never surface as 500.
 */
using API_RALMEREL.Bitacoras;
using API_RALMEREL.Helpers;
using AutoMapper;
using DatosMySql.Repositories;
using Entidades;
using Entidades.ModelBitacorasDTO;
using Entidades.ModelCertificadoDTO;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.IdentityModel.Tokens;
using Serilog;
using Servicios.Services;
using Task = System.Threading.Tasks.Task;
using System.ComponentModel.DataAnnotations;
using System.Text;
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using API_RALMEREL.Models;

namespace API_RALMEREL.Controllers
{
    /// <summary>
    /// The class-level `Authorize` requires a valid token on every action except those marked
    /// `AllowAnonymous`; here only `UpdatePassword` lacks that marker.
    /// </summary>
    [Route("api/[controller]")]
    [ApiController]
    [Authorize]
    public class LoginController : BaseController
    {
        /// <summary>
        /// Read once from the `JWT_KEY` configuration section in the constructor; `GetJWT` does not
        /// pass this value to the token, so the token carries no issuer.
        /// </summary>
        private readonly String issuer;
        /// <summary>
        /// Number of hours a token stays valid, added to the local clock in `GetJWT`.
        /// </summary>
        private readonly int expirationTime;
        /// <summary>
        /// UTF-8 bytes of this string become the HMAC-SHA256 signing key, so whatever validates
        /// tokens must use the same string.
        /// </summary>
        private readonly String keyValue;
        private readonly String keyEncrypt;
        private readonly IUsuarioService _usuarioService;
        private readonly IClienteService _clienteService;
        private readonly IBitacorasServices _bitacorasService;
        private readonly EmailService _emailService;
        /// <summary>
        /// A missing `Key` or `Issuer` entry throws on `.ToString()`, and a missing or non-numeric
        /// `ExpirationTime` throws in `int.Parse`, so a bad configuration fails when the controller
        /// is created rather than at sign-in.
        /// </summary>
        public LoginController(IConfiguration config, 
            IUsuarioRepository usuarioRepository, 
            IMapper mapper,
            renlanix_ralmerel_certificadoContext context,
            IClienteRepository clienteRepository,
            IConfiguracionRepository configuracionRepository,
            IBitacorasServices bitacorasServices,
            EmailService emailService
            ) : base(context, mapper, configuracionRepository)
        {
            keyValue = config.GetSection("JWT_KEY").GetSection("Key").Value.ToString();
            issuer = config.GetSection("JWT_KEY").GetSection("Issuer").Value.ToString();
            expirationTime = int.Parse(config.GetSection("JWT_KEY").GetSection("ExpirationTime").Value);
            keyEncrypt = config.GetSection("JWT_KEY").GetSection("KeyEncrypt").Value;
            // The user and client services are built here from the injected repositories instead
            // of being injected themselves, so each request gets its own instances.
            this._usuarioService = new UsuarioService(usuarioRepository);
            this._clienteService = new ClienteService(clienteRepository);
            this._bitacorasService = bitacorasServices;
            this._emailService = emailService;
        }

        /// <summary>
        /// Both credentials travel as route segments; the password is hashed and matched together
        /// with the user name by `GetUsuario`, so a wrong name and a wrong password give the same
        /// 404.
        /// </summary>
        [HttpGet("loginSistemaRalmerel/{user}/{password}")]
        [AllowAnonymous]
        public async Task<IActionResult> Login(string user, string password)
        {
            try
            {
                if (string.IsNullOrEmpty(password))
                {
                    return BadRequest("Formato Contraseña invalido o vacio.");
                }


                string token = "";
                string passwordEncrypt = Encrypt.GetSHA1(password);

                var usuario = await _usuarioService.GetUsuario(user, passwordEncrypt);

                if (usuario == null)
                {
                    return NotFound("Usuario No Encontrado.");
                }

                // This check runs only after the credentials matched, so the "dada de baja"
                // message is shown only to someone who knew the password.
                if (usuario.baja == 1)
                {
                    return BadRequest("La Cuenta del usuario " + usuario.nom_usuario + ", esta dada de baja, comunicate con el administrador.");
                }
                // The token subject is the name as typed in the route, not the stored
                // `nom_usuario`.
                token = GetJWT(user);

                UsuarioSession userSession = new UsuarioSession
                {
                    nom_usuario = usuario.nom_usuario,
                    nombre = usuario.nombre,
                    token = token,
                    tipo = GetTipoUsuarioString(usuario.id_tipo)
                };
                return Ok(userSession);

            }
            catch (Exception e)
            {
                return BadRequest(e.Message);
            }
        }

        /// <summary>
        /// Builds a signed token whose subject is `value`; for example, with `ExpirationTime` set
        /// to 8, a token issued at 10:00 expires at 18:00 local time.
        /// </summary>
        private string GetJWT(String value)
        {
            SymmetricSecurityKey _symmetricSecurityKey = new SymmetricSecurityKey(Encoding.UTF8.GetBytes(keyValue));
            SigningCredentials credentials = new SigningCredentials(_symmetricSecurityKey, SecurityAlgorithms.HmacSha256);
            // The `jti` claim gets a fresh GUID, so two tokens for the same subject issued in the
            // same second still differ.
            var claims = new[]
            {
                new Claim(JwtRegisteredClaimNames.Sub, value),
                new Claim(JwtRegisteredClaimNames.Jti, Guid.NewGuid().ToString())
            };
            // Issuer and audience are passed as null, so neither claim appears in the token.
            var token = new JwtSecurityToken(
                null,
                null,
                claims,
                expires: DateTime.Now.AddHours(expirationTime),
                signingCredentials: credentials
                );
            // Serializes to the compact header.payload.signature string returned to the client.
            var tokenValue = new JwtSecurityTokenHandler().WriteToken(token);
            return tokenValue;
        }

        //Se agrego logueo a traveés del correo, para este punto el email lo mandan en email_cuenta, por el momento no modifique el nombre de la variable
        [HttpGet("loginSistemaBitacoras/{email}/{password}")]
        [AllowAnonymous]
        public async Task<IActionResult> LoginBitacoras(string email, string password)
        {
            try
            {
                if (string.IsNullOrEmpty(password) || string.IsNullOrEmpty(email))
                {
                    return BadRequest("ERROR: datos no pueden ser nulos o vacios");
                }
                string token = "";
                string passwordEncrypt = Encrypt.GetSHA1(password);
                // The station is looked up by email alone, and the password hash is compared
                // afterwards in memory against `clave`.
                var estacion = await _context.estacions.FirstOrDefaultAsync(e => e.email_cuenta == email);

                if (estacion == null)
                {
                    return BadRequest("ERROR: No existe una cuenta asociada a este correo " + email + ",verifícalo");
                }

                // Deactivation is checked before the password, so a deactivated account gets this
                // message even with a wrong password.
                if (estacion.isActivate == false)
                {
                    return BadRequest("ERROR:La cuenta esta desactivada, comunicate con el área de ventas.");
                }

                // Both sides are the hex SHA-1 form produced by `Encrypt.GetSHA1`, so stored
                // `clave` values must be written with the same helper.
                if (estacion.clave == passwordEncrypt)
                {
                    token = GetJWT(email);
                    ClienteSessionDTO userSession = new ClienteSessionDTO
                    {
                        email = estacion.email_cuenta!,
                        token = token
                    };
                    // The last-login time is saved before the response is built; if
                    // `SaveChangesAsync` throws, the client gets a 400 instead of the token.
                    estacion.ultima_sesion_bitacora = DateTime.Now;
                    await _context.SaveChangesAsync();
                    return Ok(userSession);
                }

                return BadRequest("Credenciales incorrectas, verifícalas.");

            }
            catch (Exception e)
            {
                return BadRequest(e.Message);
            }
        }

        [HttpGet("solicitarCodigo/{email}")]
        [AllowAnonymous]

        public async Task<IActionResult> GetCodigoActivacion(string email)
        {
            try
            {
                if (string.IsNullOrEmpty(email))
                {
                    return BadRequest("Correo inválido.");
                }

                // Whatever the service returns is sent back with 200, including any error text it
                // chooses to return instead of throwing.
                var res =  await _bitacorasService.GetCodigoVerificacion(email);
                return Ok(res);
            }
            catch (Exception e)
            {
                return BadRequest(e.Message);
            }
        }

        [HttpGet("solicitarCodigoPassword/{email}")]
        [AllowAnonymous]

        public async Task<IActionResult> GetCodigoActivacionPassword(string email)
        {
            try
            {
                if (string.IsNullOrEmpty(email))
                {
                    return BadRequest("Correo inválido.");
                }

                // Same flow as `GetCodigoActivacion`, but through the password-code method of the
                // bitacoras service.
                var res = await _bitacorasService.GetCodigoVerificacionPassword(email);
                return Ok(res);
            }
            catch (Exception e)
            {
                return BadRequest(e.Message);
            }
        }

        [HttpGet("solicitarCodigoRalmerel/{email}")]
        [AllowAnonymous]

        public async Task <IActionResult> GetCodigoRestartPassword(string email)
        {
            try
            {

                if (string.IsNullOrEmpty(email))
                {
                    return BadRequest("Correo inválido.");
                }

                // The first user with this email is taken; if several rows share an email, only
                // that one receives the new code.
                var user = await _context.usuarios.Where(u => u.email == email)
                    .FirstOrDefaultAsync();

                if (user == null)
                {
                    return BadRequest("Usuario No encontrado, verifica el correo");
                }

                // Overwrites any earlier code, so only the latest emailed code can pass
                // `ValidarCodigoRalmerel` or `UpdatePassword`.
                string cod = RandomNumberString.RandomNumber(6);
                user.codigo = cod;
                await _context.SaveChangesAsync();
                // Uses the same `usuario:` plus id key that `ValidarCodigoRalmerel` passes to
                // `IntentosCodigo.Valido`.
                IntentosCodigo.Reiniciar("usuario:" + user.id);

                // The row is read again by id, and the email is sent only when the stored code
                // equals the one just generated.
                var verifuser = await _context.usuarios.Where(e=> e.id == user.id).FirstOrDefaultAsync();

                if (verifuser.codigo == cod)
                {
                    // A false result means the code is already saved but the user never received
                    // it; a new request replaces it.
                    var s = await _emailService.SendMailCodigo(verifuser);

                    if (s)
                    {
                        return Ok("Se ha enviado un código al correo registrado, verifica tu bandeja de entrada o la carpeta spam, y escribélo para validar tu correo.");
                    }

                    return BadRequest("ERROR: no fue posible enviar el código al correo, intenta nuevamente.");

                }

                return BadRequest("ERROR: Inesperado, no fue posible enviar el código de verificación de la cuenta, intenta nuevamente.");

            }
            catch (Exception e) { return BadRequest(e.Message);}
        }

        [HttpGet("ValidarCodigo/{email}/{codigo}")]
        [AllowAnonymous]

        public async Task <IActionResult> ValidarCodigo(string email, string codigo)
        {
            try
            {

                if (string.IsNullOrEmpty(codigo))
                {
                    return BadRequest("ERROR: datos invalidos, verificalos");
                }

                // Stations are matched on `email_cuenta`, and the code is compared with
                // `codigo_verificacion` under the `estacion:` key prefix.
                var veref = await _context.estacions.Where(e => e.email_cuenta == email).FirstOrDefaultAsync();

                if (veref == null || !IntentosCodigo.Valido("estacion:" + veref.id, veref.codigo_verificacion, codigo))
                {
                    return BadRequest("Código Invalido");
                }

                // The session returns only the token, with `email` left null; the token subject is
                // the email from the route.
                ClienteSessionDTO session = new ClienteSessionDTO
                {
                    email = null!,
                    token = GetJWT(email)
                };
                return Ok(session);
            }
            catch (Exception e) { return BadRequest(e.Message); }
        }

        [HttpGet("ValidarCodigoRalmerel/{email}/{codigo}")]
        [AllowAnonymous]

        public async Task<IActionResult> ValidarCodigoRalmerel(string email, string codigo)
        {
            try
            {

                if (string.IsNullOrEmpty(codigo))
                {
                    return BadRequest("ERROR: datos invalidos, verificalos");
                }

                // The user is found by email, but the token below is issued for `nom_usuario`, the
                // field `UpdatePassword` later matches on.
                var dbUser = await _context.usuarios.Where(e => e.email == email).FirstOrDefaultAsync();

                if (dbUser == null || !IntentosCodigo.Valido("usuario:" + dbUser.id, dbUser.codigo, codigo))
                {
                    return BadRequest("Código Invalido");
                }

                // Only the token is filled in; name, type and display name are left empty because
                // this session exists to allow the password change.
                UsuarioSession userSession = new UsuarioSession
                {
                    nom_usuario = "",
                    nombre = null,
                    token = GetJWT(dbUser.nom_usuario),
                    tipo = null,
                };
                return Ok(userSession);
            }
            catch (Exception e) { return BadRequest(e.Message); }
        }

        /// <summary>
        /// Needs the bearer token issued by `ValidarCodigoRalmerel` or a sign-in, since this action
        /// is not anonymous.
        /// </summary>
        [HttpPost("updatePassword")]

        public async Task<IActionResult> UpdatePassword([FromBody] ClienteRequestUpdatePassword data)
        {
            try
            {
                if (string.IsNullOrEmpty(data.password))
                {
                    return BadRequest("ERROR: Datos vacios o nulos, verifica");
                }

                //espresión regular para verificar la seguridad de la contraseña -->
                //debe de contener al menos 1 Mayus ,al menos un número, tener al menos 8 caracteres, y como maximo 20
                if (!Validaciones.Password(data.password))
                {
                    return BadRequest("Formato de contraseña incorrecto, La contraseña debe de contener al menos 1 Mayuscula, 1 Número y al menos 8 caracteres y como maximo 20");
                }

                string passwordEncrypt = Encrypt.GetSHA1(data.password);
                // The user is resolved from the request header through the base controller, not
                // from the body, so the body cannot pick another account.
                var nomUser = GetNomUsuarioByHeader();
                var user = await _context.usuarios.Where(e => e.nom_usuario == nomUser).FirstOrDefaultAsync();
                if (user == null)
                {
                    return BadRequest("ERROR:Error inesperado no fue posible localizar al usuario en el sistema, verificalo");
                }

                // The emailed code must be sent again here; a token alone cannot change the
                // password.
                if(user.codigo != data.codigo)
                {
                    return BadRequest("No fue posible actualizar el password, código incorrecto");
                }
                user.password = passwordEncrypt;
                // Appending "true" spends the code: a stored "123456" becomes "123456true", so
                // sending "123456" again fails the check above.
                user.codigo = user.codigo + "true";
                await _context.SaveChangesAsync();
                return Ok("Contraseña Guardada Correctamente!!. ahora ya puedes iniciar sesión");
            }
            catch (Exception e) { return BadRequest(e.Message);}
        
        }

    }



}
