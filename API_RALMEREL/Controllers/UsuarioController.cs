using API_RALMEREL.Helpers;
using API_RALMEREL.Models;
using AutoMapper;
using DatosMySql.Repositories;
using Entidades;
using Entidades.ModelCertificadoDTO;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using System.ComponentModel.DataAnnotations;
using static Microsoft.AspNetCore.Http.StatusCodes;

namespace API_RALMEREL.Controllers
{
    /// <summary>
    /// Every action needs an authenticated caller. The caller's user name comes from
    /// GetNomUsuarioByHeader in BaseController.
    /// </summary>
    [Route("api/[controller]")]
    [ApiController]
    [Authorize]
    public class UsuarioController : BaseController
    {
        /// <summary>
        /// Read once per request from the JWT_KEY:KeyEncrypt configuration section. Value is null
        /// when that key is absent.
        /// </summary>
        private readonly string keyEncrypt;
        public UsuarioController(IMapper mapper, renlanix_ralmerel_certificadoContext context, IConfiguracionRepository configuracionRepository, IConfiguration config) : base(context, mapper, configuracionRepository)
        {
            keyEncrypt = config.GetSection("JWT_KEY").GetSection("KeyEncrypt").Value;
        }


        //Retorna un resultado Ok con el arreglo de todos los usuarios y su tipo de usuario.
        private async Task<Object> GetUsuariosArray()
        {
            // Loads every user row, including those with baja set, so disabled users still appear
            // in the returned list.
            var usuarios = await _context.usuarios.ToArrayAsync();
            // The result is wrapped in Ok. Callers read it back through dynamic and .Value and
            // then wrap it in a new Ok.
            var usuariosDTO = _mapper.Map<UsuarioNewDTO[]>(usuarios);
            foreach (var user in usuariosDTO)
            {
                // tipo has no column in the entity. It is filled here from id_tipo for each row.
                user.tipo = GetTipoUsuarioString(user.id_tipo);
            }
            return Ok(usuariosDTO);
        }

        //El usuario de tipo 3 no tiene permiso para administrar usuarios
        private async Task<bool> SinPermiso()
        {
            var u = await GetUsuario(GetNomUsuarioByHeader());
            // Only type 3 is refused. Every other id_tipo passes, including values with no
            // matching row in tipo_usuarios.
            return u.id_tipo == 3;
        }

        //Muestra todos los tipos de usuarios existententes como un arreglo
        [HttpGet("getTipoUsuario")]
        public async Task<IActionResult> GetTipoUsuario()
        {
            try
            {
                var usuarios = await _context.tipo_usuarios.ToListAsync();
                return Ok(usuarios);
            }
            catch (Exception ex)
            {
                return BadRequest(ex.Message);
            }
        }

        //Nuevo Usuario
        [HttpPost("insertUser")]
        public async Task<IActionResult> InsertUser([FromBody] UsuarioNewDTO userDTO)
        {
            try
            {
                if (userDTO == null)
                {
                    return BadRequest("Datos invalidos o vacios verifica.");
                }
                // The permission check runs before the password check, so a type 3 caller gets the
                // permission error whatever the body holds.
                if (await SinPermiso())
                {
                    return BadRequest("ERROR:Usuario No tiene permiso para realizar esta petición");
                }
                //Se valida la contraseña que tenga los caracteres requeridos
                if (!Validaciones.Password(userDTO.password))
                {
                    return BadRequest("ERROR:Formato de contraseña incorrecto, La contraseña debe de contener al menos 1 Mayuscula, 1 Número y al menos 8 caracteres y como maximo 20");
                }
                //Si pasa la validacion se encripta la contraseña
                userDTO.password = Encrypt.GetSHA1(userDTO.password);
                //Se valida que el nom usuario y correo no se repitan, ya que es un campo unique en db
                var user = await _context.usuarios.Where(u => u.nom_usuario.ToLower() == userDTO.nom_usuario.ToLower() || u.email.ToLower() == userDTO.email.ToLower()).FirstOrDefaultAsync();

                // The query matches on either field, so the row found may collide on the user
                // name, the email, or both. A user name clash is reported first.
                if (user != null)// si falla entre aqui por uq
                {
                    if (user.nom_usuario.ToLower() == userDTO.nom_usuario.ToLower())
                    {
                        return BadRequest("ERROR:Usuario ya existe registrado.");
                    }
                    else if (user.email.ToLower() == userDTO.email.ToLower())
                    {
                        return BadRequest("ERROR: Ya existe registrado el correo, intenta con otro.");
                    }
                    else
                    {
                        return BadRequest("ERROR:Datos ya existen registrados, no fue posible validar cual es el existente, si persiste este error, reporta a soporte");
                    }
                }
                //Si no existe el usuario se mapea y se hace insert en la base de datos de usuario.
                var u = _mapper.Map<usuario>(userDTO);
                // u.id is filled in by the save below. The lookup after it uses that generated
                // key.
                _context.usuarios.Add(u);
                await _context.SaveChangesAsync();
                //Se validad que si se logro insertar el usuario en db
                var oResponse = await _context.usuarios.FindAsync(u.id);
                if (oResponse == null)
                {
                    return BadRequest("ERROR: El usuario no fue posible crearlo, intenta nuevamente y siel error persiste reporta a soporte.");
                }
                // dynamic is needed because GetUsuariosArray returns Object. .Value unwraps the
                // OkObjectResult, so the body is the DTO array and not a nested result object.
                dynamic usuariosArray = await GetUsuariosArray();
                return Ok(usuariosArray.Value);
            }
            catch (Exception ex)
            {
                // Any exception, including a unique-key violation from the database, comes back as
                // 400 with the exception message.
                return BadRequest(ex.Message);
            }
        }
        //Update Usuario, quiere decir que el administrador puede actualizar el nombre y tipo de usuario al usuario seleccionado
        [HttpPost("updateUser")]
        public async Task<IActionResult> UpdateUser([FromBody] UsuarioNewDTO userDTO)
        {
            try
            {
                if (userDTO == null)
                {
                    return BadRequest("Datos invalidos o vacios verifica.");
                }
                if (await SinPermiso())
                {
                    return BadRequest("ERROR:Usuario No tiene permiso para realizar esta petición");
                }
                //Se valida que nombre de usuario y correo existan, si existen se le asigna un cambio, en el id tipo de usuario y nombre del usuario.
                var user = await _context.usuarios.Where(u => u.nom_usuario.ToLower() == userDTO.nom_usuario.ToLower() && u.email.ToLower() == userDTO.email.ToLower()).FirstOrDefaultAsync();
                // Both nom_usuario and email must match, ignoring case. Only nombre and id_tipo
                // are changed; password and baja keep their stored values.
                if (user == null)
                {
                    return BadRequest("ERROR:No fue posible localizar al usuario con los datos enviados, intenta nuevamente, si el error persiste reporta a soporte.");
                }
                user.nombre = userDTO.nombre;
                // id_tipo is taken as sent. A body without id_tipo binds it as 0.
                user.id_tipo = userDTO.id_tipo;
                await _context.SaveChangesAsync();
                dynamic usuariosArray = await GetUsuariosArray();
                return Ok(usuariosArray.Value);
            }
            catch (Exception ex)
            {
                return BadRequest(ex.Message);
            }
        }
        //Se obtienen los usuarios, el usuario de tipo 3 no tiene permiso para consultarlos
        [HttpGet("getUsers")]
        public async Task<IActionResult> GetUsers()
        {
            try
            {
                var user = GetNomUsuarioByHeader();
                var u = await GetUsuario(user);
                // This is the same type 3 rule as SinPermiso, written inline.
                if (u.id_tipo == 3)
                {
                    return BadRequest("ERROR:Usuario No tiene permiso para realizar esta petición");
                }
                dynamic n = await GetUsuariosArray();
                return Ok(n.Value);
            }
            catch (Exception ex)
            {
                return BadRequest(ex.Message);
            }
        }

        //Update Password quiere decir que el usuario que este en la sesion actual, es donde se encuentran todos los datos del usuario, se utiliza el nombre de usuario
        //del token, el CORREO Y PASSWORD, del usuario seleccionado se validan y se hace el cambio del password en bd
        [HttpPost("updatePassword")]
        public async Task<IActionResult> UpdatePassword([FromBody] UsuarioNewDTO userDTO)
        {
            try
            {
                var user = GetNomUsuarioByHeader();
                var u = await GetUsuario(user);
                // The password that changes belongs to the user named in the body, not to the
                // caller. The caller's own row is used only for the type 3 check.
                if (u.id_tipo == 3)
                {
                    return BadRequest("ERROR:Usuario no estas autorizado para realizar esta operación.");
                }
                // This action has no null check on the body. A missing body throws inside the try
                // and returns 400 with the exception text.
                if (!Validaciones.Password(userDTO.password))//Se valida la contraseña
                {
                    return BadRequest("ERROR:Formato de contraseña incorrecto, La contraseña debe de contener al menos 1 Mayuscula, 1 Número y al menos 8 caracteres y como maximo 20"); //Si no pasa la validacion se envia mensaje de error.
                }
                var usuario = await _context.usuarios.Where(u => u.nom_usuario.ToLower() == userDTO.nom_usuario.ToLower() && u.email.ToLower() == userDTO.email.ToLower()).FirstOrDefaultAsync();
                if (usuario == null)
                {
                    return BadRequest("ERROR:No fue posible localizar al usuario con los datos enviados, intenta nuevamente, si el error persiste reporta a soporte.");
                }
                // The stored form is the 40-character lowercase hex SHA-1, the same form
                // InsertUser writes, so both paths must keep using GetSHA1.
                var pass = Encrypt.GetSHA1(userDTO.password);
                if (string.IsNullOrEmpty(pass))
                {
                    return BadRequest("ERROR:Error inesperado no fue posible cambiar el password, vuelve a intentarlo y si el error persiste reporta a soporte");
                }
                usuario.password = pass;
                await _context.SaveChangesAsync();
                return Ok("La contraseña se actualizó correctamente");
            }
            catch (Exception ex)
            {
                return BadRequest(ex.Message);
            }
        }

        //se realiza una baja del usuario
        [HttpPost("deleteUser")]
        public async Task<IActionResult> DeleteUser([FromBody] UsuarioNewDTO userDTO)
        {
            try
            {
                if (userDTO == null)
                {
                    return BadRequest("Datos invalidos o vacios verifica.");
                }
                if (await SinPermiso())
                {
                    return BadRequest("ERROR:Usuario No tiene permiso para realizar esta petición");
                }
                // The target must match on both nom_usuario and email, ignoring case.
                var user = await _context.usuarios.Where(u => u.nom_usuario.ToLower() == userDTO.nom_usuario.ToLower() && u.email.ToLower() == userDTO.email.ToLower()).FirstOrDefaultAsync();
                if (user == null)
                {
                    return BadRequest("ERROR:No fue posible localizar al usuario con los datos enviados, intenta nuevamente, si el error persiste reporta a soporte.");
                }
                //Valida que si es el último usuario administrador no se preste a realizar la baja para que no se quede sin acceso
                var cantidad = await _context.usuarios.CountAsync(u => u.id_tipo == 1 & u.baja == false); //Se cuenta los usuarios administradores
                if (user.id_tipo == 1 && cantidad == 1)
                {
                    return BadRequest("No es posible eliminar al usuario Administrador, para eliminar este usuario administrador debes crear un nuevo usuario con permisos de Administrador.");
                }
                // This is a soft delete. The row stays and only baja is set, so EnabledUser can
                // restore it.
                user.baja = true;
                await _context.SaveChangesAsync();
                dynamic usuariosArray = await GetUsuariosArray();
                return Ok(usuariosArray.Value);
            }
            catch (Exception ex)
            {
                return BadRequest(ex.Message);
            }
        }
        //a este usuario se le restaura la baja por lo tanto pasa de ser un usuario eliminado a usuario activo y se muestra en el grid
        [HttpPost("enabledUser")]
        public async Task<IActionResult> EnabledUser([FromBody] UsuarioNewDTO userDTO)
        {
            try
            {
                if (userDTO == null)
                {
                    return BadRequest("Datos invalidos o vacios verifica.");
                }
                if (await SinPermiso())
                {
                    return BadRequest("ERROR:Usuario No tiene permiso para realizar esta petición");
                }
                var user = await _context.usuarios.Where(u => u.nom_usuario.ToLower() == userDTO.nom_usuario.ToLower() && u.email.ToLower() == userDTO.email.ToLower()).FirstOrDefaultAsync();
                if (user == null)
                {
                    return BadRequest("ERROR:No fue posible localizar al usuario con los datos enviados, intenta nuevamente, si el error persiste reporta a soporte.");
                }
                // No type check is needed here, because re-enabling a user can only raise the
                // number of active administrators.
                user.baja = false;
                await _context.SaveChangesAsync();
                dynamic usuariosArray = await GetUsuariosArray();
                return Ok(usuariosArray.Value);
            }
            catch (Exception ex)
            {
                return BadRequest(ex.Message);
            }
        }
        //Trae al usuario que esta en sesion actual y se obtiene su informacion del usuario par aen base a su permiso mostrar opciones o no.
        [HttpGet("permisosUserCurrent")]
        public async Task<IActionResult> PermisosUserCurrent()
        {
            try
            {
                var user = GetNomUsuarioByHeader();
                var u = await GetUsuario(user);
                // Only the numeric id_tipo is returned. The client decides which options to show
                // from it.
                return Ok(u.id_tipo);
            }
            catch (Exception ex)
            {
                return BadRequest(ex.Message);
            }
        }


        //obtiene la informacion del usuario actual que se logeo siempre y cuando tenga username y un post token valido 
        [HttpGet("getSessionUserPublic")]
        public async Task<IActionResult> GetSessionUserPublic()
        {
            try
            {
                var nomUser = GetNomUsuarioByHeader();
                // This match on nom_usuario is exact, not the case-insensitive comparison used
                // elsewhere. Include loads the type row so that tipo can be read. If no row
                // matches, user is null and the property access throws, which returns 400.
                var user = await _context.usuarios.Where(u => u.nom_usuario == nomUser).Include(u => u.id_tipoNavigation).FirstOrDefaultAsync();
                return Ok(new
                {
                    nom_user = user.nom_usuario,
                    nombre = user.nombre,
                    tipo_user = user.id_tipoNavigation.tipo
                });
            }
            catch (Exception ex)
            {
                return BadRequest(ex.Message);
            }
        }
    }
}
