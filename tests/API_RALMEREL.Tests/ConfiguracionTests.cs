/*
 * Integration tests call the Configuracion and Catalogos endpoints over HTTP through the shared
 * ApiFactory fixture, then check the stored rows directly with Dapper. Each test creates its own
 * rows, keyed by values from ApiFactory.Unico. List responses are narrowed with Con, so only this
 * test's rows are asserted on, even though the catalogs are shared. The flows covered are document
 * revisions, the normatividad catalog lifecycle, the catalogs that return only current rows, and
 * the environment and Serilog log-file endpoints.
 */
using System.Net;
using System.Net.Http.Json;
using System.Text.Json;
using Dapper;

namespace API_RALMEREL.Tests;

/// <summary>
/// Joining the xUnit collection named api means these tests do not run in parallel with the other
/// classes in that collection, which share the same database.
/// </summary>
[Collection("api")]
public class ConfiguracionTests(ApiFactory api)
{
    /// <summary>
    /// Con compares each element's campo rendered with JsonElement.ToString, so numbers compare by
    /// their raw text; that is why the catalog test passes id1.ToString(). An element without campo
    /// makes GetProperty throw, which fails the test.
    /// </summary>
    static IEnumerable<JsonElement> Con(JsonElement lista, string campo, string valor) => lista.EnumerateArray().Where(e => e.GetProperty(campo).ToString() == valor);

    [Fact]
    public async Task Una_nueva_revision_queda_vigente_y_la_anterior_de_baja()
    {
        await ApiFactory.DatosBase();
        var client = await api.Login();
        var doc = ApiFactory.Unico("DOC");
        // Revision 1 of a brand-new document is created with a plain GET; only the status is
        // checked here.
        Assert.Equal(HttpStatusCode.OK, (await client.GetAsync($"api/Configuracion/insertNewRevision/1/2026-01-01/{doc}")).StatusCode);
        // The second insert answers with the document's whole revision list, newest first. The new
        // revision 2 is Activo and the earlier revision 1 has been moved to Baja.
        var lista = await (await client.GetAsync($"api/Configuracion/insertNewRevision/2/2026-06-01/{doc}")).Content.ReadFromJsonAsync<JsonElement>();
        Assert.Equal("2 Activo 2026-06-01,1 Baja 2026-01-01", string.Join(",", lista.EnumerateArray().Select(r => $"{r.GetProperty("num_revision")} {r.GetProperty("baja")} {r.GetProperty("vigor")}")));
        // Reusing revision number 2 for the same document, even with a later date, is rejected
        // with 400.
        var repetida = await client.GetAsync($"api/Configuracion/insertNewRevision/2/2026-07-01/{doc}");
        Assert.Equal(HttpStatusCode.BadRequest, repetida.StatusCode);

        // Exactly two revisions remain, so the rejected request stored nothing.
        Assert.Equal(2, (await client.GetFromJsonAsync<JsonElement>($"api/Configuracion/getRevisionByDoc/{doc}")).GetArrayLength());
        // getRevisionAll/1 lists this document once, and the row it gives is the current revision
        // 2.
        var vigentes = Con(await client.GetFromJsonAsync<JsonElement>("api/Configuracion/getRevisionAll/1"), "doc", doc);
        Assert.Equal(2, vigentes.Single().GetProperty("num_revision").GetInt32());
        // The endpoint takes no document argument. The assertion still expects this test's
        // document with baja false, so no other revision may be inserted between these calls.
        var actual = await client.GetFromJsonAsync<JsonElement>("api/Configuracion/getCurrentRevision");
        Assert.Equal((doc, false), (actual.GetProperty("doc").GetString(), actual.GetProperty("baja").GetBoolean()));
        using var db = ApiFactory.Db();
        // CONCAT gives "number:baja", with baja stored as 1 or 0, in insert order. So "1:1,2:0"
        // means the first revision was retired and the second is live.
        Assert.Equal("1:1,2:0", string.Join(",", await db.QueryAsync<string>("SELECT CONCAT(num_revision, ':', baja) FROM revision WHERE doc = @doc ORDER BY id", new { doc })));
    }

    [Fact]
    public async Task El_catalogo_de_normatividad_agrega_corrige_da_de_baja_y_reactiva()
    {
        var client = await api.Login();
        string n1 = ApiFactory.Unico("NOM-"), n2 = ApiFactory.Unico("NOM-");
        // id 0 asks for a new catalog row.
        await client.PostAsJsonAsync("api/Configuracion/addNormatividad", new { id = 0, normatividad = n1 });
        // The reply is the whole catalog; the draft row is found in it by its temporary text to
        // get id2.
        var resp = await client.PostAsJsonAsync("api/Configuracion/addNormatividad", new { id = 0, normatividad = "borrador" + n2 });
        var id2 = Con(await resp.Content.ReadFromJsonAsync<JsonElement>(), "normatividad", "borrador" + n2).Single().GetProperty("id").GetInt32();
        // Posting a nonzero id corrects that row's text to n2 instead of adding a row. The catalog
        // in this reply is reused to find id1.
        resp = await client.PostAsJsonAsync("api/Configuracion/addNormatividad", new { id = id2, normatividad = n2 });
        var id1 = Con(await resp.Content.ReadFromJsonAsync<JsonElement>(), "normatividad", n1).Single().GetProperty("id").GetInt32();

        // Retiring id 0 is rejected with 400.
        Assert.Equal(HttpStatusCode.BadRequest, (await client.GetAsync("api/Configuracion/deleteNormatividad/0")).StatusCode);
        await client.GetAsync($"api/Configuracion/deleteNormatividad/{id1}");
        // The body lists the normativas already chosen. The reply holds only active entries, marks
        // n2 as selected and leaves out the retired n1.
        var activas = await (await client.PostAsJsonAsync("api/Configuracion/getNormasActivas", new[] { new { normativa = n2 } })).Content.ReadFromJsonAsync<JsonElement>();
        Assert.Empty(Con(activas, "normativa", n1));
        Assert.True(Con(activas, "normativa", n2).Single().GetProperty("selected").GetBoolean());
        using var db = ApiFactory.Db();
        // Retiring sets baja to 1 on the row itself; the row is not deleted.
        Assert.Equal(1, await db.ExecuteScalarAsync<int>("SELECT baja FROM cnormatividad WHERE id = @id1", new { id1 }));

        await client.GetAsync($"api/Configuracion/activateNormatividad/{id1}");
        var todas = await client.GetFromJsonAsync<JsonElement>("api/Configuracion/getNormas");
        // getNormas returns retired and active rows alike, so it can show that reactivation
        // cleared baja.
        Assert.False(Con(todas, "id", id1.ToString()).Single().GetProperty("baja").GetBoolean());
        // The 'x' is appended only when baja is set. An exact match with n2 shows that the
        // correction kept the new text and that this row was never retired.
        Assert.Equal(n2, await db.ExecuteScalarAsync<string>("SELECT CONCAT(normatividad, IF(baja, 'x', '')) FROM cnormatividad WHERE id = @id2", new { id2 }));
    }

    [Fact]
    public async Task Los_catalogos_de_requerimientos_e_inspectores_dan_solo_lo_vigente()
    {
        var (credencial, _, _) = await ApiFactory.DatosBase();
        var baja = ApiFactory.Unico("INS");
        var requisito = ApiFactory.Unico("REQ");
        using var db = ApiFactory.Db();
        // An inspector inserted already retired (baja 1), which getInspector must leave out.
        await db.ExecuteAsync("INSERT INTO inspector (credencial, rfc, nombre, baja) VALUES (@baja, 'INSP800101AAA', 'Inspector de Baja', 1)", new { baja });
        // The classification is inserted with an explicit id, so a random value in [100000,
        // int.MaxValue) is used; an id already taken would make the insert fail.
        var clasificacion = Random.Shared.Next(100000, int.MaxValue);
        await db.ExecuteAsync(@"INSERT INTO cequipo_clasificacion (id, descripcion, baja) VALUES (@clasificacion, 'Dispensarios', 0);
            INSERT INTO crequerimientos (requerimiento, id_clasificacion, baja) VALUES (@requisito, @clasificacion, 0)", new { clasificacion, requisito });
        var client = await api.Login();

        var inspectores = await client.GetFromJsonAsync<JsonElement>("api/Catalogos/getInspector");
        // The fixture's inspector credential is listed with its name.
        Assert.Equal("Inspector de Prueba", Con(inspectores, "credencial", credencial).Single().GetProperty("nombre").GetString());
        Assert.Empty(Con(inspectores, "credencial", baja));
        var requerimientos = await client.GetFromJsonAsync<JsonElement>("api/Configuracion/getCatRequerimientos");
        // The requirement comes back with the classification id it was inserted under.
        Assert.Equal(clasificacion, Con(requerimientos, "requerimiento", requisito).Single().GetProperty("id_clasificacion").GetInt32());
    }

    [Fact]
    public async Task El_ambiente_y_los_logs_de_serilog_se_consultan()
    {
        // An anonymous client; the environment endpoints answer without login.
        var client = api.CreateClient();
        var ambiente = await client.GetFromJsonAsync<JsonElement>("api/Configuracion/ambiente");
        Assert.Equal("Development", ambiente.GetProperty("ambiente").GetString());
        Assert.Equal("Desarrollo", ambiente.GetProperty("variable").GetString());
        var test = await client.GetFromJsonAsync<JsonElement>("Home/test");
        Assert.Equal("Development", test.GetProperty("entornoActual").GetString());
        Assert.Equal("Database=ralmerel_test", test.GetProperty("var2").GetString());
        Assert.Equal("localhost", test.GetProperty("var3").GetProperty("host").GetString());
        // The reported connection data has a host but no password property.
        Assert.False(test.GetProperty("var3").TryGetProperty("password", out _));

        // The log listing needs a token: 401 for the anonymous client.
        Assert.Equal(HttpStatusCode.Unauthorized, (await client.GetAsync("api/Configuracion/getListLogs")).StatusCode);
        var admin = await api.Login();
        var archivos = await admin.GetFromJsonAsync<string[]>("api/Configuracion/getListLogs");
        // Max picks the greatest file name in ordinal order. Reading that file without a token is
        // also refused with 401.
        Assert.Equal(HttpStatusCode.Unauthorized, (await client.GetAsync($"api/Configuracion/readFileLogs/{archivos!.Max()}")).StatusCode);
        var log = await admin.GetFromJsonAsync<JsonElement>($"api/Configuracion/readFileLogs/{archivos!.Max()}");
        // The ambiente request made earlier in this test appears in the log content, so the
        // request has been written to that file.
        Assert.Contains("/api/Configuracion/ambiente", log.GetProperty("content").GetString());
        // An unknown file name gives 404.
        Assert.Equal(HttpStatusCode.NotFound, (await admin.GetAsync("api/Configuracion/readFileLogs/no-existe.txt")).StatusCode);
    }
}
