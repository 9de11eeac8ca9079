/*
 * Exposes authenticated endpoints for a station's gestion log entries: price updates, a product
 * catalogue, product reception and unloading records, and dispensers. Each action first finds the
 * caller's station by matching the name from GetNomUsuarioByHeader against estacions.email_cuenta.
 * It then passes that station id and the request data to one GestionServices instance built on the
 * controller's own context. The controller does only light input checks, plus a check for active
 * products before a reception record is created; the real work is left to the service. Any
 * exception from the lookup or the service is returned as a 400 carrying the exception message.
 */
using API_RALMEREL.Bitacoras;
using API_RALMEREL.Controllers;
using API_RALMEREL.Models;
using API_RALMEREL.Models.ModelBitacoraDTO;
using AutoMapper;
using DatosMySql.Repositories;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using System.Text.Json;

namespace API_RALMEREL.Controllers;

/// <summary>
/// The route resolves to api/BitaGestion from the class name, and Authorize covers every action, so
/// each request is authenticated before the station lookup runs.
/// </summary>
[Route("api/[controller]")]
[ApiController]
[Authorize]
public class BitaGestionController : BaseController
{
    /// <summary>
    /// Declared nullable, but the constructor always assigns it, so the actions call it without a
    /// null check.
    /// </summary>
    private readonly GestionServices? _gestionServices;

    public BitaGestionController(
        IConfiguration config,
        IMapper mapper,
        renlanix_ralmerel_certificadoContext context,
        IConfiguracionRepository configuracionRepository
    ) : base(context, mapper, configuracionRepository) 
    {
        // The service gets the same context instance that the actions query, so the station
        // lookups and the service's own work share one context.
        _gestionServices = new GestionServices(_context);
    }

    [HttpGet("createActualizacionPrecio/{idBita}")]
    public async Task<IActionResult> CreateActualizacionPrecio(int idBita)
    {
        try
        {
            // Ids of zero or below are rejected before any database access.
            if (idBita <= 0)
            {
                return BadRequest("ERROR: datos nulos o inválidos, verifícalos");
            }

            var nomUser = GetNomUsuarioByHeader();
            // The query projects to an int, so FirstOrDefaultAsync yields 0 when no station has
            // this email. An unknown user therefore reaches the service with idEstacion 0 instead
            // of failing here. AsNoTracking keeps this read-only lookup out of the shared change
            // tracker. The same lookup is repeated in every action below.
            int idEstacion = await _context.estacions
                .Where(e => e.email_cuenta == nomUser)
                .AsNoTracking()
                .Select(e => e.id)
                .FirstOrDefaultAsync();

            // The argument order is station first, then log id.
            var response = await _gestionServices.CreateActualizacionPrecio(idEstacion, idBita);

            return Ok(response);
        }
        catch (Exception e)
        {
            // Every failure, including database errors, becomes a 400 with only the exception
            // message, so callers cannot tell a validation error from a server fault by status
            // code.
            return BadRequest(e.Message);
        }
    }

    /// <summary>
    /// Binds form fields instead of a JSON body, unlike the other write endpoints, which take a raw
    /// JsonElement.
    /// </summary>
    [HttpPost("updatePrecio")]
    public async Task<IActionResult> UpdatePrecio([FromForm] ActualizacionPrecioDetalleDTO dto)
    {
        try
        {
            if (dto == null)
            {
                return BadRequest("ERROR:datos inválidos o nulos.");
            }

            var nomUser = GetNomUsuarioByHeader();
            int idEstacion = await _context.estacions
                .Where(e => e.email_cuenta == nomUser)
                .AsNoTracking()
                .Select(e => e.id)
                .FirstOrDefaultAsync();

            // The station id from the lookup is passed beside the DTO rather than read from it.
            var response = await _gestionServices.UpdateActualizacionPrecio(idEstacion, dto);

            return Ok(response);
        }
        catch (Exception e)
        {
            return BadRequest(e.Message);
        }
    }

    [HttpGet("getActualizacionPrecio/{idReg}")]
    public async Task<IActionResult> GetActualizacionPrecio(int idReg)
    {
        try
        {
            if (idReg <= 0)
            {
                return BadRequest("ERROR: datos nulos o inválidos, verifícalos");
            }

            var nomUser = GetNomUsuarioByHeader();
            int idEstacion = await _context.estacions
                .Where(e => e.email_cuenta == nomUser)
                .AsNoTracking()
                .Select(e => e.id)
                .FirstOrDefaultAsync();


            // The argument order is station first, then record id.
            var response = await _gestionServices.GetActualizacionPrecio(idEstacion, idReg);

            return Ok(response);
        }
        catch (Exception e)
        {
            return BadRequest(e.Message);
        }
    }

    [HttpGet("getTablaPrecios/{idBitacora}")]
    public async Task<IActionResult> GetTablaPrecios(int idBitacora)
    {
        try
        {
            if (idBitacora <= 0)
            {
                return BadRequest("ERROR: datos nulos o inválidos, verifícalos");
            }

            var nomUser = GetNomUsuarioByHeader();
            int idEstacion = await _context.estacions
                .Where(e => e.email_cuenta == nomUser)
                .AsNoTracking()
                .Select(e => e.id)
                .FirstOrDefaultAsync();

            // The argument order is the reverse of CreateActualizacionPrecio: log id first, then
            // station. Both are int, so swapping them would still compile but would query the
            // wrong rows.
            var response = await _gestionServices.GetTablaPrecios(idBitacora, idEstacion);

            return Ok(response);
        }
        catch (Exception e)
        {
            return BadRequest(e.Message);
        }
    }

    [HttpPost("insertOrUpdateProducto")]
    public async Task<IActionResult> InsertProducto([FromBody] JsonElement datosJson)
    {
        try
        {
            // Only a literal JSON null is rejected. Objects, arrays, strings and numbers all pass
            // through, so the service must check the shape; it also decides between insert and
            // update, as the route name says.
            if (datosJson.ValueKind == JsonValueKind.Null)
            {
                return BadRequest("ERROR: datos nulos o inválidos, verifícalos");
            }

            var nomUser = GetNomUsuarioByHeader();
            int idEstacion = await _context.estacions
                .Where(e => e.email_cuenta == nomUser)
                .AsNoTracking()
                .Select(e => e.id)
                .FirstOrDefaultAsync();

            // The JSON comes first and the station second, the same order used by every
            // JsonElement-based service call here.
            var resp = await _gestionServices.InsertOrUpdateProducto(datosJson, idEstacion);

            return Ok(resp);
        }
        catch (Exception e)
        {
            return BadRequest(e.Message);
        }
    }

    [HttpPost("deleteProducto")]
    public async Task<IActionResult> DeleteProducto([FromBody] JsonElement datosJson)
    {
        try
        {
            if (datosJson.ValueKind == JsonValueKind.Null)
            {
                return BadRequest("ERROR: datos nulos o inválidos, verifícalos");
            }

            var nomUser = GetNomUsuarioByHeader();
            int idEstacion = await _context.estacions
                .Where(e => e.email_cuenta == nomUser)
                .AsNoTracking()
                .Select(e => e.id)
                .FirstOrDefaultAsync();

            // The flag true selects the deactivating path. ActivateProducto calls the same method
            // with false, so changing the method's signature affects both endpoints.
            var resp = await _gestionServices.DeleteProducto(datosJson, idEstacion, true);

            return Ok(resp);
        }
        catch (Exception e)
        {
            return BadRequest(e.Message);
        }
    }

    //debido a que activa y desactiva, entonces le mandamos como false para que active el producto 
    [HttpPost("activateProducto")]
    public async Task<IActionResult> ActivateProducto([FromBody] JsonElement datosJson)
    {
        try
        {
            if (datosJson.ValueKind == JsonValueKind.Null)
            {
                return BadRequest("ERROR: datos nulos o inválidos, verifícalos");
            }

            var nomUser = GetNomUsuarioByHeader();
            int idEstacion = await _context.estacions
                .Where(e => e.email_cuenta == nomUser)
                .AsNoTracking()
                .Select(e => e.id)
                .FirstOrDefaultAsync();

            // With the flag false, the same body format as deleteProducto identifies the product
            // to reactivate.
            var resp = await _gestionServices.DeleteProducto(datosJson, idEstacion, false);

            return Ok(resp);
        }
        catch (Exception e)
        {
            return BadRequest(e.Message);
        }
    }

    //trae todos los productos activos
    [HttpGet("getProductoActivo")]
    public async Task<IActionResult> GetProductoActivo()
    {
        try
        {
            var nomUser = GetNomUsuarioByHeader();
            int idEstacion = await _context.estacions
                .Where(e => e.email_cuenta == nomUser)
                .AsNoTracking()
                .Select(e => e.id)
                .FirstOrDefaultAsync();

            // No route or body parameters are taken; the result depends only on the resolved
            // station, including the 0 case for an unmatched user.
            var resp = await _gestionServices.GetProductoActivo(idEstacion);

            return Ok(resp);
        }
        catch (Exception e)
        {
            return BadRequest(e.Message);
        }
    }

    //Use este endpoint para obtener todos los productos
    [HttpGet("getProductoAll")]
    public async Task<IActionResult> GetProductoAll()
    {
        try
        {
            var nomUser = GetNomUsuarioByHeader();
            int idEstacion = await _context.estacions
                .Where(e => e.email_cuenta == nomUser)
                .AsNoTracking()
                .Select(e => e.id)
                .FirstOrDefaultAsync();

            // The only difference from GetProductoActivo is which service method is called; both
            // scope the result to the caller's station.
            var resp = await _gestionServices.GetProductoAll(idEstacion);

            return Ok(resp);
        }
        catch (Exception e)
        {
            return BadRequest(e.Message);
        }
    }

    [HttpGet("createRecepcionDescargaProducto/{idBita}")]
    public async Task<IActionResult> CreateRecepcionDescargaProducto(int idBita)
    {
        try
        {
            if (idBita <= 0)
            {
                return BadRequest("ERROR: datos nulos o inválidos, verifícalos");
            }

            var nomUser = GetNomUsuarioByHeader();
            int idEstacion = await _context.estacions
                .Where(e => e.email_cuenta == nomUser)
                .AsNoTracking()
                .Select(e => e.id)
                .FirstOrDefaultAsync();

            // Selects the station's products whose baja flag is false. The rows are loaded into an
            // array only to test whether any exist.
            bita_cproducto[] buscaProductosExistentes = await _context.bita_cproductos
                .AsNoTracking()
                .Where(p => p.id_estacion == idEstacion && p.baja == false)
                .ToArrayAsync();

            // A reception record cannot be created against an empty or fully deactivated
            // catalogue, so the request is refused before the service creates anything.
            if (buscaProductosExistentes.Length == 0)
            {
                return BadRequest("ERROR: No existen productos activos, revisa tu catálogo de productos.");
            }

            // The argument order is station first, then log id, as in the other Create actions.
            var response = await _gestionServices.CreateRecepcionDescargaProducto(idEstacion, idBita);

            return Ok(response);
        }
        catch (Exception e)
        {
            return BadRequest(e.Message);
        }
    }

    [HttpPost("updateRecepcionDescargaProducto")]
    public async Task<IActionResult> UpdateRecepcionDescargaProducto([FromBody] JsonElement datosJson)
    {
        try
        {
            if (datosJson.ValueKind == JsonValueKind.Null)
            {
                return BadRequest("ERROR: datos nulos o inválidos, verifícalos");
            }

            var nomUser = GetNomUsuarioByHeader();
            int idEstacion = await _context.estacions
                .Where(e => e.email_cuenta == nomUser)
                .AsNoTracking()
                .Select(e => e.id)
                .FirstOrDefaultAsync();
            // Takes a raw JSON body, so any field validation beyond the null check is left to the
            // service.
            var response = await _gestionServices.UpdateRecepcionDescargaProducto(datosJson, idEstacion);

            return Ok(response);
        }
        catch (Exception e)
        {
            return BadRequest(e.Message);
        }
    }

    [HttpGet("getRecepcionDescargaProducto/{idReg}")]
    public async Task<IActionResult> GetRecepcionDescargaProducto(int idReg)
    {
        try
        {
            var nomUser = GetNomUsuarioByHeader();
            int idEstacion = await _context.estacions
                .Where(e => e.email_cuenta == nomUser)
                .AsNoTracking()
                .Select(e => e.id)
                .FirstOrDefaultAsync();

            // No positive-id check is made here, so any idReg, including 0 or a negative value, is
            // passed on. The order is record id first, then station.
            var resp = await _gestionServices.GetRecepcionDescargProducto(idReg, idEstacion);

            return Ok(resp);
        }
        catch (Exception e)
        {
            return BadRequest(e.Message);
        }
    }

    [HttpGet("getTablaRecepcionDescargaProducto/{idBitacora}")]
    public async Task<IActionResult> GetTablaRecepcionDescargaProducto(int idBitacora)
    {
        try
        {
            var nomUser = GetNomUsuarioByHeader();
            int idEstacion = await _context.estacions
                .Where(e => e.email_cuenta == nomUser)
                .AsNoTracking()
                .Select(e => e.id)
                .FirstOrDefaultAsync();

            // Neither a positive-id check nor a station check is made here; a station of 0 reaches
            // the service unchanged. The order is log id first, then station.
            var resp = await _gestionServices.GetTablaRecepcionDescargProducto(idBitacora, idEstacion);

            return Ok(resp);
        }
        catch (Exception e)
        {
            return BadRequest(e.Message);
        }
    }

    [HttpGet("createDispensario/{idBita}")]
    public async Task<IActionResult> CreateDispensario(int idBita)
    {
        try
        {
            if (idBita <= 0)
            {
                return BadRequest("ERROR: datos nulos o inválidos, verifícalos");
            }

            var nomUser = GetNomUsuarioByHeader();
            int idEstacion = await _context.estacions
                .Where(e => e.email_cuenta == nomUser)
                .AsNoTracking()
                .Select(e => e.id)
                .FirstOrDefaultAsync();

            // Unlike CreateRecepcionDescargaProducto, no catalogue check runs before creation.
            var response = await _gestionServices.CreateDispensario(idEstacion, idBita);

            return Ok(response);
        }
        catch (Exception e)
        {
            return BadRequest(e.Message);
        }
    }

    [HttpPost("updateDispensario")]
    public async Task<IActionResult> UpdateDispensario([FromBody] JsonElement datosJson)
    {
        try
        {
            if (datosJson.ValueKind == JsonValueKind.Null)
            {
                return BadRequest("ERROR: datos nulos o inválidos, verifícalos");
            }

            var nomUser = GetNomUsuarioByHeader();
            int idEstacion = await _context.estacions
                .Where(e => e.email_cuenta == nomUser)
                .AsNoTracking()
                .Select(e => e.id)
                .FirstOrDefaultAsync();

            // The JSON comes first and the station second, matching the other JSON-driven updates.
            var response = await _gestionServices.UpdateDispensario(datosJson, idEstacion);

            return Ok(response);
        }
        catch (Exception e)
        {
            return BadRequest(e.Message);
        }
    }

    [HttpGet("getDispensario/{idReg}")]
    public async Task<IActionResult> GetDispensario(int idReg)
    {
        try
        {
            var nomUser = GetNomUsuarioByHeader();
            var idEstacion = await _context.estacions
                .Where(e => e.email_cuenta == nomUser)
                .AsNoTracking()
                .Select(e => e.id)
                .FirstOrDefaultAsync();

            // The order is station first, then record id, opposite to GetRecepcionDescargProducto.
            // No positive-id check is made, so 0 or negative ids reach the service.
            var resp = await _gestionServices.GetDispensarios(idEstacion, idReg);

            return Ok(resp);
        }
        catch (Exception e)
        {
            return BadRequest(e.Message);
        }
    }

    [HttpGet("getTablaDispensarios/{idBitacora}")]
    public async Task<IActionResult> GetTablaDispensarios(int idBitacora)
    {
        try
        {
            var nomUser = GetNomUsuarioByHeader();
            int idEstacion = await _context.estacions
                .Where(e => e.email_cuenta == nomUser)
                .AsNoTracking()
                .Select(e => e.id)
                .FirstOrDefaultAsync();

            // The order is log id first, then station, as in the other table queries. No
            // positive-id check is made.
            var resp = await _gestionServices.GetTablaDispensarios(idBitacora, idEstacion);

            return Ok(resp);
        }
        catch (Exception e)
        {
            return BadRequest(e.Message);
        }
    }

}
