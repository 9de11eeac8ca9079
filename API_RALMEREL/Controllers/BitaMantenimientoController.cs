using API_RALMEREL.Bitacoras;
using API_RALMEREL.Models;
using ModelBitacoraDTO = API_RALMEREL.Models.ModelBitacoraDTO;
using AutoMapper;
using DatosMySql.Repositories;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;

namespace API_RALMEREL.Controllers;

/// <summary>
/// Maintenance-log routes. Every route needs an authenticated caller, and the station always comes
/// from the caller's account email.
/// </summary>
[Route("api/[controller]")]
[ApiController]
[Authorize]
public class BitaMantenimientoController : BaseController
{ 
    private readonly MantenimientoServices _mantenimientoServices;

    public BitaMantenimientoController(IConfiguration config,
        IMapper mapper, renlanix_ralmerel_certificadoContext context,
     IConfiguracionRepository configuracionRepository) : base(context, mapper, configuracionRepository)
    {
        // The service is built over the request's context instance, so both share one unit of
        // work.
        _mantenimientoServices = new MantenimientoServices(context);
    }


    //ENDPOINT: Crear un registro en bita_registro l crear una nueva bitacora
    [HttpGet("createBitacora/{idBitacora}")]
    public async Task<IActionResult> CreateBitacora(int idBitacora)
    {
        try
        {
            if (idBitacora <= 0)
            {
                return BadRequest("ERROR:los datos enviados son incorretos");
            }

            //recuperando el nombre del usuario 
            string nom = GetNomUsuarioByHeader();

            //recuperando el id de la estacion
            int idEstacion = _context.estacions.Where(e => e.email_cuenta == nom)
                                               .AsNoTracking()
                                               .Select(e => e.id)
                                               .FirstOrDefault();
            //verificando que sea de tipo mtto.
            var bita = await _context.bita_cbitacoras.FindAsync(idBitacora);

            // A missing bitacora or a null classification yields null here and falls through to
            // the rejection below. The stored value is lowercased, so its casing does not matter
            // as long as the constant is lowercase.
            if (bita?.clasificacion?.ToLower() == Clasificacion.Mantenimiento)
            {
                var result = await _mantenimientoServices.CreateBitacora(idBitacora, idEstacion);

                // Answers 201. The first argument is sent as the Location header value, not a
                // route to the new record.
                return Created("Bitacora Creada", result);
            }

            return BadRequest("ERROR:No fue posible crear la bitacora, la bitacora que intentas crear no corresponde a la " +
                                "clasificación Instrucciones de Trabajo.");

        }
        catch (Exception ex)
        {
            // Every exception, database errors included, is answered as 400 carrying only its
            // message.
            return BadRequest(ex.Message);
        }
    }

    //ENDPOINT: Registrar la bitacora existente, para completar el registro de la bitacora
    [HttpPost("updateMtoRegistro")]
    public async Task<IActionResult> UpdateMtoRegistro([FromForm] ModelBitacoraDTO.BitaMtoUpdDTO b)
    {
        try
        {
            if (b == null)
            {
                return BadRequest("ERROR:Datos enviados no pueden ser nulos.");
            }

            //recuperando el nombre del usuario 
            string nom = GetNomUsuarioByHeader();

            //obtiene el id de la estacion
            int idEstacion = _context.estacions.Where(e => e.email_cuenta == nom)
                                               .AsNoTracking()
                                               .Select(e => e.id)
                                               .FirstOrDefault();

            // idEstacion is 0 when the caller's email matches no station, and it is passed to the
            // service unchanged.
            var response = await _mantenimientoServices.UpdateBitacora(b, idEstacion);

            return Ok(response);

        }
        catch (Exception e)
        {
            return BadRequest(e.Message);
        }
    }

    //ENDPOINT: Obtener bitacora de mantenimiento mediante id
    [HttpGet("getBitacoraById/{idReg}")]
    public async Task<dynamic> GetBitacoraById(int idReg)
    {
        try
        {
            //Verifica que los parametros sean correctos
            if (idReg <= 0)
            {
                return BadRequest("ERROR: datos nulos o inválidos, verifícalos");
            }
            //recuperando el nombre del usuario 
            string nom = GetNomUsuarioByHeader();

            //obtiene el id de la estacion
            int idEstacion = _context.estacions.Where(e => e.email_cuenta == nom)
                                               .AsNoTracking()
                                               .Select(e => e.id)
                                               .FirstOrDefault();
            var bita = await _mantenimientoServices.GetBitacoraByID(idReg, idEstacion);
            // The return type is dynamic, so both the Ok result and the earlier BadRequest can be
            // returned and are executed as action results.
            return Ok(bita);
        }
        catch (Exception e)
        {
            return BadRequest(e.Message);
        }

    }

    //ENDPOINT: GET para obtener la tabla del apartado de MTO prev
    [HttpGet("getTablaMto/{idBitacora}")]
    public async Task<dynamic> GetTablaMto(int idBitacora)
    {
        try
        {
            //Verifica que los parametros sean correctos
            if (idBitacora <= 0)
            {
                return BadRequest("ERROR: datos nulos o inválidos, verifícalos");
            }

            //recuperando el nombre del usuario 
            string nom = GetNomUsuarioByHeader();

            //obtiene el id de la estacion
            int idEstacion = _context.estacions.Where(e => e.email_cuenta == nom)
                                               .AsNoTracking()
                                               .Select(e => e.id)
                                               .FirstOrDefault();

            // The same 0-station rule applies here: an account without a station gives idEstacion
            // 0, and that value reaches the table query.
            var tabla = await _mantenimientoServices.GetTablaMto(idBitacora, idEstacion);

            return Ok(tabla);
        }
        catch (Exception e)
        {
            return BadRequest(e.Message);
        }
    }

    //ENDPOINT: Insertar un resultado Herme
    [HttpPost("insertResultadoHerme")]
    public async Task<IActionResult> InsertResultadoHerme([FromForm] ModelBitacoraDTO.ResultPruebaHermeDTO b)
    {
        try
        {
            if (b == null)
            {
                return BadRequest("ERROR:La información enviada es nula o vacia, verifícalo");
            }

            //Obtiene el nombre de usuario
            string nom = GetNomUsuarioByHeader();

            //obtiene el id de la estacion
            int idEstacion = await _context.estacions.Where(e => e.email_cuenta == nom)
                                                     .AsNoTracking()
                                                     .Select(e => e.id)
                                                     .FirstOrDefaultAsync();

            // This route awaits the async station lookup, while the sibling insert routes use the
            // blocking FirstOrDefault. Both give 0 when nothing matches.
            var response = await _mantenimientoServices.CreateResultHermeticidad(b, idEstacion);

            return Ok(response);

        }
        catch (Exception e)
        {
            return BadRequest(e.Message);
        }
    }

    //ENDPOINT: Insertar un resultado Linea
    [HttpPost("insertResultadoLinea")]
    public async Task<IActionResult> InsertResultadoLinea([FromForm] ModelBitacoraDTO.ResultPruebaLineaDTO b)
    {
        try
        {
            //Valida que el objeto no sea nulo
            if (b == null)
            {
                return BadRequest("ERROR:No se envio informacion, o nula");
            }

            //Obtiene el nombre de usuario
            string nom = GetNomUsuarioByHeader();

            //obtiene el id de la estacion
            int idEstacion = _context.estacions.Where(e => e.email_cuenta == nom)
                                               .AsNoTracking()
                                               .Select(e => e.id)
                                               .FirstOrDefault();
            //Encia al services
            var response = await _mantenimientoServices.CreateResultadoLinea(b, idEstacion);

            return Ok(response);

        }
        catch (Exception e)
        {
            return BadRequest(e.Message);
        }
    }

    //ENDPOINT: Insertar un resultado Tanque
    [HttpPost("insertResultadoTanque")]
    public async Task<IActionResult> InsertResultadoTanque([FromForm] ModelBitacoraDTO.ResultPruebaTanqueDTO b)
    {
        try
        {
            //Valida que el objeto no sea nulo
            if (b == null)
            {
                return BadRequest("ERROR:No se envio informacion, o nula");
            }

            //Obtiene el nombre de usuario
            string nom = GetNomUsuarioByHeader();

            //obtiene el id de la estacion
            int idEstacion = _context.estacions.Where(e => e.email_cuenta == nom)
                                               .AsNoTracking()
                                               .Select(e => e.id)
                                               .FirstOrDefault();

            //Llama al services
            var response = await _mantenimientoServices.CreateResultadoTanque(b, idEstacion);

            return Ok(response);
        }
        catch (Exception e)
        {
            return BadRequest(e.Message);
        }
    }

    //ENDPOINT: Resgistrar la bitacora existente
    [HttpPost("createMtoPreventivoCorrectivo/{idBitacora}")]
    public async Task<IActionResult> CreateMtoPreventivoCorrectivo(int idBitacora)
    {
        try
        {

            // This is a POST, yet only the route id is read. No body is bound, and ids at or below
            // zero are refused before any lookup.
            if(idBitacora <= 0)
            {
                return BadRequest("ERROR:datos inválidos o nulos.");
            }

            //Obtiene el nombre de usuario
            string nom = GetNomUsuarioByHeader();

            //obtiene el id de la estacion
            int idEstacion = _context.estacions.Where(e => e.email_cuenta == nom)
                                               .AsNoTracking()
                                               .Select(e => e.id)
                                               .FirstOrDefault();

            var response = await _mantenimientoServices.CreateBitacoraMtoPrevCorrectivo(idBitacora, idEstacion);

            return Ok(response);

        }
        catch (Exception ex)
        {
            return BadRequest(ex.Message);
        }
    }

    //ENDPOINT: Resgistrar la bitacora existente
    [HttpPost("updateMtoCorrectivo")]
    public async Task<IActionResult> UpdateMtoCorrectivo([FromForm] ModelBitacoraDTO.BitaMtoPrevCorrectivoDTO b)
    {
        try
        {
            if (b == null)
            {
                return BadRequest("ERROR:datos inválidos o nulos.");
            }

            // The nested questions object is required. A request without it is refused before the
            // station lookup or any service call runs.
            if(b.bita_cpreg_mto_preventivo == null)
            {
                return BadRequest("ERROR:El objeto preguntas no puede ser nulo");
            }

            //Obtiene el nombre de usuario
            string nom = GetNomUsuarioByHeader();

            //obtiene el id de la estacion
            int idEstacion = _context.estacions.Where(e => e.email_cuenta == nom)
                                               .AsNoTracking()
                                               .Select(e => e.id)
                                               .FirstOrDefault();

            // Called only after both null checks pass, so the service always receives a DTO with
            // its questions object set.
            var response = await _mantenimientoServices.UpdateBitacoraMtoPrevCorrectivo(b, idEstacion);

            return Ok(response);
        }
        catch (Exception ex)
        {
            return BadRequest(ex.Message);
        }
    }

    //ENDPOINT: Obtener la bitacora de mantenimiento correctivo
    [HttpGet("getBitaMtoCorrectivoPreventivo/{idReg}")]
    public async Task<dynamic> GetBitaMtoCorrectivo(int idReg)
    {
        try
        {
            //Verifica que los parametros sean correctos
            if (idReg <= 0)
            {
                return BadRequest("ERROR: datos nulos o inválidos, verifícalos");
            }
            //recuperando el nombre del usuario 
            string nom = GetNomUsuarioByHeader();

            //obtiene el id de la estacion
            int idEstacion = _context.estacions.Where(e => e.email_cuenta == nom)
                                               .AsNoTracking()
                                               .Select(e => e.id)
                                               .FirstOrDefault();
            // Same scoping as the preventive-table route: the register id comes from the route and
            // the station from the account, 0 when none matches.
            var bita = await _mantenimientoServices.GetBitaMtoCorrectivoPreventivo(idReg, idEstacion);
            return Ok(bita);
        }
        catch (Exception e)
        {
            return BadRequest(e.Message);
        }
    }
}
