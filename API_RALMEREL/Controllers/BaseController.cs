/*
 * Shared base for API controllers: holds the injected database context and mapper, plus a
 * configuration service built from the configuration repository. Its internal helpers read the
 * user name from the bearer token's "sub" claim and load that user. Other helpers find a
 * document's active revision, set an inspection list's status, turn user type ids into labels and
 * fetch a station's account summary by email. Lookups that find nothing either throw an Exception
 * with a message or return an error string, depending on the helper.
 */
using API_RALMEREL.Models;
using AutoMapper;
using DatosMySql.Repositories;
using Entidades;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;

namespace API_RALMEREL.Controllers
{
    /// <summary>
    /// The [controller] token resolves to each derived controller's class name without the
    /// "Controller" suffix.
    /// </summary>
    [Route("api/[controller]")]
    [ApiController]
    public class BaseController : ControllerBase
    {

        public readonly renlanix_ralmerel_certificadoContext _context;
        public readonly IMapper _mapper;
        private readonly Servicios.Services.IConfiguracionService _configuracionService;

        public BaseController(renlanix_ralmerel_certificadoContext context, IMapper mapper, IConfiguracionRepository configuracionRepository)
        {
            _context = context;
            _mapper = mapper;
            // The service is created here from the injected repository rather than injected
            // itself.
            _configuracionService = new Servicios.Services.ConfiguracionService(configuracionRepository);
        }

        //Devuelve un objeto Usuario
        internal async Task<Usuario> GetUsuario(string nomUsuario)
        {
            if (string.IsNullOrEmpty(nomUsuario)) {
                throw new Exception("No fue posible obtener el usuario, datos nulos o vacios");
            }

            // Matches nom_usuario exactly; when no row matches, FirstOrDefaultAsync yields null
            // and that null is what gets mapped.
            var getUsuario = _mapper.Map<Usuario>(await _context.usuarios.Where(u => u.nom_usuario == nomUsuario).FirstOrDefaultAsync());

            return getUsuario;
        }


        //Te devuelve el nombre de usuario desde el Autorization Bearer JsonWebToken
        internal string GetNomUsuarioByHeader()
        {
            try
            {
                var authHeader = HttpContext.Request.Headers["Authorization"].FirstOrDefault();
                // Takes the text after the last space, so "Bearer abc" gives "abc"; a missing
                // header gives null, which makes ReadToken throw.
                var tokenString = authHeader?.Split(" ").Last();
                var handler = new JwtSecurityTokenHandler();
                JwtSecurityToken token = handler.ReadToken(tokenString) as JwtSecurityToken;

                // The token is only parsed here, not validated; First throws if there is no "sub"
                // claim.
                string idUsuario = token.Claims.First(claim => claim.Type == "sub").Value;

                return idUsuario;
            }
            catch
            {
                // A missing header, an unreadable token or a missing claim all end up as this same
                // exception.
                throw new Exception("Unauthorized:Usuario Invalido no fue posible validar las credenciales");
            }
        }

        //Obtiene el numero de revision vigente usando el Parametro de Documento
        internal async Task<Entidades.Revision> GetRevisionVigente(string doc)
        {
            try
            {
                // The document code is upper-cased before comparing, and rows with baja set are
                // skipped; no ordering is applied, so if several active rows exist, which one is
                // returned is not fixed.
                var Revision = await _context.revisions.Where(r => r.doc == doc.ToUpper())
                    .Where(r => r.baja == false)
                    .Select(r => new Entidades.Revision
                    {
                        id = r.id,
                        id_empresa = r.id_empresa,
                        baja = r.baja,
                        doc = r.doc,
                        num_revision = r.num_revision,
                        vigor = r.vigor
                    }).FirstOrDefaultAsync();
                if (Revision == null)
                {
                    throw new Exception("ERROR:No fue posible crear el documento " + doc + ", no se encontraron datos del número de Revicion.");
                }
                return Revision;
            }
            catch (Exception ex)
            {
                // Rethrowing keeps only the message, so callers lose the original exception type
                // and stack trace.
                throw new Exception(ex.Message);
            }
        }

        //Actualiza el status de una lista Inspeccionada.
        internal async Task<String> UpdateStatusLista(string status, int idLista)
        {
            // FindAsync looks the row up by primary key.
            var Lista = await _context.listas_inspeccions.FindAsync(idLista);
            if (Lista != null)
            {
                Lista.status = status;
                _context.SaveChanges();
                // Failure is reported through the returned string rather than an exception, so
                // callers must check for "OK".
                return "OK";
            }
            else
            {
                return "ERROR: No se actualizo el status";
            }
        }
        
        internal string GetTipoUsuarioString(int idTipo)
        {
            // For example, 2 gives "Gerente Tecnico"; any other value, including 0, falls to the
            // default label.
            switch (idTipo)
            {
                case 1:
                    return "Administrador";
                case 2:
                    return "Gerente Tecnico";
                case 3:
                    return "Inspector";
                default: return "Tipo Usuario Invalido";
            }
        }

        internal async Task<object> GetAccount(string email)
        {
            // Returns the first station whose account email matches, projected into an anonymous
            // object whose property names become the response field names.
            var Account = await _context.estacions
                .Where(e => e.email_cuenta == email)
                .Select(e => new
                {
                    nombre = e.nombre_estacion,
                    rfc = e.rfc_cliente,
                    tipo = e.tipo_instalacion,
                    contacto = e.persona_contacto,
                    email_cuenta = e.email_cuenta,
                    fecha_creacion = e.fecha_creacion,
                    logo = e.logo,
                    email_notif = e.email_notificacion,
                    calle = e.calle,
                    locacion = e.localidad,
                    municipio = e.municipio,
                    estado = e.estado,
                    cp = e.cp
                }).FirstOrDefaultAsync();
            // Unlike GetUsuario, a missing match throws here instead of returning null.
            if(Account == null)
            {
                throw new Exception("ERROR: No se encontraron registros, verifica los datos enviados");
            }
            return Account;
        }
    }
}
