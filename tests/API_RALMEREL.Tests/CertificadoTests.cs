/*
 * Tests the certificate endpoints end to end against the database, with Dapper used both to seed
 * rows and to check the rows the API leaves behind. Orden inserts a service order by SQL,
 * optionally with its inspection list and reception act, then logs in. Crear posts a certificate
 * for that order, and Certificado chains Orden and Crear to hand back a ready certificate id. Each
 * test then works on one kind of sub-record (suppliers, equipment and programs, regulations,
 * compliance per requirement) or on the PDF data. Suppliers and equipment are checked as rows
 * flagged in baja, while regulations and compliance rows are checked as removed.
 */
using System.Net;
using System.Net.Http.Json;
using System.Text.Json;
using Dapper;

namespace API_RALMEREL.Tests;

/// <summary>
/// xUnit runs the tests of the collection named api one after another, not in parallel; the
/// ApiFactory arrives through the primary constructor and gives each test its logins and database
/// connections.
/// </summary>
[Collection("api")]
public class CertificadoTests(ApiFactory api)
{
    // An order with its list A (evaluated 2026-03-10) and its reception act, inserted by SQL.
    async Task<(HttpClient c, int sol, int est)> Orden(bool listas = true)
    {
        // Only the inspector credential and the station id are used here; the middle value is
        // discarded.
        var (cred, _, est) = await ApiFactory.DatosBase();
        using var db = ApiFactory.Db();
        // The INSERT and SELECT LAST_INSERT_ID() run as one batch on the same connection, so the
        // scalar is the id of this order. Company and revision come from the first revision row
        // whose doc is SOLICITUD, and the user is looked up by the name admin.
        var sol = await db.ExecuteScalarAsync<int>(@"INSERT INTO solicitud_servicio (id_empresa, num_orden_servicio, id_estacion, clave_inspector, fecha_solicitud, cancelado, id_usuario, id_revision)
            SELECT id_empresa, @o, @est, @cred, '2026-03-01', 0, (SELECT id FROM usuario WHERE nom_usuario = 'admin'), id FROM revision WHERE doc = 'SOLICITUD' LIMIT 1; SELECT LAST_INSERT_ID();",
            new { o = ApiFactory.Unico("OS"), est, cred });
        // Both inspector columns of the act take the order's own inspector credential. With listas
        // false the order has neither the list nor the act, which is the case the rejection test
        // needs.
        if (listas) await db.ExecuteAsync(@"INSERT INTO listas_inspeccion (id_empresa, id_solicitud, tipo_lista, fecha_creacion, fecha_eval_sitio) SELECT id_empresa, id, 'A', NOW(), '2026-03-10' FROM solicitud_servicio WHERE id = @sol;
            INSERT INTO acta_recepcion (id_empresa, id_solicitud, fecha_creacion, fecha_acta, inspector_medicion, inspector_informaticos) SELECT id_empresa, id, NOW(), '2026-03-05', clave_inspector, clave_inspector FROM solicitud_servicio WHERE id = @sol", new { sol });
        // Login comes after the inserts and returns the client that every later request in the
        // test uses.
        return (await api.Login(), sol, est);
    }

    /// <summary>
    /// The defaults form an accepted case: emission 2026-03-20 comes after the 2026-03-10
    /// evaluation, and last verification 2025-09-01 comes before emission. The tests show that
    /// emission on the evaluation date, or last verification on the emission date, is refused.
    /// </summary>
    static Task<HttpResponseMessage> Crear(HttpClient c, int sol, string folio, string emision = "2026-03-20", string ultima = "2025-09-01") =>
        c.PostAsJsonAsync("api/Certificado/insertCertificado", new { id_solicitud = sol, folio_certificado = folio, fecha_emision = emision, fecha_ultima_verifi = ultima, resultado_ultima_verifi = "Favorable" });

    /// <summary>
    /// The new id is read straight from the create response, with no separate status check.
    /// </summary>
    async Task<(HttpClient c, int sol, int cer)> Certificado()
    {
        var (c, sol, _) = await Orden();
        var resp = await Crear(c, sol, ApiFactory.Unico("F"));
        return (c, sol, (await resp.Content.ReadFromJsonAsync<JsonElement>()).GetProperty("id").GetInt32());
    }

    [Fact]
    public async Task Un_certificado_se_crea_se_lista_por_estacion_y_guarda_su_resultado()
    {
        var (c, sol, est) = await Orden();
        var folio = ApiFactory.Unico("F");
        // Emission equal to the evaluation date is refused with 400, and the same folio is then
        // accepted on the next line, so a refused attempt does not hold on to its folio.
        await Crear(c, sol, folio, emision: "2026-03-10").Json(HttpStatusCode.BadRequest);
        var cer = await Crear(c, sol, folio).Json();
        Assert.Equal(folio, cer.GetProperty("folio_certificado").GetString());
        var id = cer.GetProperty("id").GetInt32();

        // The per-station list must hold exactly one certificate, and it must be the one just
        // created.
        var lista = await c.GetAsync($"api/Certificado/getCertificado/{est}").Json();
        Assert.Equal(id, Assert.Single(lista.EnumerateArray()).GetProperty("id").GetInt32());
        // The result is set through a GET whose route carries the certificate id and the value 1,
        // and its text names the folio.
        Assert.Contains(folio, (await c.GetAsync($"api/Certificado/updateResultadoCertificado/{id}/1").Json()).GetString());

        using var db = ApiFactory.Db();
        // MySQL returns id_revision IS NOT NULL as an integer, so rev is read as a long and
        // compared with 1L.
        var fila = await db.QuerySingleAsync("SELECT id_solicitud, fecha_emision, usuario_modificacion, resultado_certificado_H, id_revision IS NOT NULL rev FROM certificado WHERE folio_certificado = @folio", new { folio });
        // The row keeps the order id and the emission date that was sent, and it records admin,
        // the logged-in user, as its modifier.
        Assert.Equal((sol, new DateTime(2026, 3, 20), "admin", true, 1L), ((int)fila.id_solicitud, (DateTime)fila.fecha_emision, (string)fila.usuario_modificacion, (bool)fila.resultado_certificado_H, (long)fila.rev));
    }

    [Fact]
    public async Task Un_certificado_se_rechaza_con_folio_repetido_sin_listas_o_con_ultima_verificacion_posterior()
    {
        var (c, sol, _) = await Orden();
        var folio = ApiFactory.Unico("F");
        await Crear(c, sol, folio).Json();
        // A second order without lists; its client is thrown away and the requests keep using c.
        var (_, sinListas, _) = await Orden(listas: false);
        Assert.Contains("ya existe", (await Crear(c, sol, folio).Json(HttpStatusCode.BadRequest)).GetString());
        Assert.Contains("listas de inspección", (await Crear(c, sinListas, ApiFactory.Unico("F")).Json(HttpStatusCode.BadRequest)).GetString());
        // The last verification here equals the 2026-03-20 emission default, and that alone makes
        // the request fail.
        Assert.Contains("última verificación", (await Crear(c, sol, ApiFactory.Unico("F"), ultima: "2026-03-20").Json(HttpStatusCode.BadRequest)).GetString());
        using var db = ApiFactory.Db();
        // Across both orders one row exists, so none of the three refused requests wrote anything.
        Assert.Equal(1, await db.ExecuteScalarAsync<int>("SELECT COUNT(*) FROM certificado WHERE id_solicitud IN (@sol, @sinListas)", new { sol, sinListas }));
    }

    [Fact]
    public async Task Los_proveedores_se_agregan_sin_rfc_repetido_y_se_dan_de_baja()
    {
        var (c, _, cer) = await Certificado();
        var rfcs = new[] { ApiFactory.Unico("P"), ApiFactory.Unico("Q") };
        // RFCs are sent lower-cased, and the list read back is compared with the original rfcs, so
        // the server stores them in that case.
        foreach (var rfc in rfcs) await c.PostAsJsonAsync("api/Certificado/insertProveedor", new { id_certificado = cer, rfc = rfc.ToLower(), razon_social = "Proveedor sa" }).Json();
        // The first RFC in its original case is refused with 400, so the duplicate check ignores
        // case.
        await c.PostAsJsonAsync("api/Certificado/insertProveedor", new { id_certificado = cer, rfc = rfcs[0], razon_social = "Otro" }).Json(HttpStatusCode.BadRequest);
        var lista = await c.GetAsync($"api/Certificado/getProveedores/{cer}").Json();
        Assert.Equal(rfcs, lista.EnumerateArray().Select(p => p.GetProperty("rfc").GetString()).Order());
        // The company name was sent in mixed case and comes back upper-cased.
        Assert.Equal("PROVEEDOR SA", lista[0].GetProperty("razon_social").GetString());

        // The delete answers with the suppliers still active for the certificate.
        var quedan = await c.PostAsJsonAsync("api/Certificado/deleteProveedor", new { id_certificado = cer, rfc = rfcs[0] }).Json();
        Assert.Equal(rfcs[1], Assert.Single(quedan.EnumerateArray()).GetProperty("rfc").GetString());
        using var db = ApiFactory.Db();
        // Ordered by rfc, the deleted supplier keeps its row with baja set and the other stays at
        // 0.
        Assert.Equal(new[] { true, false }, await db.QueryAsync<bool>("SELECT baja FROM provedores_certificado WHERE id_certificado = @cer ORDER BY rfc", new { cer }));
    }

    [Fact]
    public async Task Los_equipos_y_programas_se_agregan_se_corrigen_y_se_dan_de_baja()
    {
        var (c, _, cer) = await Certificado();
        // An id of 0 marks each entry as new.
        await c.PostAsJsonAsync("api/Certificado/insertEquipoProgramas", new[] { new { id = 0, id_certificado = cer, descripcion_equipo = "Consola Gilbarco" }, new { id = 0, id_certificado = cer, descripcion_equipo = "Programa Control v1" } }).Json();
        var ids = (await c.GetAsync($"api/Certificado/getEquipoProgramas/{cer}").Json()).EnumerateArray().Select(e => e.GetProperty("id").GetInt32()).Order().ToArray();
        Assert.Equal(2, ids.Length);
        // One post can mix an update (the existing id ids[1]) with an insert (id 0), and its reply
        // text reports the update.
        Assert.Contains("actualizaron", (await c.PostAsJsonAsync("api/Certificado/insertEquipoProgramas", new[] { new { id = ids[1], id_certificado = cer, descripcion_equipo = "Programa Control v2" }, new { id = 0, id_certificado = cer, descripcion_equipo = "Sonda Veeder" } }).Json()).GetString());

        var quedan = await c.PostAsJsonAsync("api/Certificado/deleteEquipoProgramas", new { id = ids[0], id_certificado = cer }).Json();
        // The remaining list keeps id order: the corrected program, then the equipment added
        // later.
        Assert.Equal(["Programa Control v2", "Sonda Veeder"], quedan.EnumerateArray().Select(e => e.GetProperty("descripcion_equipo").GetString()));
        // Deleting an entry that is already in baja is refused with 400.
        await c.PostAsJsonAsync("api/Certificado/deleteEquipoProgramas", new { id = ids[0], id_certificado = cer }).Json(HttpStatusCode.BadRequest);
        Assert.Equal(ids[1], (await c.GetAsync($"api/Certificado/getEquipoProgramas/{cer}").Json())[0].GetProperty("id").GetInt32());
        using var db = ApiFactory.Db();
        // CONCAT turns baja into 1 or 0; the deleted row keeps its corrected text, and the
        // inserted row comes after the others in id order.
        Assert.Equal(new[] { "Consola Gilbarco|1", "Programa Control v2|0", "Sonda Veeder|0" }, await db.QueryAsync<string>("SELECT CONCAT(descripcion_equipo, '|', baja) FROM equipo_prog_certificado WHERE id_certificado = @cer ORDER BY id", new { cer }));
    }

    [Fact]
    public async Task La_normatividad_se_agrega_al_certificado_y_se_da_de_baja()
    {
        var (c, _, cer) = await Certificado();
        var normas = new[] { "NOM-005-SCFI-2017", "LINEAMIENTOS CRE" };
        // The body is a plain sequence of regulation objects, and the reply is a message that
        // contains correctamente.
        Assert.Contains("correctamente", (await c.PostAsJsonAsync("api/Certificado/insertNormatividad", normas.Select(n => new { id_certificado = cer, normativa = n })).Json()).GetString());
        // The regulations come back in the order they were posted.
        Assert.Equal(normas, (await c.GetAsync($"api/Certificado/getNormatividadCerti/{cer}").Json()).EnumerateArray().Select(n => n.GetProperty("normativa").GetString()));

        // Deleting a regulation the certificate does not have is refused with 400.
        await c.PostAsJsonAsync("api/Certificado/deleteNormatividad", new { id_certificado = cer, normativa = "NOM-999" }).Json(HttpStatusCode.BadRequest);
        var quedan = await c.PostAsJsonAsync("api/Certificado/deleteNormatividad", new { id_certificado = cer, normativa = normas[0] }).Json();
        Assert.Equal(normas[1], Assert.Single(quedan.EnumerateArray()).GetProperty("normativa").GetString());
        Assert.Equal(normas[1], Assert.Single((await c.GetAsync($"api/Certificado/getNormatividadCerti/{cer}").Json()).EnumerateArray()).GetProperty("normativa").GetString());
        using var db = ApiFactory.Db();
        // The query has no baja filter, yet only one row is left, so the delete removes the row
        // rather than flagging it.
        Assert.Equal(new[] { normas[1] }, await db.QueryAsync<string>("SELECT normativa FROM normatividad_certificado WHERE id_certificado = @cer", new { cer }));
    }

    /// <summary>
    /// Adds two requirements under classification 9000 and returns their ids in insertion order.
    /// INSERT IGNORE lets every call reuse that classification without a key error. The two names
    /// are a prefix value and that value with -2 appended, and the LIKE prefix match reads both
    /// back ordered by id.
    /// </summary>
    static async Task<int[]> Requerimientos()
    {
        using var db = ApiFactory.Db();
        await db.ExecuteAsync("INSERT IGNORE INTO cequipo_clasificacion (id, descripcion, baja) VALUES (9000, 'Clasificación de Prueba', 0)");
        return (await db.QueryAsync<int>(@"INSERT INTO crequerimientos (requerimiento, id_clasificacion) VALUES (@r, 9000), (CONCAT(@r, '-2'), 9000);
            SELECT id FROM crequerimientos WHERE requerimiento LIKE CONCAT(@r, '%') ORDER BY id", new { r = ApiFactory.Unico("Req") })).ToArray();
    }

    [Fact]
    public async Task El_cumplimiento_se_agrega_por_requerimiento_se_corrige_y_se_elimina()
    {
        var (c, _, cer) = await Certificado();
        var req = await Requerimientos();
        // The route carries both the certificate and the requirement, and the get url is made from
        // it by replacing insert with get.
        var url = $"api/Certificado/insertCumplimientoCerti/{cer}/{req[0]}";
        var todos = await c.PostAsJsonAsync(url, new[] { new { idCumplimiento = 0, opinion = "favorable", detalle = "Consola" }, new { idCumplimiento = 0, opinion = "favorable", detalle = "Programa" } }).Json();
        // Opinions sent in lower case come back upper-cased.
        Assert.Equal(new[] { "FAVORABLE", "FAVORABLE" }, todos.EnumerateArray().Select(x => x.GetProperty("opinion").GetString()));
        await c.PostAsJsonAsync($"api/Certificado/insertCumplimientoCerti/{cer}/{req[1]}", new[] { new { idCumplimiento = 0, opinion = "FAVORABLE", detalle = "Otro" } }).Json();

        var ids = (await c.GetAsync(url.Replace("insert", "get")).Json()).EnumerateArray().Select(x => x.GetProperty("idCumplimiento").GetInt32()).ToArray();
        // The get for req[0] returns two entries, so the entry added under req[1] is kept apart by
        // requirement.
        Assert.Equal(2, ids.Length);
        // A non-zero idCumplimiento updates that entry in place instead of adding one.
        await c.PostAsJsonAsync(url, new[] { new { idCumplimiento = ids[1], opinion = "DESFAVORABLE", detalle = "Programa sin registro" } }).Json();
        var status = await c.GetAsync($"api/Certificado/getTablaCumplimientoStatus/{cer}").Json();
        // The status table lists both requirements, including req[0], whose second entry is now
        // DESFAVORABLE.
        Assert.Equal(req, status.EnumerateArray().Select(x => x.GetProperty("id_requerimiento").GetInt32()).Order());

        // idCumplimiento 0 names no entry and is refused.
        await c.PostAsJsonAsync("api/Certificado/deleteCumplimientoCertificado", new { idCumplimiento = 0 }).Json(HttpStatusCode.BadRequest);
        var quedan = await c.PostAsJsonAsync("api/Certificado/deleteCumplimientoCertificado", new { idCumplimiento = ids[0] }).Json();
        // The reply holds only ids[1] and not the req[1] entry, so it is limited to the deleted
        // entry's requirement.
        Assert.Equal(ids[1], Assert.Single(quedan.EnumerateArray()).GetProperty("idCumplimiento").GetInt32());
        using var db = ApiFactory.Db();
        // Ordered by id, the row for Consola is gone, and the row for Programa shows its corrected
        // opinion and detail.
        Assert.Equal(new[] { "DESFAVORABLE|Programa sin registro", "FAVORABLE|Otro" }, await db.QueryAsync<string>("SELECT CONCAT(opinion, '|', detalle) FROM cumplimiento_certificado WHERE id_certificado = @cer ORDER BY id", new { cer }));
    }

    [Fact]
    public async Task El_pdf_del_certificado_pide_cada_seccion_y_entrega_el_certificado_completo()
    {
        var (c, sol, cer) = await Certificado();
        // A second certificate whose compliance row must not leak into the first certificate's PDF
        // data.
        var (_, _, otro) = await Certificado();
        var reqs = await Requerimientos();
        var req = reqs[0];
        var pdf = $"api/Certificado/getCertificadoPDF/{sol}/{cer}";
        // A client without login gets 401.
        Assert.Equal(HttpStatusCode.Unauthorized, (await api.CreateClient().GetAsync(pdf)).StatusCode);
        // With no sections filled, the 400 message points to section G.
        Assert.Contains(" G)", (await c.GetAsync(pdf).Json(HttpStatusCode.BadRequest)).GetString());
        using var db = ApiFactory.Db();
        // The sub-records are seeded by SQL. Only the row for otro uses reqs[1], so reqs[1] has no
        // compliance entry on cer.
        await db.ExecuteAsync(@"INSERT INTO cumplimiento_certificado (id_certificado, id_requerimiento, opinion, detalle) VALUES (@cer, @req, 'FAVORABLE', 'Consola'), (@otro, @req2, 'DESFAVORABLE', 'Otro');
            INSERT INTO normatividad_certificado (id_certificado, normativa) VALUES (@cer, 'NOM-005'), (@cer, 'LINEAMIENTOS');
            INSERT INTO equipo_prog_certificado (id_certificado, descripcion_equipo) VALUES (@cer, 'Consola'), (@cer, 'Programa');
            INSERT INTO provedores_certificado (id_certificado, rfc, razon_social) VALUES (@cer, 'PRO010101AAA', 'PROVEEDOR SA')", new { cer, req, otro, req2 = reqs[1] });
        // With the sections present but resultado_certificado_H not set, the message moves on to
        // section H.
        Assert.Contains(" H)", (await c.GetAsync(pdf).Json(HttpStatusCode.BadRequest)).GetString());
        await db.ExecuteAsync("UPDATE certificado SET resultado_certificado_H = 1 WHERE id = @cer", new { cer });

        var datos = await c.GetAsync(pdf).Json();
        Assert.Equal("Gasolinera de Prueba SA de CV", datos.GetProperty("rs_cliente").GetString());
        Assert.Equal("RALMEREL SA de CV", datos.GetProperty("rs_empresa").GetString());
        Assert.Equal("PRO010101AAA", Assert.Single(datos.GetProperty("proveedores").EnumerateArray()).GetProperty("rfc").GetString());
        Assert.Equal("Inspector de Prueba", datos.GetProperty("veri").GetProperty("inspector_informatico").GetString());
        Assert.Equal(new[] { "Consola", "Programa" }, datos.GetProperty("equipos").EnumerateArray().Select(e => e.GetString()));
        Assert.Equal(new[] { "NOM-005", "LINEAMIENTOS" }, datos.GetProperty("normativas").EnumerateArray().Select(e => e.GetString()));
        var tabla = datos.GetProperty("cumplimiento").EnumerateArray().ToList();
        // The compliance table has one entry per row of crequerimientos, not only per requirement
        // that was answered.
        Assert.Equal(await db.QueryAsync<int>("SELECT id FROM crequerimientos ORDER BY id"), tabla.Select(x => x.GetProperty("id").GetInt32()).Order());
        Assert.Contains(tabla, x => x.GetProperty("id").GetInt32() == req && x.GetProperty("opinion").GetString() == "FAVORABLE");
        // reqs[1] is still listed, with a null opinion, because its only answer belongs to the
        // other certificate.
        Assert.Contains(tabla, x => x.GetProperty("id").GetInt32() == reqs[1] && x.GetProperty("opinion").ValueKind == JsonValueKind.Null);
    }
}
