/*
 * Tests for inspection lists of types A, B and C. The Orden helper seeds everything with SQL: a
 * new state for the shared station, an order, its contract, an optional reception act and, when
 * asked, one list per type with three fresh questions. The tests then call the ListasInspeccion
 * endpoints and read listas_inspeccion and the lista_x_respuestas tables. They check that a list
 * needs the act and a collection date no earlier than the contract, and that each type exists once
 * per order. They also check that answers are kept per question and read back per section, and
 * that the PDF needs a finalized list and updates its status.
 */
using System.Net;
using System.Net.Http.Json;
using System.Text.Json;
using Dapper;

namespace API_RALMEREL.Tests;

[Collection("api")]
public class ListasInspeccionTests(ApiFactory api)
{
    /// <summary>
    /// The shared route prefix; actions are appended to it, sometimes with the list type spliced
    /// into the name.
    /// </summary>
    const string Url = "api/ListasInspeccion/";

    // An order with its contract of 2026-06-01 (and reception act); with listas, its lists A, B, C and three questions each in sections 1, 1, 2.
    static async Task<(string cred, int idSol, string orden, Dictionary<string, int> listas, Dictionary<string, string[]> preg)> Orden(bool listas = false, bool acta = true)
    {
        var (cred, _, idEstacion) = await ApiFactory.DatosBase();
        using var db = ApiFactory.Db();
        var (estado, orden) = (ApiFactory.Unico("E"), ApiFactory.Unico("OS"));
        // A new state row is inserted and the fixture's station is moved to it, so every call
        // changes that shared station's state.
        await db.ExecuteAsync("INSERT INTO cestado (c_Estado, estado) VALUES (@estado, 'Querétaro'); UPDATE estacion SET estado = @estado WHERE id = @idEstacion", new { estado, idEstacion });
        // The order takes its company and revision from the first active SOLICITUD revision,
        // paired with the admin user through a cross join with LIMIT 1. LAST_INSERT_ID returns the
        // new id in the same batch.
        var idSol = await db.ExecuteScalarAsync<int>(@"INSERT INTO solicitud_servicio (id_empresa, num_orden_servicio, id_estacion, clave_inspector, fecha_solicitud, cancelado, id_usuario, id_revision)
            SELECT r.id_empresa, @orden, @idEstacion, @cred, '2026-05-01', 0, u.id, r.id FROM revision r, usuario u WHERE r.doc = 'SOLICITUD' AND u.nom_usuario = 'admin' LIMIT 1; SELECT LAST_INSERT_ID();", new { orden, idEstacion, cred });
        // The contract is dated one month after the order; the collection date of a list is
        // checked against it.
        await db.ExecuteAsync("INSERT INTO contrato_servicio (id_empresa, id_solicitud, fecha_creacion, fecha_contrato) SELECT id_empresa, id, NOW(), '2026-06-01' FROM solicitud_servicio WHERE id = @idSol", new { idSol });
        // When acta is false, no act is stored; list creation then fails, as the last test shows.
        if (acta) await db.ExecuteAsync(@"INSERT INTO acta_recepcion (id_empresa, id_solicitud, fecha_creacion, fecha_acta, inspector_medicion, inspector_informaticos)
            SELECT id_empresa, id, NOW(), '2026-06-01', @cred, @cred FROM solicitud_servicio WHERE id = @idSol", new { idSol, cred });
        var (ids, preg) = (new Dictionary<string, int>(), new Dictionary<string, string[]>());
        // With listas false the collection expression is empty, so both dictionaries come back
        // empty.
        foreach (var t in listas ? new[] { "A", "B", "C" } : [])
        {
            // Each list is tied to the active LISTA_A, LISTA_B or LISTA_C revision and dated one
            // day after the contract.
            ids[t] = await db.ExecuteScalarAsync<int>(@"INSERT INTO listas_inspeccion (id_empresa, id_solicitud, tipo_lista, fecha_creacion, fecha_recopila, inspector_medicion, inspector_informaticos, persona_atiende, id_revision)
                SELECT id_empresa, @idSol, @t, NOW(), '2026-06-02', @cred, @cred, 'Encargado', id FROM revision WHERE doc = CONCAT('LISTA_', @t) AND baja = 0 LIMIT 1; SELECT LAST_INSERT_ID();", new { idSol, t, cred });
            // The question ids are the fresh prefix plus 1, 2 and 3. They sort in that order,
            // which the later ordered checks rely on.
            var p = ApiFactory.Unico("P" + t);
            preg[t] = [p + "1", p + "2", p + "3"];
            // Dapper runs the insert once for each element. Index 0 and 1 go to section 1 and
            // index 2 to section 2, so section 1 holds two questions and section 2 one. The same
            // value is used for id, id_view and id_name.
            await db.ExecuteAsync($"INSERT INTO clista_{t.ToLower()}_preguntas (id, id_view, pregunta, seccion, id_name) VALUES (@id, @id, @pregunta, @seccion, @id)",
                preg[t].Select((id, i) => new { id, pregunta = $"¿Pregunta {i + 1}?", seccion = i < 2 ? 1 : 2 }));
        }
        return (cred, idSol, orden, ids, preg);
    }

    /// <summary>
    /// The request body has no list id, so create and update find the list by order and type. Both
    /// inspectors get the same credential.
    /// </summary>
    static object Lista(string cred, int idSol, string tipo, string fecha, string persona) => new { id_solicitud = idSol, tipo_lista = tipo, fecha_recopila = fecha,
        persona_atiende = persona, inspector_medicion = cred, inspector_informaticos = cred, observaciones_generales = "Sin observaciones" };

    [Fact]
    public async Task Las_listas_se_crean_actualizan_finalizan_e_imprimen()
    {
        var (cred, idSol, _, _, _) = await Orden();
        var client = await api.Login();
        // A collection date one day before the contract date is refused, and the message names the
        // collection date.
        var antes = await client.PostAsJsonAsync(Url + "createListaInspeccion", Lista(cred, idSol, "A", "2026-05-31", "Juan"));
        Assert.Equal(HttpStatusCode.BadRequest, antes.StatusCode);
        Assert.Contains("fecha de recopilacion", await antes.Content.ReadAsStringAsync());
        var ids = new Dictionary<string, int>();
        // B is created before A so that the listing test can show the sort order.
        foreach (var t in new[] { "B", "A" })
        {
            var resp = await client.PostAsJsonAsync(Url + "createListaInspeccion", Lista(cred, idSol, t, "2026-06-02", "Juan"));
            Assert.Equal(HttpStatusCode.OK, resp.StatusCode);
            var l = await resp.Content.ReadFromJsonAsync<JsonElement>();
            Assert.Equal(t, l.GetProperty("tipo_lista").GetString());
            ids[t] = l.GetProperty("id").GetInt32();
        }
        // The update changes the person and the date of list A, found through the order and the
        // type.
        var upd = await (await client.PostAsJsonAsync(Url + "updateListaInspeccion", Lista(cred, idSol, "A", "2026-06-03", "María"))).Content.ReadFromJsonAsync<JsonElement>();
        Assert.Equal("María", upd.GetProperty("persona_atiende").GetString());
        // The listing comes back ordered by type, A then B, though B was created first.
        var listas = await client.GetFromJsonAsync<JsonElement[]>($"{Url}getListaABySolicitud/{idSol}");
        Assert.Equal(["A", "B"], listas!.Select(l => l.GetProperty("tipo_lista").GetString()));
        Assert.Equal("María", listas[0].GetProperty("persona_atiende").GetString());
        // Finalizing answers with plain text rather than JSON.
        Assert.Equal("Lista Finalizada, ya puedes generar el PDF", await client.GetStringAsync($"{Url}updateFinalizarLista/{ids["A"]}"));
        Assert.Equal("OK", await client.GetStringAsync($"{Url}updateImprimirLista/{ids["A"]}"));

        using var db = ApiFactory.Db();
        // The stored rows are read back with their revision document, ordered by type.
        var guardadas = (await db.QueryAsync<(string tipo, string persona, DateTime fecha, bool fin, string status, string usuario, string doc)>(@"SELECT l.tipo_lista, l.persona_atiende, l.fecha_recopila,
            l.finalizada, l.status, l.usuario_ultima_modificacion, r.doc FROM listas_inspeccion l JOIN revision r ON r.id = l.id_revision WHERE l.id_solicitud = @idSol ORDER BY l.tipo_lista", new { idSol })).ToArray();
        // After the update, finalizing and printing, A holds the new date and person and is
        // finalized. It also holds the printed status, the modifying user's display name and its
        // LISTA_A revision.
        Assert.Equal(("A", "María", new DateTime(2026, 6, 3), true, "Lista Finalizada y Ya se generó el PDF.", "Administrador", "LISTA_A"), guardadas[0]);
        // B keeps its original person and is still unfinalized; the update of A did not touch it.
        Assert.Equal(("B", "Juan", false, "LISTA_B"), (guardadas[1].tipo, guardadas[1].persona, guardadas[1].fin, guardadas[1].doc));
        Assert.Equal(2, guardadas.Length);
    }

    [Fact]
    public async Task Las_respuestas_de_las_listas_A_B_C_se_guardan_cambian_y_se_leen_por_seccion()
    {
        var (_, _, _, listas, preg) = await Orden(true);
        var client = await api.Login();
        using var db = ApiFactory.Db();
        // An empty answer array is refused with 400; only the A endpoint is probed for this.
        Assert.Equal(HttpStatusCode.BadRequest, (await client.PostAsJsonAsync(Url + "insertListaAtoArray", Array.Empty<object>())).StatusCode);
        foreach (var t in new[] { "A", "B", "C" })
        {
            var catalogo = await client.GetFromJsonAsync<JsonElement[]>($"{Url}getLista{t}Preguntas");
            // The catalog is narrowed to this test's questions and sorted, so it must contain
            // exactly the three ids just inserted.
            Assert.Equal(preg[t], catalogo!.Select(p => p.GetProperty("id").GetString()).Where(preg[t].Contains).Order());
            // Resp sets both id_pregunta_a and id_pregunta, so one body shape fits list A, which
            // uses id_pregunta_a, and lists B and C, which use id_pregunta.
            object Resp(string p, int r) => new { id_pregunta_a = p, id_pregunta = p, respuesta = r, descripcion = $"Revisado {r}", documentos = $"Doc {r}", id_lista_inspeccion = listas[t] };
            var ins = await client.PostAsJsonAsync($"{Url}insertLista{t}toArray", preg[t].Select(p => Resp(p, 1)));
            Assert.Equal("OK", await ins.Content.ReadAsStringAsync());
            // Only the third answer is changed, from 1 to 0.
            var upd = await client.PostAsJsonAsync($"{Url}updateLista{t}toArray", new[] { Resp(preg[t][2], 0) });
            Assert.Equal("OK", await upd.Content.ReadAsStringAsync());
            var s1 = await client.GetFromJsonAsync<JsonElement[]>($"{Url}getLista{t}RespuestasBySeccion/{listas[t]}/1");
            var s2 = await client.GetFromJsonAsync<JsonElement[]>($"{Url}getLista{t}RespuestasBySeccion/{listas[t]}/2");
            // Section 1 has questions 1 and 2, both still answered 1.
            Assert.Equal([1, 1], s1!.Select(r => r.GetProperty("respuesta").GetInt32()));
            Assert.Equal(0, Assert.Single(s2!).GetProperty("respuesta").GetInt32());
            // The single answer in section 2 is the third question, read from the question field
            // that fits the type.
            Assert.Equal(preg[t][2], s2![0].GetProperty(t == "A" ? "id_pregunta_a" : "id_pregunta").GetString());

            // Rows ordered by question id put the changed third answer last: (1, 1, 0).
            var guardadas = await db.QueryAsync<(int, string)>($"SELECT respuesta, descripcion FROM lista_{t.ToLower()}_respuestas WHERE id_lista_inspeccion = @id ORDER BY id_pregunta_{t.ToLower()}", new { id = listas[t] });
            Assert.Equal([(1, "Revisado 1"), (1, "Revisado 1"), (0, "Revisado 0")], guardadas);
            // Saving and changing answers leaves the list's creation status as it was.
            Assert.Equal("Lista Creada. En proceso de llenado, Ninguna Impresion", await db.ExecuteScalarAsync<string>("SELECT status FROM listas_inspeccion WHERE id = @id", new { id = listas[t] }));
        }
    }

    [Fact]
    public async Task Los_datos_del_pdf_de_las_listas_A_B_C_llevan_la_orden_y_todas_sus_preguntas()
    {
        var (_, idSol, orden, listas, preg) = await Orden(true);
        using var db = ApiFactory.Db();
        // Only the first two questions get an answer. The UPDATE is in the same batch, so it runs
        // once per answer, setting finalizada on the list each time.
        foreach (var t in listas.Keys)
            await db.ExecuteAsync($"INSERT INTO lista_{t.ToLower()}_respuestas (id_pregunta_{t.ToLower()}, respuesta, descripcion, id_lista_inspeccion) VALUES (@p, 1, 'Cumple', @id); UPDATE listas_inspeccion SET finalizada = 1 WHERE id = @id",
                preg[t][..2].Select(p => new { p, id = listas[t] }));
        var client = await api.Login();
        // A type outside A, B and C is refused with 400.
        var otro = await client.GetAsync($"{Url}getListaByPDF/{idSol}/{listas["A"]}/D");
        Assert.Equal(HttpStatusCode.BadRequest, otro.StatusCode);
        foreach (var t in listas.Keys)
        {
            var pdf = await client.GetFromJsonAsync<JsonElement>($"{Url}getListaByPDF/{idSol}/{listas[t]}/{t}");
            Assert.Equal("lista" + t.ToLower(), pdf.GetProperty("reporte").GetString());
            Assert.Equal(orden, pdf.GetProperty("num_orden_servicio").GetString());
            Assert.Equal("Inspector de Prueba", pdf.GetProperty("inspector_medicion").GetString());
            Assert.Equal("Encargado", pdf.GetProperty("persona_atiende").GetString());
            Assert.Equal(3, pdf.GetProperty("revision").GetInt32());
            // Only this test's questions are kept; the reply also carries every other question in
            // the catalog.
            var resp = pdf.GetProperty("arrayRespuestas").EnumerateArray().Where(r => preg[t].Contains(r.GetProperty(t == "A" ? "id_pregunta_a" : "id_pregunta").GetString())).ToArray();
            // The PDF carries all three questions, the unanswered one included.
            Assert.Equal(["¿Pregunta 1?", "¿Pregunta 2?", "¿Pregunta 3?"], resp.Select(r => r.GetProperty("pregunta").GetString()));
            // The unanswered third question shows -1 in list A and JSON null in B and C; null
            // renders as an empty string through ToString, which gives "1,1,".
            Assert.Equal(t == "A" ? "1,1,-1" : "1,1,", string.Join(",", resp.Select(r => r.GetProperty("respuesta").ToString())));
        }
        // Generating the PDF of A records the printing user's login name in the status.
        Assert.Equal("Lista Finalizada y Ya se generó el PDF. Ultima impresión por el usuario: admin.",
            await db.ExecuteScalarAsync<string>("SELECT status FROM listas_inspeccion WHERE id = @id", new { id = listas["A"] }));
    }

    [Fact]
    public async Task Una_lista_no_se_repite_ni_se_crea_sin_acta_ni_se_imprime_sin_finalizar()
    {
        var (cred, idSol, _, listas, _) = await Orden(true);
        // A second order is seeded without a reception act.
        var (cred2, idSol2, _, _, _) = await Orden(acta: false);
        var client = await api.Login();
        // Type B already exists for this order, so a second one is refused.
        var repetida = await client.PostAsJsonAsync(Url + "createListaInspeccion", Lista(cred, idSol, "B", "2026-06-02", "Juan"));
        Assert.Contains("Ya existe una lista B", await repetida.Content.ReadAsStringAsync());
        var sinActa = await client.PostAsJsonAsync(Url + "createListaInspeccion", Lista(cred2, idSol2, "B", "2026-06-02", "Juan"));
        Assert.Contains("falta crear el Acta", await sinActa.Content.ReadAsStringAsync());
        // The seeded list B was never finalized, so its PDF is refused.
        var sinFin = await client.GetAsync($"{Url}getListaByPDF/{idSol}/{listas["B"]}/B");
        Assert.Contains("finaliza la lista", await sinFin.Content.ReadAsStringAsync());
        Assert.All([repetida, sinActa, sinFin], r => Assert.Equal(HttpStatusCode.BadRequest, r.StatusCode));
        using var db = ApiFactory.Db();
        // Only the seeded B list exists across both orders; none of the three refusals stored
        // anything.
        Assert.Equal(1, await db.ExecuteScalarAsync<int>("SELECT COUNT(*) FROM listas_inspeccion WHERE id_solicitud IN (@idSol, @idSol2) AND tipo_lista = 'B'", new { idSol, idSol2 }));
    }
}
