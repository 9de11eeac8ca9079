/*
 * An authenticated Web API controller for cleaning logs: it creates and updates logs, reads them,
 * creates and reads daily cleaning periods, records daily answers and stores signatures. Each
 * action checks its input, then looks up the station id whose email_cuenta equals the user name
 * taken from the request header, and passes that id on with the request data. Most actions hand
 * the work to a LimpiezaServices instance built over the same database context. Any exception
 * becomes a 400 response carrying the exception message.
 */
using API_RALMEREL.Bitacoras;
using API_RALMEREL.Models;
using API_RALMEREL.Models.ModelBitacoraDTO;
using AutoMapper;
using DatosMySql.Repositories;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using System;
using System.Data;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;

namespace API_RALMEREL.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    [Authorize]
    public class BitaLimpiezaController : BaseController
    {
        /// <summary>
        /// Created per controller instance in the constructor and never replaced, so every action
        /// in one request uses this single service object.
        /// </summary>
        private readonly LimpiezaServices _limpiezaServices;

        public BitaLimpiezaController(IConfiguration config, IMapper mapper, renlanix_ralmerel_certificadoContext context, IConfiguracionRepository configuracionRepository) : base(context, mapper, configuracionRepository)
        {
            // The service gets the same context object that is handed to the base constructor.
            // Work done through the service and through _context in the same action therefore uses
            // one database context.
            _limpiezaServices = new LimpiezaServices(context);
        }

        [HttpGet("createBitacora/{idBitacora}")]
        public async Task<IActionResult> CreateBitacora(int idBitacora)
        {
            try
            {
                // Only zero is rejected here; a negative id passes this check and reaches the
                // service.
                if (idBitacora == 0)
                {
                    return BadRequest("ERROR: datos nulos o inválidos, verifícalos");
                }

                // Obtiene el codigo de estacion mediante el usuario del encabezado
                string nomUser = GetNomUsuarioByHeader();
                // When no station has this email, FirstOrDefaultAsync returns the default int, so
                // noEstacion is 0 and the call still goes ahead with 0. The query is read-only and
                // selects only the id, so AsNoTracking adds no tracked entities.
                int noEstacion = await _context.estacions
                    .AsNoTracking()
                    .Where(e => e.email_cuenta == nomUser)
                    .Select(e => e.id)
                    .FirstOrDefaultAsync();

                // The service result is wrapped in Ok, giving a 200 response with that value as
                // the body.
                return Ok(await _limpiezaServices.CreateBitaLimpieza(idBitacora, noEstacion));
            }
            catch (Exception ex)
            {
                return BadRequest(ex.Message);
            }
        }

        [HttpPost("updateBitacora")]
        public async Task<IActionResult> UpdateBitacora([FromForm] BitacoraLimpiezaDTO b)
        {
            try
            {
                // The DTO is bound from form fields, not JSON, so clients must send form data to
                // this route.
                if (b == null)
                {
                    return BadRequest("ERROR:Datos enviados no pueden ser nulos.");
                }

                // Obtiene el codigo de estacion mediante el usuario del encabezado
                string nomUser = GetNomUsuarioByHeader();
                int noEstacion = await _context.estacions
                    .AsNoTracking()
                    .Where(e => e.email_cuenta == nomUser)
                    .Select(e => e.id)
                    .FirstOrDefaultAsync();

                return Ok(await _limpiezaServices.UpdateBitaLimpieza(b, noEstacion));
            }
            catch (Exception ex)
            {
                return BadRequest(ex.Message);
            }
        }

        [HttpGet("getBitacoraById/{idReg}")]
        public async Task<object> GetBitacoraById(int idReg)
        {
            try
            {
                if (idReg == 0)
                {
                    return BadRequest("ERROR:Datos nulos o invalidos");
                }

                string nomUser = GetNomUsuarioByHeader();
                // The same station lookup, without AsNoTracking. It projects only the integer id,
                // so no entity is tracked either way.
                int noEstacion = await _context.estacions
                    .Where(e => e.email_cuenta == nomUser)
                    .Select(e => e.id)
                    .FirstOrDefaultAsync();

                return Ok(await _limpiezaServices.GetBitacoraById(idReg, noEstacion));
            }
            catch (Exception ex)
            {
                return BadRequest(ex.Message);
            }
        }

        [HttpPost("createPeriodoLimpiezaDiario")]
        public async Task<IActionResult> CreatePeriodoLimpiezaDia([FromBody] JsonElement datosJson)
        {
            try
            {
                // Only an explicit JSON null is rejected. An object, array or any other JSON kind
                // passes on to the service unchanged.
                if (datosJson.ValueKind == JsonValueKind.Null)
                {
                    return BadRequest("ERROR: datos nulos o inválidos, verifícalos");
                }

                // Obtiene el codigo de estacion mediante el usuario del encabezado
                string nomUser = GetNomUsuarioByHeader();
                int noEstacion = await _context.estacions
                    .AsNoTracking()
                    .Where(e => e.email_cuenta == nomUser)
                    .Select(e => e.id)
                    .FirstOrDefaultAsync();

                return Ok(await _limpiezaServices.CreatePeriodoLimpieza(datosJson, noEstacion));
            }
            catch (Exception ex)
            {
                return BadRequest(ex.Message);
            }
        }

        [HttpGet("getPeriodoLimpiezaDiario/{id}")]
        public async Task<object> GetPeriodoLimpiezaDia(int id)
        {
            try
            {
                // Unlike CreateBitacora, this check rejects negative ids as well as zero.
                if (id <= 0)
                {
                    return BadRequest("ERROR: datos nulos o inválidos, verifícalos");
                }

                string nomUser = GetNomUsuarioByHeader();
                int noEstacion = await _context.estacions
                    .AsNoTracking()
                    .Where(e => e.email_cuenta == nomUser)
                    .Select(e => e.id)
                    .FirstOrDefaultAsync();

                return Ok(await _limpiezaServices.GetPeriodoLimpiezaDia(id, noEstacion));
            }
            catch (Exception ex)
            {
                return BadRequest(ex.Message);
            }

        }

        [HttpGet("getTablaLimpieza/{idBitacora}")]
        public async Task<object> GetTablaLimpieza(int idBitacora)
        {
            try
            {
                if (idBitacora <= 0)
                {
                    return BadRequest("ERROR: datos nulos o inválidos, verifícalos");
                }

                // Obtiene el codigo de estacion mediante el usuario del encabezado
                string nomUser = GetNomUsuarioByHeader();
                int noEstacion = await _context.estacions
                    .Where(e => e.email_cuenta == nomUser)
                    .Select(e => e.id)
                    .FirstOrDefaultAsync();

                // Unlike most actions here, the service result is returned without Ok. Whatever
                // object the service produces becomes the response as it is.
                return await _limpiezaServices.GetTablaLimpieza(idBitacora, noEstacion);
            }
            catch (Exception ex)
            {
                return BadRequest(ex.Message);
            }
        }

        [HttpGet("getTablaLimpiezaDiario/{idBitacora}")]
        public async Task<object> GetTablaLimpiezaDiario(int idBitacora)
        {
            try
            {
                if (idBitacora <= 0)
                {
                    return BadRequest("ERROR: datos nulos o inválidos, verifícalos");
                }

                // Obtiene el codigo de estacion mediante el usuario del encabezado
                string nomUser = GetNomUsuarioByHeader();
                int noEstacion = await _context.estacions
                    .Where(e => e.email_cuenta == nomUser)
                    .Select(e => e.id)
                    .FirstOrDefaultAsync();

                // Returned directly, as in GetTablaLimpieza, so the service decides the shape of
                // the response.
                return await _limpiezaServices.GetTablaLimpiezaDiario(idBitacora, noEstacion);
            }
            catch (Exception ex)
            {
                return BadRequest(ex.Message);
            }

        }

        [HttpPost("updateRespuestaLimpiezaDiario")]
        public async Task<IActionResult> UpdateRespuestaLimpiezaDiario([FromBody] JsonElement datosJson)
        {
            try
            {
                if (datosJson.ValueKind == JsonValueKind.Null)
                {
                    return BadRequest("ERROR: datos nulos o inválidos, verifícalos");
                }

                // Actualiza la respuesta de la limpieza diaria
                bita_resp_lim_diario registro = Utils.ConvertJsonElementToModel<bita_resp_lim_diario>(datosJson);
                string nomUser = GetNomUsuarioByHeader();
                int noEstacion = await _context.estacions
                    .AsNoTracking()
                    .Where(e => e.email_cuenta == nomUser)
                    .Select(e => e.id)
                    .FirstOrDefaultAsync();
                // The lookup goes from the answer through its day to its cleaning record, then to
                // that record's station. An id that belongs to another station gives null, just as
                // a missing id does. This query is tracked, so changing respuesta below is saved
                // by SaveChangesAsync.
                var registroDia = await _context.bita_resp_lim_diarios.FirstOrDefaultAsync(r => r.id == registro.id && r.id_diaNavigation.id_reg_limpiezaNavigation.id_estacion == noEstacion);
                if (registroDia == null)
                {
                    // Returned both for a nonexistent id and for an answer owned by a different
                    // station; the two cases cannot be told apart.
                    return BadRequest("ERROR: No fue posible encontrar el registro de la bitácora");
                }
                // Only the answer text is copied onto the stored row, and every other column keeps
                // its database value.
                registroDia.respuesta = registro.respuesta;
                // Saving happens before the period is reloaded below, so the returned period
                // already holds the new answer.
                await _context.SaveChangesAsync();

                // Obtiene el periodo de limpieza al que pertenece el día
                bita_dias_limpieza diaLimp = await _context.bita_dias_limpiezas.FindAsync(registroDia.id_dia);
                bita_reg_limpieza_varia regLimP = await _context.bita_reg_limpieza_varias.FindAsync(diaLimp.id_reg_limpieza);
                // Example: if the answer with id 10 sits on a day whose id_reg_limpieza is 3, the
                // response is the full daily period 3 for this station.
                return Ok(await _limpiezaServices.GetPeriodoLimpiezaDia(regLimP.id, noEstacion));
            }
            catch (Exception ex)
            {
                return BadRequest(ex.Message);
            }
        }

        [HttpPost("updateFirmaRegistroLimpieza")]
        public async Task<IActionResult> UpdateFirmaBitaLimpiezaDiario([FromForm] FirmaRegLimpiezaDiariaDTO firma)
        {
            try
            {
                if (firma == null)
                {
                    return BadRequest("ERROR: datos nulos o inválidos, verifícalos");
                }

                // Obtiene el codigo de estacion mediante el usuario del encabezado
                string nomUser = GetNomUsuarioByHeader();
                int noEstacion = await _context.estacions
                    .Where(e => e.email_cuenta == nomUser)
                    .Select(e => e.id)
                    .FirstOrDefaultAsync();

                // The signature DTO is bound from form data and passed with the station id, and
                // the service's result is returned in a 200 response.
                return Ok(await _limpiezaServices.UpdateFirmaBitaLimpiezaDiario(firma, noEstacion));
            }
            catch (Exception ex)
            {
                return BadRequest(ex.Message);
            }
        }

        [HttpPost("updateFirmaByDiaLimpiezaDiario")]
        public async Task<IActionResult> UpdateFirmaByDiaLimpiezaDiario([FromForm] FirmaDiarioLimpieza firma)
        {
            try
            {
                if (firma == null)
                {
                    return BadRequest("ERROR: datos nulos o inválidos, verifícalos");
                }

                // Obtiene el codigo de estacion mediante el usuario del encabezado
                string nomUser = GetNomUsuarioByHeader();
                int noEstacion = await _context.estacions
                    .Where(e => e.email_cuenta == nomUser)
                    .Select(e => e.id)
                    .FirstOrDefaultAsync();

                // Same flow as the action above, but it takes a FirmaDiarioLimpieza and calls the
                // service's per-day signature method.
                return Ok(await _limpiezaServices.UpdateFirmaByDiaLimpiezaDiario(firma, noEstacion));
            }
            catch (Exception ex)
            {
                return BadRequest(ex.Message);
            }

        }

    }
}
