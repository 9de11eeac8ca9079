/*
 * Serves the work-instruction logbook routes, which create, read, update and delete logbook
 * records and their answers. Nearly every action reads the user name from the request header and
 * looks up the station whose email_cuenta matches it. That station id then goes to TrabajoServices
 * or into the query, so records are handled per station. Any exception becomes a 400 response
 * carrying its message.
 */
using API_RALMEREL.Bitacoras;
using API_RALMEREL.Models;
using API_RALMEREL.Models.ModelBitacoraDTO;
using AutoMapper;
using DatosMySql.Repositories;
using Entidades;
using Entidades.ModelBitacorasDTO;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;

namespace API_RALMEREL.Controllers
{
    /// <summary>
    /// Routes resolve to api/BitaInstruccionTrabajo, and the Authorize attribute makes every action
    /// require an authenticated caller.
    /// </summary>
    [Route("api/[controller]")]
    [ApiController]
    [Authorize]
    public class BitaInstruccionTrabajoController : BaseController
    {
        /// <summary>
        /// Holds a TrabajoServices built over the context given to the constructor, and every
        /// service call goes through it.
        /// </summary>
        private readonly TrabajoServices _trabajoServices;
        public BitaInstruccionTrabajoController(IConfiguration config, IMapper mapper, renlanix_ralmerel_certificadoContext context, IConfiguracionRepository configuracionRepository)
            : base(context, mapper, configuracionRepository)
        {
            _trabajoServices = new TrabajoServices(context);
        }
        /// <summary>
        /// Ruta para crear una nueva bitacora de clasificación de instrucción de trabajo. 
        /// </summary>
        [HttpGet("createBitacora/{idBitacora}")]
        public async Task<IActionResult> createBitacora(int idBitacora)
        {
            try
            {
                // Zero and negative ids are rejected before any database access.
                if (idBitacora <= 0)
                {
                    return BadRequest("ERROR:los datos enviados son incorretos");
                }

                //obtengo información del usuario.
                string nom = GetNomUsuarioByHeader();
                //Con el usuario obtengo el idEstacion a la que pertenece.
                int idEstacion = _context.estacions.Where(e => e.email_cuenta == nom).AsNoTracking().Select(e => e.id).FirstOrDefault();
                //Busco la bitacora base con su id.
                bita_cbitacora? p = await _context.bita_cbitacoras.FindAsync(idBitacora);
                // The stored classification is lowercased before it is compared. If no logbook has
                // this id, or its classification is null, the expression yields null, the match
                // fails and the request ends in the BadRequest branch.
                if (p?.clasificacion?.ToLower() == Clasificacion.InstruccionesTrabajo)
                {
                    // If no station matches the user's email, FirstOrDefault on an int returns 0,
                    // and that 0 is passed on as the station id.
                    var crear = await _trabajoServices.CreateBitacora(idBitacora, idEstacion);
                    // Answers 201 with "Bitacora Creada" as the location value and the service
                    // result as the body.
                    return Created("Bitacora Creada", crear);
                }
                else
                {
                    return BadRequest("ERROR:No fue posible crear la bitacora, la bitacora que intentas crear no corresponde a la clasificación Instrucciones de Trabajo.");
                }
            }
            catch (Exception e)
            {
                // Failures in the lookup or in the service call are reported as 400 with the
                // exception text, not as 500.
                return BadRequest(e.Message);
            }
        }


        /// <summary>
        /// The action returns object. ASP.NET Core runs a returned BadRequest as an action result
        /// and serializes any other value as a 200 body.
        /// </summary>
        [HttpGet("getPreguntas/{idBitacora}")]
        public async Task<object> GetPreguntas(int idBitacora)
        {
            try
            {
                if (idBitacora > 0)
                {
                    string e = GetNomUsuarioByHeader();
                    // Questions are fetched by logbook id alone, with no station filter.
                    object res = await _trabajoServices.GetPreguntasCatalogo(idBitacora);
                    return res;
                }
                else
                {
                    return BadRequest("ERROR:No fue posible localizar la bitacora, datos nulos o vacios");
                }
            }
            catch (Exception e)
            {
                return BadRequest(e.Message);
            }
        }

        /// <summary>
        /// Ruta para guardar los datos la bitacora de instrucción de trabajo, recibe un objeto dto
        /// </summary>
        [HttpPost("updateBitacora")]
        public async Task<IActionResult> UpdateBitacoraIT([FromBody] BitacoraITNewDTO bita)
        {
            try
            {
                // The body binds to null when it is empty, so this guard stops a null DTO from
                // reaching the service.
                if (bita == null)
                {
                    return BadRequest("ERROR: Datos inválidos o nulos, verifícalos.");
                }
                //Obtengo nombre de usuario logueado mediante el header de la petición.
                string nomUser = GetNomUsuarioByHeader();
                //Con el usuario obtengo el id de la estación.
                int id = _context.estacions.Where(e => e.email_cuenta == nomUser).AsNoTracking().Select(e => e.id).FirstOrDefault();

                // The station id from the lookup goes to the service together with the DTO. With
                // no matching station it is 0.
                var get = await _trabajoServices.UpdateBitacora(bita, id);
                return Ok(get);
            }
            catch (Exception e)
            {
                return BadRequest(e.Message);
            }
        }

        /// <summary>
        /// Ruta para guardar los datos la bitacora de instrucción de trabajo, recibe un objeto dto
        /// </summary>
        [HttpPost("updateBitacoraSensores")]
        public async Task<IActionResult> UpdateSensores([FromBody] BitacoraITNewDTO bita)
        {
            try
            {
                // Same flow as UpdateBitacoraIT, but the DTO goes to the sensor update in the
                // service.
                if (bita == null)
                {
                    return BadRequest("ERROR: Datos inválidos o nulos, verifícalos.");
                }
                //Obtengo nombre de usuario logueado mediante el header de la petición.
                string nomUser = GetNomUsuarioByHeader();
                //Con el usuario obtengo el id de la estación.
                int id = _context.estacions.Where(e => e.email_cuenta == nomUser).AsNoTracking().Select(e => e.id).FirstOrDefault();

                var get = await _trabajoServices.UpdateBitacoraSensores(bita, id);
                return Ok(get);
            }
            catch (Exception e)
            {
                return BadRequest(e.Message);
            }
        }

        /// <summary>
        /// Ruta que trae todas las bitacoras que coinciden con el idBita
        /// </summary>
        [HttpGet("getTablaBitacora/{idBita}")]
        public async Task<IActionResult> GetRegistrosByBitacora(int idBita)
        {
            try
            {
                // Only zero is rejected here, so negative ids still reach the service.
                if (idBita == 0)
                {
                    return BadRequest("ERROR:Datos invalidos o nulos.");
                }
                //obtengo info de usuario 
                string email = GetNomUsuarioByHeader();
                int idEstacion = await _context.estacions.Where(e => e.email_cuenta == email).AsNoTracking().Select(e => e.id).FirstOrDefaultAsync();
                // The service receives the station id along with the logbook id, so the table it
                // builds can be limited to that station.
                var get = await _trabajoServices.GetTablaBitacora(idBita, idEstacion);
                return Ok(get);

            }
            catch (Exception e)
            {
                return BadRequest(e.Message);
            }
        }
        /// <summary>
        /// Ruta para traer los datos de la bitacora con el idReg.
        /// </summary>
        [HttpGet("getBitacoraByID/{idReg}")]
        public async Task<object> GetBitacoraByID(int idReg)
        {
            try
            {
                // Only positive record ids go on to the lookup.
                if (idReg > 0)
                {
                    string nom = GetNomUsuarioByHeader();
                    int idEstacion = await _context.estacions.Where(e => e.email_cuenta == nom).AsNoTracking().Select(e => e.id).FirstOrDefaultAsync();
                    // The record is requested together with the caller's station id. A BadRequest
                    // from the else branch is still run as an action result despite the object
                    // return type.
                    object b = await _trabajoServices.GetBitacoraByID(idReg, idEstacion);
                    return b;
                }
                else
                {
                    return BadRequest("ERROR:No fue posible localizar la bitacora, datos nulos o vacios");
                }
            }
            catch (Exception e)
            {
                return BadRequest(e.Message);
            }
        }

        /// <summary>
        /// Ruta pera eliminar una respuesta.  
        /// </summary>
        [HttpPost("deleteRespuestaIT")]
        public async Task<IActionResult> DeleteRespuestaIT([FromBody]RespuestaITNewDTO r)
        {
            try
            {
                if (r == null)
                {
                    return BadRequest("ERROR: datos inválidos o nulos");
                }
                string nom = GetNomUsuarioByHeader();
                int idEstacion = await _context.estacions.Where(e => e.email_cuenta == nom).AsNoTracking().Select(e => e.id).FirstOrDefaultAsync();
                // Both the answer id and the station of its parent record must match. For example,
                // answer 10 whose record belongs to station 3 is not found for a user at station
                // 5, so the request gets a 400 instead of a deletion.
                bita_resp_IT_MTO? res = await _context.bita_resp_IT_MTOs.FirstOrDefaultAsync(x => x.id == r.id && x.id_bitacora_regNavigation.id_estacion == idEstacion);
                if (res == null)
                {
                    return BadRequest("ERROR: No se encontraron registros, verifica los datos enviados");
                }
                // Remove only marks the entity as deleted. SaveChangesAsync must run before the
                // answers are read back, or the deleted answer would still be listed.
                _context.bita_resp_IT_MTOs.Remove(res);
                await _context.SaveChangesAsync();
                // res stays in memory after deletion, so its id_bitacora_reg can still select the
                // remaining answers of the same record. Those are returned untracked.
                var get = await _context.bita_resp_IT_MTOs.AsNoTracking().Where(r => r.id_bitacora_reg == res.id_bitacora_reg).ToArrayAsync();
                return Ok(get);
            }
            catch (Exception e)
            {
                // Errors from the lookup, the save or the reload all turn into 400 with the
                // exception message.
                return BadRequest(e.Message);
            }
        }


    }
}
