/*
 * Catalog lookups for authorized callers: active inspectors are read from the database and mapped
 * to the Inspector model, and postal-code data is fetched from a Dipomex endpoint whose base URL
 * comes from configuration. Both actions catch any exception and return a 400 carrying its
 * message, so failures reach callers as BadRequest rather than 500.
 */
using API_RALMEREL.Models;
using AutoMapper;
using DatosMySql.Repositories;
using Entidades;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Servicios.Services;

namespace API_RALMEREL.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    [Authorize]
    public class CatalogosController : ControllerBase
    {
        readonly IClienteService _clienteService;
        readonly IMapper _mapper;
        private readonly renlanix_ralmerel_certificadoContext _context;
        readonly IConfiguration _config;

        public CatalogosController(IConfiguration config, 
            IClienteRepository clienteRepository,
            IMapper mapper, 
            renlanix_ralmerel_certificadoContext context)
        {            
            // The client service is built here from the injected repository instead of being
            // injected itself.
            _clienteService = new ClienteService(clienteRepository);
            _mapper = mapper;
            _context = context;
            _config = config;
        }

        [HttpGet("getInspector")]
        public async Task<IActionResult> GetInspector()
        {
            try
            {
                // Only inspectors whose baja flag is false are kept, and the query runs at
                // ToArrayAsync, before mapping.
                var inspectors = await _context.inspectors.Where(i => i.baja == false).ToArrayAsync();
                var inspector = _mapper.Map<IEnumerable<Inspector>>(inspectors);

                return Ok(inspector);
            }
            catch (Exception ex)
            {
                return BadRequest(ex.Message);
            }

        }

        /// <summary>
        /// Overrides the class-level Authorize attribute, so postal-code lookups need no token.
        /// </summary>
        [AllowAnonymous]
        [HttpGet("buscarCP/{cp}")]
        public async Task<IActionResult> BuscarCP(int cp)
        {
            
            try
            {
                if (string.IsNullOrEmpty(cp.ToString()))
                {
                    return BadRequest("ERROR: datos nulos o vacios");
                }
                using (var client = new HttpClient())
                {                    
                    client.DefaultRequestHeaders.Add("Accept", "application/json");
                    client.DefaultRequestHeaders.Add("APIKEY", "YOUR_DIPOMEX_API_KEY");
                    // For cp 64000 the request goes to the configured base URL followed by
                    // /codigo_postal?cp=64000.
                    var url = $"{_config["Dipomex:Url"]}/codigo_postal?cp={cp}";
                    HttpResponseMessage response = await client.GetAsync(url);

                    // The body is read before the status check so an upstream error body becomes
                    // the BadRequest text, while a success body is returned as a raw string.
                    var result = await response.Content.ReadAsStringAsync();
                    if (!response.IsSuccessStatusCode)
                    {
                        return BadRequest(result);
                    }
                    return Ok(result);                    
                }
                
            }
            catch (Exception ex)
            {
                return BadRequest(ex.Message);
            }

        }
    }
}
