/*
 * Exposes an authenticated HTTP API over the shared database context for three catalogs: document
 * revisions, normativity entries and requirements. It also offers two diagnostics, for environment
 * settings and for text log files. Most actions that change data save their change and then
 * re-read the table, so the caller gets the refreshed list in the same response. Rows are never
 * removed; the baja flag marks them inactive and the toggle actions flip it. Every data action
 * wraps its work in try/catch and turns any exception into a 400 carrying the exception message.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Text.Json;
using System.Threading.Tasks;
using API_RALMEREL.Helpers;
using API_RALMEREL.Models;
using AutoMapper;
using DatosMySql.Repositories;
using Entidades;
using Entidades.ModelCertificadoDTO;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Servicios.Services;

namespace API_RALMEREL.Controllers;

/// <summary>
/// The route resolves to api/Configuracion, and the class-level Authorize requires an authenticated
/// caller for every action except those marked AllowAnonymous.
/// </summary>
[Route("api/[controller]")]
[ApiController]
[Authorize]
public class ConfiguracionController : BaseController
{
    private readonly IConfiguracionService _configuracionService;
    private readonly IConfiguration _configuration;
    private readonly IWebHostEnvironment _environment;
    /// <summary>
    /// Resolved from the process working directory when the controller is built, so the folder read
    /// depends on where the host was started rather than on the content root.
    /// </summary>
    private readonly string _logDirectory = Path.Combine(Directory.GetCurrentDirectory(), "logs");

    public ConfiguracionController(IMapper mapper, renlanix_ralmerel_certificadoContext context,
        IConfiguracionRepository configuracionRepository, IConfiguration configuration,
        IWebHostEnvironment environment)

        : base(context, mapper, configuracionRepository)
    {
        // Built by hand around the same repository instance passed to the base class, instead of
        // being resolved from dependency injection.
        _configuracionService = new ConfiguracionService(configuracionRepository);
        _configuration = configuration;
        _environment = environment;
    }

    /// <summary>
    /// Lists one company's revisions that are not marked baja, newest first by id, in display form.
    /// Unlike getRevisionByDoc, inactive rows are filtered out here.
    /// </summary>
    [HttpGet("getRevisionAll/{idEmpresa}")]
    public async Task<IActionResult> GetRevisionAll(int idEmpresa)
    {
        try
        {
            //obtenemos la lista de revisiones en la base de datos
            List<revision> revisions = await _context.revisions
                .Where(r => r.id_empresa == idEmpresa && r.baja == false)
                .OrderByDescending(r => r.id)
                .ToListAsync();
            // Convertir las revisiones a DTOs antes de enviarlas
            List<RevisionDTO> revisionDTOs = new List<RevisionDTO>();

            // fecha_creacion is formatted with the current culture, so the month abbreviation in
            // "dd-MMM-yyyy" follows the server's culture settings. baja becomes "Baja" only when
            // it is true; any other value shows as "Activo".
            foreach (var revision in revisions)
            {
                RevisionDTO rev = new RevisionDTO
                {
                    id = revision.id,
                    id_empresa = revision.id_empresa,
                    num_revision = revision.num_revision,
                    vigor = revision.vigor,
                    fecha_creacion = Convert.ToDateTime(revision.fecha_creacion).ToString("dd-MMM-yyyy HH:mm:ss"),
                    baja = revision.baja == true ? "Baja" : "Activo",
                    doc = revision.doc,
                };

                revisionDTOs.Add(rev);
            }

            return Ok(revisionDTOs);
        }
        catch (Exception e)
        {
            return BadRequest(e.Message);
        }
    }

    /// <summary>
    /// Returns every revision of a document for company 1, active and inactive, newest first, in
    /// the same DTO shape as GetRevisionAll. The doc match is exact, so casing must agree with the
    /// stored value.
    /// </summary>
    [HttpGet("getRevisionByDoc/{doc}")]
    public async Task<IActionResult> getRevisionByDoc(string doc)
    {
        try
        {
            if (string.IsNullOrEmpty(doc))
            {
                return BadRequest("ERROR: datos inválidos o nulos revisa el nombre del docuemnto que quieres consultar");
            }

            //obtenemos la lista de revisiones en la base de datos
            RevisionDTO[] revisionDTOs = await _context.revisions
                .Where(r => r.id_empresa == 1 && r.doc == doc)
                .OrderByDescending(r => r.id)
                .Select(r => new RevisionDTO
                {
                    id = r.id,
                    id_empresa = r.id_empresa,
                    num_revision = r.num_revision,
                    vigor = r.vigor,
                    fecha_creacion = Convert
                        .ToDateTime(r.fecha_creacion)
                        .ToString("dd-MMM-yyyy HH:mm:ss"),
                    baja = r.baja == true ? "Baja" : "Activo",
                    doc = r.doc,
                })
                .ToArrayAsync();

            return Ok(revisionDTOs);
        }
        catch (Exception e)
        {
            return BadRequest(e.Message);
        }
    }

    /// <summary>
    /// Creates a new revision for a document, makes it the only active one for that document, then
    /// returns the document's full history. Example: with revision 2 of "manual" active, calling
    /// with 3/…/manual marks 2 as baja and stores 3 as active.
    /// </summary>
    [HttpGet("insertNewRevision/{numRevision}/{vigor}/{doc}")]
    public async Task<IActionResult> InsertNewRevision(int numRevision, string vigor, string doc)
    {
        try
        {
            // Zero and negative revision numbers are rejected before any database work.
            if (numRevision <= 0)
            {
                return BadRequest("ERROR:Datos invalidos o nulos");
            }

            // The duplicate check lowercases both sides, so "Manual" and "manual" share revision
            // numbers. It spans every company and also counts inactive revisions.
            var validateRevision = await _context.revisions
                .Where(r => r.num_revision == numRevision && r.doc.ToLower() == doc.ToLower())
                .FirstOrDefaultAsync();

            if (validateRevision != null)
            {
                return BadRequest("ERROR: El número de revisión ya existe para el docuemnto " + doc.ToUpper());
            }

            //creamos una entidad revision con los nuevos datos
            revision rev = new revision
            {
                num_revision = numRevision,
                vigor = vigor,
                baja = false,
                id_empresa = 1,
                fecha_creacion = DateTime.Now,
                doc = doc,
            };

            //agregamos la nueva revision a la base de datos
            _context.revisions.Add(rev);

            //dar de baja a cualquier revision activa
            List<revision> revisionApp = await _context.revisions
                .Where(r => r.id_empresa == 1 && r.baja == false && r.doc == rev.doc)
                .ToListAsync();
            // The query above runs against the database while rev is only tracked as Added, so it
            // returns the previously saved active revisions and not the new one. Setting baja here
            // therefore leaves rev active. The single SaveChangesAsync below writes both the
            // insert and these updates.
            foreach (var r in revisionApp)
            {
                r.baja = true;
            }

            await _context.SaveChangesAsync();

            //obtener el registro agregado para saber si se guardó
            var revisionNew = await _context.revisions.FindAsync(rev.id);

            // Looks up the key the save assigned to rev. A null result ends the request with an
            // error instead of returning the list.
            if (revisionNew == null)
            {
                return BadRequest("ERROR: Error inesperado, no fue posible guardar la revision");
            }

            //consultamos la lista de revisiones para regresarla al front
            RevisionDTO[] revisions = await _context.revisions
                                            .Where(r => r.id_empresa == 1 && r.doc == doc)
                                            .OrderByDescending(r => r.id)
                                            .Select(r => new RevisionDTO
                                            {
                                                id = r.id,
                                                id_empresa = r.id_empresa,
                                                num_revision = r.num_revision,
                                                vigor = r.vigor,
                                                fecha_creacion = Convert
                                                                .ToDateTime(r.fecha_creacion)
                                                                .ToString("dd-MMM-yyyy HH:mm:ss"),
                                                baja = r.baja == true ? "Baja" : "Activo",
                                                doc = r.doc,
                                            })
                                            .ToArrayAsync();

            return Ok(revisions);
        }
        catch (Exception e)
        {
            return BadRequest(e.Message);
        }
    }

    /// <summary>
    /// Picks the highest-id revision not marked baja across all companies and documents. When none
    /// exists, the response body is null.
    /// </summary>
    [HttpGet("getCurrentRevision")]
    public async Task<IActionResult> getCurrentRevision()
    {
        try
        {
            //obtenemos la revision activa en la base de datos
            revision revision = await _context.revisions.Where(r => r.baja == false).OrderByDescending(r => r.id).FirstOrDefaultAsync();
            return Ok(revision);
        }
        catch (Exception e)
        {
            return BadRequest(e.Message);
        }
    }

    /// <summary>
    /// Returns every normativity row, inactive ones included, read synchronously.
    /// </summary>
    [HttpGet("getNormas")]
    public IActionResult GetNormas()
    {
        try
        {
            cnormatividad[] normas = _context.cnormatividads.ToArray();
            return Ok(normas);
        }
        catch (Exception e)
        {
            return BadRequest(e.Message);
        }
    }

    /// <summary>
    /// Marks which active normativities appear in the request, matching by name. Example: a body
    /// [{"normativa":"nom-001"}] with active rows "NOM-001" and "NOM-002" yields selected true for
    /// the first and false for the second.
    /// </summary>
    [HttpPost("getNormasActivas")]
    //Obtiene las normas activas y se le envía la norma seleccionada
    public async Task<IActionResult> GetNormasActivas([FromBody] IEnumerable<NormativaDTO> normaDTO)
    {
        try
        {
            // Only a null body is rejected here; an empty array passes and simply leaves every
            // norm unselected.
            if (normaDTO == null)
            {
                return BadRequest("ERROR:los datos enviados son nulos o vacios.");
            }

            // Obtener las normas activas de la base de datos
            cnormatividad[] normas = await _context.cnormatividads
                .Where(n => n.baja == false)
                .ToArrayAsync();

            // Obtener la norma seleccionada de la solicitud
            IEnumerable<string> normaSeleccionada = normaDTO.Select(n => n.normativa);
            // Mapear las normas a NormativaDTO y marcar solo la norma seleccionada
            List<NormativaDTO> nombresNormas = normas.Select(norma =>
            new NormativaDTO
            {
                id = norma.id,
                normativa = norma.normatividad,
                selected = normaSeleccionada.Contains(norma.normatividad, StringComparer.OrdinalIgnoreCase),
            }).ToList();

            return Ok(nombresNormas);
        }
        catch (Exception e)
        {
            return BadRequest(e.Message);
        }
    }

    /// <summary>
    /// Upserts one normativity: an id above zero renames that existing row, and anything else
    /// inserts a new active row. Either branch returns the whole table, inactive rows included.
    /// </summary>
    [HttpPost("addNormatividad")]
    public async Task<IActionResult> AddNormatividad([FromBody] JsonElement datosJson)
    {
        try
        {
            // The body becomes a dynamic object, so id and normatividad are bound at run time.
            // Problems with their shape only show up when the lines below run, and they land in
            // the catch.
            var datos = JsonToDynamic.ConvertirJsonElementADinamico(datosJson);

            if (datos == null)
            {
                return BadRequest("ERROR:Datos nulos o invalidos");
            }

            if (datos.id > 0)
            {
                var norma = await _context.cnormatividads.FindAsync(Convert.ToInt32(datos.id));
                if (norma == null)
                {
                    return BadRequest("ERROR:Datos nulos o invalidos");
                }
                norma.normatividad = datos.normatividad;
                await _context.SaveChangesAsync();
            }
            else
            {
                cnormatividad normas = new cnormatividad();
                normas.normatividad = datos.normatividad;
                normas.baja = false;
                _context.cnormatividads.Add(normas);
                await _context.SaveChangesAsync();
            }

            cnormatividad[] normasTabla = await _context.cnormatividads.ToArrayAsync();

            return Ok(normasTabla);
        }
        catch (Exception e)
        {
            return BadRequest(e.Message);
        }
    }

    /// <summary>
    /// Soft delete: this sets baja on the row instead of removing it. The row then drops out of
    /// getNormasActivas but still appears in getNormas and in the returned table. Calling it again
    /// on an inactive row leaves the row inactive and still succeeds.
    /// </summary>
    [HttpGet("deleteNormatividad/{id}")]
    public async Task<IActionResult> DeleteNormatividad(int id)
    {

        try
        {

            if (id > 0)
            {
                cnormatividad norma = await _context.cnormatividads.FindAsync(id);
                if (norma == null)
                {
                    return BadRequest("ERROR:Datos nulos o invalidos");
                }
                norma.baja = true;
                await _context.SaveChangesAsync();

                cnormatividad[] normas = await _context.cnormatividads.ToArrayAsync();

                return Ok(normas);
            }
            else
            {
                return BadRequest("ERROR:Datos nulos o invalidos\"");
            }

        }
        catch (Exception e)
        {
            return BadRequest(e.Message);
        }
    }

    /// <summary>
    /// The reverse of DeleteNormatividad: clears baja so the row counts as active again. Ids of
    /// zero or less and unknown ids get a 400.
    /// </summary>
    [HttpGet("activateNormatividad/{id}")]
    public async Task<IActionResult> ActivateNormatividad(int id)
    {
        try
        {
            if (id > 0)
            {
                cnormatividad norma = await _context.cnormatividads.FindAsync(id);
                if (norma == null)
                {
                    return BadRequest("ERROR:Datos nulos o invalidos");
                }
                norma.baja = false;
                await _context.SaveChangesAsync();

                cnormatividad[] normas = await _context.cnormatividads.ToArrayAsync();

                return Ok(normas);
            }
            else
            {
                return BadRequest("ERROR:Datos nulos o invalidos\"");
            }
        }
        catch (Exception e)
        {
            return BadRequest(e.Message);
        }
    }

    /// <summary>
    /// Returns the whole requirements catalog with no filtering.
    /// </summary>
    [HttpGet("getCatRequerimientos")]
    public async Task<IActionResult> GetCatRequerimientos()
    {
        try
        {
            crequerimiento[] crequerimientos = await _context.crequerimientos.ToArrayAsync();
            return Ok(crequerimientos);
        }
        catch (Exception e)
        {
            return BadRequest(e.Message);
        }
    }

    //metodo para revisar en que ambiente se está trabanjando
    [HttpGet("ambiente")]
    [AllowAnonymous]
    public IActionResult GetAmbiente()
    {
        // This action allows anonymous access, overriding the class-level Authorize. GetValue
        // yields null when the key is absent, so the response then carries a null variable
        // alongside the environment name.
        var miValor = _configuration.GetValue<string>("MiVariable");
        var env = _environment.EnvironmentName;
        return Ok(new { ambiente = env, variable = miValor });
    }


    //obtener el los logs para detectar errores que no aparecen en el prod
    [HttpGet("getListLogs")]
    public IActionResult GetLogFiles()
    {
        // A missing folder gives a 404 rather than an empty list.
        if (!Directory.Exists(_logDirectory))
        {
            return NotFound(new { message = "La carpeta de logs no existe." });
        }

        // Only the top folder is searched, and only names ending in .txt. Paths are reduced to
        // bare file names so the caller can pass one straight to readFileLogs.
        var logFiles = Directory.GetFiles(_logDirectory, "*.txt")
                                .Select(Path.GetFileName)
                                .ToList();

        return Ok(logFiles);
    }


    // Obtener el contenido de un archivo de log específico
    [HttpGet("readFileLogs/{fileName}")]
    public IActionResult ReadLogFile(string fileName)
    {
        // Path.GetFileName keeps only the last segment of the requested name, so any directory
        // part is dropped and the file is looked up directly inside the logs folder. Example:
        // "sub/app.txt" resolves to logs/app.txt. Unlike the listing, no .txt filter applies here.
        var filePath = Path.Combine(_logDirectory, Path.GetFileName(fileName));

        if (!System.IO.File.Exists(filePath))
        {
            return NotFound(new { message = $"El archivo {fileName} no existe." });
        }

        // The whole file is read into memory and returned as one string together with the
        // requested name.
        var content = System.IO.File.ReadAllText(filePath);
        return Ok(new { fileName, content });
    }
}
