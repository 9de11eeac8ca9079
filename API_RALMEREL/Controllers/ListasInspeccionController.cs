/*
 * Exposes authenticated HTTP endpoints for inspection lists of type A, B or C attached to a
 * service request (solicitud). They cover creating and editing the list header, saving answers,
 * finalizing, and building the data used to print a PDF. Header checks and all writes go straight
 * through the Entity Framework context inherited from BaseController, while section answer reads
 * and PDF data come from the lists service. A list moves through status text as it is created,
 * filled, finalized and printed, and PDF data is served only after updateFinalizarLista has set
 * its finalizada flag.
 */
using API_RALMEREL.Models;
using AutoMapper;
using BCrypt.Net;
using DatosMySql.Repositories;
using Entidades;
using Entidades.ModelCertificadoDTO;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using MimeKit;
using Servicios.Services;

namespace API_RALMEREL.Controllers
{
    /// <summary>
    /// Routes resolve to api/ListasInspeccion/..., and the class-level Authorize attribute applies
    /// to every action below, so each endpoint requires an authenticated caller. The base
    /// controller supplies _context, _mapper and the user, revision and status helpers used here.
    /// </summary>
    [Route("api/[controller]")]
    [ApiController] 
    [Authorize]
    public class ListasInspeccionController: BaseController
    {
        /// <summary>
        /// Serves the section-filtered answer queries and the PDF payloads; every write in this
        /// controller goes through _context instead.
        /// </summary>
        private readonly IListasInspeccionService _listasService;
        /// <summary>
        /// The mapper, context and configuration repository are handed to the base controller; the
        /// lists repository is only used to build the service.
        /// </summary>
        public ListasInspeccionController(IMapper mapper, 
            renlanix_ralmerel_certificadoContext context, IListasInspeccionRepository _listasRepository
            , IConfiguracionRepository configuracionRepository) : base(context, mapper, configuracionRepository)
        {
            // The service is built here over the injected repository, so each controller instance
            // gets its own service object.
            _listasService =  new ListasInspeccionService(_listasRepository);
        }

        /// <summary>
        /// Creates the header record of a list after a chain of guards, each returning BadRequest
        /// with its own message. The guards reject a null body, a type A list with no contract or
        /// with a collection date before the contract date, an existing non-cancelled list of the
        /// same type for the request, and a request with no reception record. Any exception,
        /// including a failed save, is also returned as BadRequest with its message.
        /// </summary>
        [Route("createListaInspeccion")]
        [HttpPost]
        public async Task<IActionResult> CreateListaInspeccion([FromBody] ListaInspeccionNewDTO listaDTO)
        { 
            try
            {
                if (listaDTO == null)
                {
                    return BadRequest("ERROR: Completa el formulario antes de continuar, Selecciona una de las opciones que se indican");
                }
                // The user name is read from the request headers, and the user row is loaded so
                // its nombre can be stamped as the last modifier.
                var usuario = GetNomUsuarioByHeader();
                var user = await GetUsuario(usuario);

                // Only type A is tied to the contract date; types B and C skip this check.
                if (listaDTO.tipo_lista =="A")
                {
                    var _contrato = await _context.contrato_servicios.AsNoTracking().Where(s => s.id_solicitud == listaDTO.id_solicitud).FirstOrDefaultAsync();
                    if (_contrato == null)
                    {
                        return BadRequest("ERROR: No se encontró el Contrato de la orden de servicio, verifica los datos.");
                    }
                    // DateOnly.FromDateTime drops the time of day and the test is strictly less
                    // than. A collection on the same day as the contract passes, and one a day
                    // earlier is rejected whatever the hour.
                    if(DateOnly.FromDateTime(listaDTO.fecha_recopila) < _contrato.fecha_contrato)
                    {
                        return BadRequest("ERROR:La fecha de recopilacion debe ser mayor a la fecha de contrato");
                    }
                }

                // Cancelled lists are ignored, so a request can get a new list of a type whose
                // previous list was cancelled. The request navigation is included only so the
                // error message can show num_orden_servicio.
                var _lista = await _context.listas_inspeccions.AsNoTracking().Include(l => l.id_solicitudNavigation).Where(l => l.id_solicitud == listaDTO.id_solicitud && l.tipo_lista == listaDTO.tipo_lista && l.cancelado == false).FirstOrDefaultAsync();
                if (_lista != null)
                {
                    return BadRequest($"ERROR:Ya existe una lista {_lista.tipo_lista} creada para el Numero de Solicitud de Servicio {_lista.id_solicitudNavigation.num_orden_servicio} verifica los datos.");
                }

                // A list can only be created for a request whose reception record (acta) already
                // exists.
                var _acta = await _context.acta_recepcions.Where(a => a.id_solicitud == listaDTO.id_solicitud).FirstOrDefaultAsync();
                if (_acta == null)
                {
                    return BadRequest("ERROR: No es posible crear la lista de inspeccion por que falta crear el Acta de Recepción.");
                }

                // The current revision is looked up by a key built from the type, so type "B"
                // gives "LISTA_B". Its id is stored on the list to record which form revision the
                // list was created under.
                var _revision = await GetRevisionVigente("LISTA_" + listaDTO.tipo_lista);

                // Both timestamps use server local time. finalizada is not set here, so PDF
                // generation stays blocked until updateFinalizarLista runs.
                listas_inspeccion lista = new listas_inspeccion()
                {
                    id_empresa = 1,
                    id_solicitud = listaDTO.id_solicitud,
                    tipo_lista = listaDTO.tipo_lista,
                    fecha_creacion = DateTime.Now,
                    fecha_recopila = listaDTO.fecha_recopila,
                    fecha_eval_sitio = listaDTO.fecha_eval_sitio,
                    persona_atiende = listaDTO.persona_atiende,
                    cancelado = false,
                    inspector_medicion = listaDTO.inspector_medicion,
                    inspector_informaticos = listaDTO.inspector_informaticos,
                    observaciones_generales = listaDTO.observaciones_generales,
                    status = "Lista Creada, pero no se ha comenzado el llenado.",
                    fecha_ultima_modificacion = DateTime.Now,
                    usuario_ultima_modificacion = user.nombre,
                    id_revision = _revision.id
                };
                _context.listas_inspeccions.Add(lista);
                // After the save, EF fills lista.id with the key generated by the database, which
                // the lookup below relies on.
                await _context.SaveChangesAsync();

                // FindAsync first checks entities the context already tracks, so this normally
                // returns the same instance that was just saved, without a new query.
                var _listaInspeccion = await _context.listas_inspeccions.FindAsync(lista.id);
                if (_listaInspeccion == null)
                {
                    return BadRequest("ERROR:no fue posible guardar los datos");
                }

                return Ok(_listaInspeccion);
            }
            catch (Exception ex)
            {
                return BadRequest(ex.Message);
            }
        }

        /// <summary>
        /// Edits the header fields of the non-cancelled list that matches the request and type in
        /// the body. The type and request are only used to find the row and are never changed.
        /// </summary>
        [Route("updateListaInspeccion")]
        [HttpPost]
        public async Task<IActionResult> UpdateListaInspeccion([FromBody] ListaInspeccionNewDTO listaDTO)
        {
            try
            {
                if (listaDTO == null)
                {
                    return BadRequest("ERROR: Completa el formulario antes de continuar, Selecciona una de las opciones que se indican");
                }
                var usuario = GetNomUsuarioByHeader();
                var user = await GetUsuario(usuario);

                // Applies the same contract-date rule as creation, so an edit cannot move a type A
                // collection date before the contract.
                if(listaDTO.tipo_lista == "A") {
                    var _contrato = await _context.contrato_servicios.AsNoTracking().Where(s => s.id_solicitud == listaDTO.id_solicitud).FirstOrDefaultAsync();
                    if (_contrato == null)
                    {
                        return BadRequest("ERROR: No se encontró el Contrato de la orden de servicio, verifica los datos.");
                    }
                    if (DateOnly.FromDateTime(listaDTO.fecha_recopila) < _contrato.fecha_contrato)
                    {
                        return BadRequest("ERROR:La fecha de recopilacion debe ser mayor a la fecha de contrato");
                    }
                }

                // This query is tracked (no AsNoTracking), so the change tracker detects the
                // assignments below and SaveChangesAsync writes them. If no list matches, _lista
                // is null, the first assignment throws, and the catch returns BadRequest.
                var _lista = await _context.listas_inspeccions.Where(l => l.id_solicitud == listaDTO.id_solicitud && l.tipo_lista == listaDTO.tipo_lista && l.cancelado == false).FirstOrDefaultAsync();
                _lista.fecha_recopila = listaDTO.fecha_recopila;
                _lista.fecha_eval_sitio = listaDTO.fecha_eval_sitio;
                _lista.persona_atiende = listaDTO.persona_atiende;
                _lista.inspector_medicion = listaDTO.inspector_medicion;
                _lista.inspector_informaticos = listaDTO.inspector_informaticos;
                _lista.observaciones_generales = listaDTO.observaciones_generales;
                _lista.fecha_ultima_modificacion = DateTime.Now;
                _lista.usuario_ultima_modificacion = user.nombre;
                // Only the columns that were actually changed are sent, because the entity was
                // loaded in this same context.
                await _context.SaveChangesAsync();

                return Ok(_lista);
            }
            catch (Exception ex)
            {
                return BadRequest(ex.Message);
            }
        }

        /// <summary>
        /// Despite its name, returns every non-cancelled list of the request, of any type, ordered
        /// by tipo_lista so A comes before B and C. Each list carries its request navigation and
        /// its lista_a_respuesta rows.
        /// </summary>
        [Route("getListaABySolicitud/{idSolicitud}")]
        [HttpGet]
        public async Task<IActionResult> GetListaABySolicitud(int idSolicitud)
        {
            try
            { 
                if (string.IsNullOrEmpty(idSolicitud.ToString()))
                {
                    return BadRequest("ERRROR:Datos inválidos, nulos o vacios");
                }

               
                // AsNoTracking is enough here because the result is only serialized and never
                // saved.
                var _listas = await _context.listas_inspeccions.AsNoTracking()
                    .Include(l => l.id_solicitudNavigation)
                    .Include(l => l.lista_a_respuesta)
                    .Where(l => l.id_solicitud == idSolicitud && l.cancelado == false).OrderBy(l => l.tipo_lista)
                    .ToArrayAsync();

                return Ok(_listas);
            }
            catch (Exception ex)
            {
                return BadRequest(ex.Message);
            }

        }

        /// <summary>
        /// Returns the data needed to render a finalized list as a PDF. The tipoLista segment picks
        /// a pair of service calls, header data first and then the answers, which are merged into
        /// arrayRespuestas. Unfinished lists are refused, and any type other than A, B or C ends
        /// with the type error.
        /// </summary>
        [Route("getListaByPDF/{idSolicitud}/{idLista}/{tipoLista}")]
        [HttpGet]
        public async Task<IActionResult> GetListaByPDF(int idSolicitud, int idLista, string tipolista)
        {
            try
            {
                var usuario = GetNomUsuarioByHeader();
                var user = await GetUsuario(usuario);

                // FindAsync returns a tracked entity, so the status change in the type A branch is
                // saved by the SaveChangesAsync that follows it. An unknown idLista gives null,
                // reading finalizada then throws, and the catch handles it.
                var lista = await _context.listas_inspeccions.FindAsync(idLista);

                if (lista.finalizada == true)
                {
                    if (tipolista == "A")
                    {
                        // A null header result means the service found no data for this request
                        // and list pair, and the answers are not fetched.
                        var resp = await _listasService.GetListaAByPDF(idSolicitud, idLista);
                        if (resp == null)
                        {
                            return BadRequest($"ERROR:No se encontraron datos de la lista, con el numero idSolicitud:{idSolicitud}");
                        }
                        var _respuestas = await _listasService.GetListaARespuestasByPDF(idLista);
                        resp.arrayRespuestas = _respuestas.ToArray();
                        // Only the type A branch records the printing user's nom_usuario in the
                        // status; B and C return their data without changing the list.
                        lista.status = "Lista Finalizada y Ya se generó el PDF. Ultima impresión por el usuario: " + user.nom_usuario + ".";
                        await _context.SaveChangesAsync();
                        return Ok(resp);
                    }
                    else if (tipolista == "B")
                    {
                        var resp = await _listasService.GetListaB_ByPDF(idSolicitud, idLista);
                        if (resp == null)
                        {
                            return BadRequest($"ERROR:No se encontraron datos de la lista, con el numero idSolicitud:{idSolicitud}");
                        }
                        var _respuestas = await _listasService.GetListaB_RespuestasByPDF(idLista);
                        resp.arrayRespuestas = _respuestas;
                        return Ok(resp);
                    }
                    else if (tipolista == "C")
                    {
                        var resp = await _listasService.GetListaC_ByPDF(idSolicitud, idLista);
                        if (resp == null)
                        {
                            return BadRequest($"ERROR:No se encontraron datos de la lista, con el numero idSolicitud:{idSolicitud}");
                        }
                        var _respuestas = await _listasService.GetListaC_RespuestasByPDF(idLista);
                        resp.arrayRespuestas = _respuestas;
                        return Ok(resp);

                    }
                    return BadRequest("ERROR: No fue posible encontrar el tipo de Lista, ");
                }
                else
                {
                    return BadRequest("Para poder imprimir debes terminar de contestar toda la lista, finaliza la lista para visualizar el PDF");
                }
            }
            catch (Exception ex)
            {
                return BadRequest(ex.Message);
            }

        }

        /// <summary>
        /// Marks a list as finalized, which unlocks getListaByPDF. Calling it again on a finalized
        /// list returns Ok without writing, and ids of zero or less are rejected before any query.
        /// </summary>
        [Route("updateFinalizarLista/{idLista}")]
        [HttpGet]
        public async Task<IActionResult> UpdateFinalizarLista(int idLista)
        {
            try {
                if (idLista > 0)
                {
                    // The entity is tracked, so the status and flag set below are saved together
                    // by the one SaveChangesAsync.
                    var lista = await _context.listas_inspeccions.FindAsync(idLista);
                    if (lista.finalizada == true)
                    {
                        return Ok("Lista Finalizada y Guardados Los cambios, ya puedes generar el PDF");
                    }
                    else {
                        lista.status = "Lista Finalizada, aun no se imprime.";
                        lista.finalizada = true;
                        await _context.SaveChangesAsync();
                        return Ok("Lista Finalizada, ya puedes generar el PDF");
                    }                    
                }else
                {
                    return BadRequest("ERROR: No fue posible localizar la lista, datos inválidos");
                }
            }catch(Exception ex)
            {
                return BadRequest(ex.Message);
            }
        }

        /// <summary>
        /// Sets the printed status through the base controller's UpdateStatusLista helper, which
        /// signals success with the string "OK". Any other string is the helper's error message and
        /// is returned as BadRequest.
        /// </summary>
        [Route("updateImprimirLista/{idLista}")]
        [HttpGet]
        public async Task<IActionResult> UpdateImprimirLista(int idLista)
        {
            try
            {
                var result = await UpdateStatusLista("Lista Finalizada y Ya se generó el PDF.", idLista);
                if (result == "OK")
                {
                    return Ok("OK");
                } else
                {
                    return BadRequest(result);
                }
            }
            catch (Exception ex)
            {
                return BadRequest(ex.Message);
            }
        }

        //Lista_A

        [Route("insertListaAtoArray")]
        [HttpPost]
        public async Task<IActionResult> InsertListaAtoArray([FromBody] List<ListaA_Respuesta> respuestas)
        {
            // Inserts one new answer row per item for list A and saves them all with one
            // SaveChangesAsync, so they are written together or the exception comes back as
            // BadRequest. Existing answers are not checked; updateListaAtoArray is the endpoint
            // that updates rows in place.
            try
            {
                int idLista = 0;
                // An empty array is rejected. A null body makes Count throw, and the catch turns
                // that into BadRequest.
                if (respuestas.Count() == 0)
                {
                    return BadRequest("ERROR: Completa el formulario antes de continuar, Selecciona una de las opciones que se indican");
                }

                foreach (var p in respuestas)
                {
                    var _respuesta = new lista_a_respuesta();
                    _respuesta.respuesta = p.respuesta;
                    _respuesta.id_pregunta_a = p.id_pregunta_a;
                    _respuesta.descripcion = p.descripcion;
                    _respuesta.id_lista_inspeccion = p.id_lista_inspeccion;
                    // idLista ends up as the last item's list id. With items for lists 7, 7 and 9,
                    // only list 9 gets the status update below, so the items are expected to share
                    // one list.
                    idLista = p.id_lista_inspeccion;
                    _context.lista_a_respuestas.Add(_respuesta);
                }
                await _context.SaveChangesAsync();

                // Runs after the answers are saved, so when the status update fails the answers
                // stay stored, as the message below tells the caller.
                var result = await UpdateStatusLista("Lista Creada. En proceso de llenado, Ninguna Impresion", idLista);
                if (result == "OK")
                {
                    return Ok("OK");
                } else
                {
                    return BadRequest("Lista Guardada, pero no se pudo actualizar el status. Verificalo.");
                }
                
            }
            catch (Exception ex)
            {
                return BadRequest(ex.Message);
            }
        }

        /// <summary>
        /// Upserts list A answers keyed by list id and question id: an existing row has its
        /// respuesta and descripcion overwritten, and a missing one is added. Unlike the insert
        /// endpoint, this leaves the list status unchanged.
        /// </summary>
        [Route("updateListaAtoArray")]
        [HttpPost]
        public async Task<IActionResult> UpdateListaAtoArray([FromBody] List<ListaA_Respuesta> respuestas)
        {
            try
            {
                if (respuestas.Count() == 0)
                {
                    return BadRequest("ERROR: Completa el formulario antes de continuar, Selecciona una de las opciones que se indican");
                }

                foreach (var respuesta in respuestas)
                {
                    // Each lookup queries the database, which does not yet hold earlier pending
                    // additions. Two items with the same pair in one request therefore each add a
                    // row. Add returns an entry whose Entity is already tracked as Added, so the
                    // fields set next become part of the insert.
                    var _respuesta = await _context.lista_a_respuestas.Where(r => r.id_lista_inspeccion == respuesta.id_lista_inspeccion
                    && r.id_pregunta_a == respuesta.id_pregunta_a).FirstOrDefaultAsync()
                    ?? _context.lista_a_respuestas.Add(new lista_a_respuesta { id_lista_inspeccion = respuesta.id_lista_inspeccion, id_pregunta_a = respuesta.id_pregunta_a }).Entity;
                    _respuesta.respuesta = respuesta.respuesta;
                    _respuesta.descripcion = respuesta.descripcion;
                }

                // One save writes every update and insert from the loop together.
                await _context.SaveChangesAsync();

                return Ok("OK");
            }
            catch (Exception ex)
            {
                return BadRequest(ex.Message);
            }
        }

        /// <summary>
        /// Returns the whole list A question catalog, mapped to ListaPreguntas by the injected
        /// AutoMapper; no filter or ordering is applied.
        /// </summary>
        [Route("getListaAPreguntas")]
        [HttpGet]
        public async Task<IActionResult> GetListaAPreguntas()
        {
            try
            {
                var _respuestas = await _context.clista_a_preguntas.ToArrayAsync();
                var listpreg = _mapper.Map<IEnumerable<ListaPreguntas>>(_respuestas);

                return Ok(listpreg);
            }catch(Exception ex)
            {
                return BadRequest(ex.Message);
            }
        }

        [Route("getListaARespuestasBySeccion/{idLista}/{idSeccion}")]
        [HttpGet]
        public async Task<IActionResult> GetListaARespuestas(int idLista, int idSeccion) 
        {
            try
            {
                // idLista is an int, so its string form always has at least one character.
                if (String.IsNullOrEmpty(idLista.ToString()))
                {
                    return BadRequest("ERROR: Datos inválidos, nulos o vacios");
                }

                // The service returns only the answers of this list that fall in the given
                // section.
                var resp = await _listasService.GetListaARespuestasBySeccion(idLista, idSeccion);

                return Ok(resp);
            }catch (Exception ex)
            {
                return BadRequest(ex.Message);
            }
        }

        //Lista_B

        [Route("getListaBPreguntas")]
        [HttpGet]
        public async Task<IActionResult> GetListaBPreguntas()
        {
            // Returns the whole list B question catalog, mapped to the same ListaPreguntas shape
            // used for A and C.
            try
            {
                var _respuestas = await _context.clista_b_preguntas.ToArrayAsync();
                var listpreg = _mapper.Map<IEnumerable<ListaPreguntas>>(_respuestas);

                return Ok(listpreg);
            }
            catch (Exception ex)
            {
                return BadRequest(ex.Message);
            }
        }

        /// <summary>
        /// Inserts list B answers the same way as the list A insert, and also stores documentos for
        /// each answer.
        /// </summary>
        [Route("insertListaBtoArray")]
        [HttpPost]
        public async Task<IActionResult> InsertListaBtoArray([FromBody] List<ListaB_Respuesta> respuestas)
        {
            try
            {

                int idLista = 0;
                if (respuestas.Count() == 0)
                {
                    return BadRequest("ERROR: Completa el formulario antes de continuar, Selecciona una de las opciones que se indican");
                }

                foreach (var p in respuestas)
                {
                    var _respuesta = new lista_b_respuesta();
                    _respuesta.respuesta = p.respuesta;
                    // The DTO's id_pregunta maps to the id_pregunta_b column.
                    _respuesta.id_pregunta_b = p.id_pregunta;
                    _respuesta.descripcion = p.descripcion;
                    _respuesta.documentos = p.documentos;
                    _respuesta.id_lista_inspeccion = p.id_lista_inspeccion;
                    // As with list A, only the last item's list id receives the status update.
                    idLista = p.id_lista_inspeccion;
                    _context.lista_b_respuestas.Add(_respuesta);
                }
                await _context.SaveChangesAsync();

                // The answers are already saved when this runs, so a failed status update does not
                // undo them.
                var result = await UpdateStatusLista("Lista Creada. En proceso de llenado, Ninguna Impresion", idLista);
                if (result == "OK")
                {
                    return Ok("OK");
                }
                else
                {
                    return BadRequest("Lista Guardada, pero no se pudo actualizar el status. Verificalo.");
                }

            }
            catch (Exception ex)
            {
                return BadRequest(ex.Message);
            }
        }

        /// <summary>
        /// Upserts list B answers by list id and id_pregunta_b, overwriting respuesta, descripcion
        /// and documentos; the list status is not touched.
        /// </summary>
        [Route("updateListaBtoArray")]
        [HttpPost]
        public async Task<IActionResult> UpdateListaBtoArray([FromBody] List<ListaB_Respuesta> respuestas)
        {
            try
            {
                if (respuestas.Count() == 0)
                {
                    return BadRequest("ERROR: Completa el formulario antes de continuar, Selecciona una de las opciones que se indican");
                }

                foreach (var respuesta in respuestas)
                {
                    // Rows already in the database are updated in place. Pairs that are missing,
                    // or repeated within the request, are each added as new tracked rows.
                    var _respuesta = await _context.lista_b_respuestas.Where(r => r.id_lista_inspeccion == respuesta.id_lista_inspeccion
                    && r.id_pregunta_b == respuesta.id_pregunta).FirstOrDefaultAsync()
                    ?? _context.lista_b_respuestas.Add(new lista_b_respuesta { id_lista_inspeccion = respuesta.id_lista_inspeccion, id_pregunta_b = respuesta.id_pregunta }).Entity;
                    _respuesta.respuesta = respuesta.respuesta;
                    _respuesta.descripcion = respuesta.descripcion;
                    _respuesta.documentos = respuesta.documentos;
                }

                // One save commits every update and insert from the loop.
                await _context.SaveChangesAsync();

                return Ok("OK");
            }
            catch (Exception ex)
            {
                return BadRequest(ex.Message);
            }
        }

        /// <summary>
        /// Returns the answers of one list B for a section, as built by the service.
        /// </summary>
        [Route("getListaBRespuestasBySeccion/{idLista}/{idSeccion}")]
        [HttpGet]
        public async Task<IActionResult> GetListaBRespuestas(int idLista, int idSeccion)
        {
            try
            {
                if (String.IsNullOrEmpty(idLista.ToString()))
                {
                    return BadRequest("ERROR: Datos inválidos, nulos o vacios");
                }
                var resp = await _listasService.GetListaBRespuestasBySeccion(idLista, idSeccion);

                return Ok(resp);
            }
            catch (Exception ex)
            {
                return BadRequest(ex.Message);
            }
        }


        //Lista_C

        [Route("getListaCPreguntas")]
        [HttpGet]
        public async Task<IActionResult> GetListaC_Preguntas()
        {
            // Returns the whole list C question catalog in the shared ListaPreguntas shape.
            try
            {
                var _respuestas = await _context.clista_c_preguntas.ToArrayAsync();
                var listpreg = _mapper.Map<IEnumerable<ListaPreguntas>>(_respuestas);

                return Ok(listpreg);
            }
            catch (Exception ex)
            {
                return BadRequest(ex.Message);
            }
        }

        /// <summary>
        /// Inserts list C answers with documentos, following the same flow as the list B insert:
        /// one save, then a status update for the last item's list.
        /// </summary>
        [Route("insertListaCtoArray")]
        [HttpPost]
        public async Task<IActionResult> InsertListaC_toArray([FromBody] List<ListaC_Respuesta> respuestas)
        {
            try
            {
                int idLista = 0;
                if (respuestas.Count() == 0)
                {
                    return BadRequest("ERROR: Completa el formulario antes de continuar, Selecciona una de las opciones que se indican");
                }

                foreach (var p in respuestas)
                {
                    var _respuesta = new lista_c_respuesta();
                    _respuesta.respuesta = p.respuesta;
                    // The DTO's id_pregunta maps to the id_pregunta_c column.
                    _respuesta.id_pregunta_c = p.id_pregunta;
                    _respuesta.descripcion = p.descripcion;
                    _respuesta.documentos = p.documentos;
                    _respuesta.id_lista_inspeccion = p.id_lista_inspeccion;
                    // As in the other inserts, items for several lists would update the status of
                    // the last one only.
                    idLista = p.id_lista_inspeccion;
                    _context.lista_c_respuestas.Add(_respuesta);
                }
                await _context.SaveChangesAsync();

                var result = await UpdateStatusLista("Lista Creada. En proceso de llenado, Ninguna Impresion", idLista);
                if (result == "OK")
                {
                    return Ok("OK");
                }
                else
                {
                    return BadRequest("Lista Guardada, pero no se pudo actualizar el status. Verificalo.");
                }
            }
            catch (Exception ex)
            {
                return BadRequest(ex.Message);
            }
        }

        /// <summary>
        /// Upserts list C answers keyed by list id and id_pregunta_c, overwriting respuesta,
        /// descripcion and documentos without changing the list status.
        /// </summary>
        [Route("updateListaCtoArray")]
        [HttpPost]
        public async Task<IActionResult> UpdateListaC_toArray([FromBody] List<ListaC_Respuesta> respuestas)
        {
            try
            {
                if (respuestas.Count() == 0)
                {
                    return BadRequest("ERROR: Completa el formulario antes de continuar, Selecciona una de las opciones que se indican");
                }

                foreach (var respuesta in respuestas)
                {
                    // Duplicate pairs in one request each add a row, because pending additions are
                    // not visible to this database query.
                    var _respuesta = await _context.lista_c_respuestas.Where(r => r.id_lista_inspeccion == respuesta.id_lista_inspeccion
                    && r.id_pregunta_c == respuesta.id_pregunta).FirstOrDefaultAsync()
                    ?? _context.lista_c_respuestas.Add(new lista_c_respuesta { id_lista_inspeccion = respuesta.id_lista_inspeccion, id_pregunta_c = respuesta.id_pregunta }).Entity;
                    _respuesta.respuesta = respuesta.respuesta;
                    _respuesta.descripcion = respuesta.descripcion;
                    _respuesta.documentos = respuesta.documentos;
                }

                // One save commits the whole batch; an exception skips it and returns BadRequest
                // with its message.
                await _context.SaveChangesAsync();

                return Ok("OK");
            }
            catch (Exception ex)
            {
                return BadRequest(ex.Message);
            }
        }

        /// <summary>
        /// Returns the answers of one list C for a section, as built by the service.
        /// </summary>
        [Route("getListaCRespuestasBySeccion/{idLista}/{idSeccion}")]
        [HttpGet]
        public async Task<IActionResult> GetListaC_Respuestas(int idLista, int idSeccion)
        {
            try
            {
                if (String.IsNullOrEmpty(idLista.ToString()))
                {
                    return BadRequest("ERROR: Datos inválidos, nulos o vacios");
                }
                var resp = await _listasService.GetListaC_RespuestasBySeccion(idLista, idSeccion);

                return Ok(resp);
            }
            catch (Exception ex)
            {
                return BadRequest(ex.Message);
            }
        }

    }
}
