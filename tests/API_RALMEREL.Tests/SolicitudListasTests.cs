/*
 * Tests for service orders. Orden inserts orders straight into solicitud_servicio, and the tests
 * read them back through the SolicitudServicio endpoints as flat lists, filtered by client RFC,
 * and nested under a station. They check the sort order that the route argument chooses and the
 * navigation data included. An inspector user sees only the orders created under their own user
 * and none of the modification data. Updates store the new values, reject unknown ids and reject a
 * duplicated order number.
 */
using System.Net;
using System.Net.Http.Json;
using System.Text.Json;
using Dapper;

namespace API_RALMEREL.Tests;

[Collection("api")]
public class SolicitudListasTests(ApiFactory api)
{
    // A service order inserted by SQL on the current SOLICITUD revision; returns its id and number.
    internal static async Task<(int id, string num)> Orden(int idEstacion, string credencial, string usuario = "admin")
    {
        using var db = ApiFactory.Db();
        var num = ApiFactory.Unico("OS");
        // Subqueries fill in the lowest company id, the user with the given login name and the
        // lowest active SOLICITUD revision. If no user has that name, id_usuario is stored as
        // NULL.
        var id = await db.ExecuteScalarAsync<int>(@"INSERT INTO solicitud_servicio (id_empresa, num_orden_servicio, id_estacion, clave_inspector, fecha_solicitud, nombre_solicitante, cancelado, id_usuario, id_revision)
            VALUES ((SELECT MIN(id) FROM empresa), @num, @idEstacion, @credencial, '2026-12-01', 'Juan Pérez', 0, (SELECT id FROM usuario WHERE nom_usuario = @usuario),
            (SELECT MIN(id) FROM revision WHERE doc = 'SOLICITUD' AND baja = 0)); SELECT LAST_INSERT_ID();", new { num, idEstacion, credencial, usuario });
        return (id, num);
    }

    /// <summary>
    /// Ids keeps the response order, since several tests check order.
    /// </summary>
    static int[] Ids(JsonElement lista) => lista.EnumerateArray().Select(o => o.GetProperty("id").GetInt32()).ToArray();

    [Fact]
    public async Task Las_listas_de_ordenes_traen_las_del_cliente_y_la_estacion_en_su_orden()
    {
        var (credencial, rfc, idEstacion) = await ApiFactory.DatosBase();
        var client = await api.Login();
        var (a, _) = await Orden(idEstacion, credencial);
        var (b, numB) = await Orden(idEstacion, credencial);
        using var db = ApiFactory.Db();
        // Only order a gets a reception act, so the station view can be checked for its inspector.
        await db.ExecuteAsync(@"INSERT INTO acta_recepcion (id_empresa, id_solicitud, fecha_creacion, fecha_acta, inspector_medicion, inspector_informaticos)
            VALUES ((SELECT MIN(id) FROM empresa), @a, NOW(), '2026-12-02', @credencial, @credencial)", new { a, credencial });

        // With desc the newer order b, which has the higher id, comes before a.
        var desc = Ids(await client.GetFromJsonAsync<JsonElement>("api/SolicitudServicio/getAllSolicitudServicio/desc"));
        Assert.True(Array.IndexOf(desc, b) >= 0 && Array.IndexOf(desc, b) < Array.IndexOf(desc, a));
        // Any other argument lists in ascending order, with a before b.
        var otro = Ids(await client.GetFromJsonAsync<JsonElement>("api/SolicitudServicio/getAllSolicitudServicio/cualquiera"));
        Assert.True(Array.IndexOf(otro, a) >= 0 && Array.IndexOf(otro, a) < Array.IndexOf(otro, b));

        var porRfc = await client.GetFromJsonAsync<JsonElement>($"api/SolicitudServicio/getAllSolicitudServicioByRFC/{rfc}");
        // The RFC listing is newest first and holds just these two orders.
        Assert.Equal([b, a], Ids(porRfc));
        Assert.Equal(numB, porRfc[0].GetProperty("num_orden_servicio").GetString());
        // nombre is the creating user's display name, and cancelado is rendered as text.
        Assert.Equal("Administrador", porRfc[0].GetProperty("nombre").GetString());
        Assert.Equal("Activo", porRfc[0].GetProperty("cancelado").GetString());

        // The station view is one object that nests the client, the user and the station's orders.
        var est = await client.GetFromJsonAsync<JsonElement>($"api/SolicitudServicio/getAllSolicitudServicioByEstacion/{idEstacion}");
        Assert.Equal(rfc, est.GetProperty("cliente").GetProperty("rfc").GetString());
        Assert.Equal("admin", est.GetProperty("usuario").GetProperty("nom_usuario").GetString());
        var ordenes = est.GetProperty("solicitud_servicio").EnumerateArray().ToDictionary(o => o.GetProperty("id").GetInt32());
        // Every order of the station is included, compared with the table sorted by id.
        Assert.Equal(await db.QueryAsync<int>("SELECT id FROM solicitud_servicio WHERE id_estacion = @idEstacion ORDER BY id", new { idEstacion }), ordenes.Keys.Order());
        // The act's inspector credential comes back resolved to the inspector's name.
        Assert.Equal("Inspector de Prueba", ordenes[a].GetProperty("acta_recepcions")[0].GetProperty("inspector_informaticosNavigation").GetProperty("nombre").GetString());
    }

    [Fact]
    public async Task Un_inspector_ve_solo_sus_ordenes_y_sin_datos_de_modificacion()
    {
        var (credencial, rfc, idEstacion) = await ApiFactory.DatosBase();
        var nom = ApiFactory.Unico("insp");
        using (var db = ApiFactory.Db())
            await db.ExecuteAsync("INSERT INTO usuario (nombre, nom_usuario, email, password, id_tipo, baja) VALUES ('Inspector Usuario', @nom, 'insp@localhost', SHA1('Clave2026'), 3, 0)", new { nom });
        var (ajena, numAjena) = await Orden(idEstacion, credencial);
        // The same station gets one order under admin and one under the new user.
        var (propia, _) = await Orden(idEstacion, credencial, nom);
        var client = await api.Login(nom, "Clave2026");
        // Another user's order is answered with 204 No Content, and its PDF with 400.
        Assert.Equal(HttpStatusCode.NoContent, (await client.GetAsync($"api/SolicitudServicio/getSolicitudServicio/{ajena}")).StatusCode);
        Assert.Equal(HttpStatusCode.BadRequest, (await client.GetAsync($"api/SolicitudServicio/getSolicitudServicioPDF/{ajena}")).StatusCode);
        Assert.Equal(HttpStatusCode.OK, (await client.GetAsync($"api/SolicitudServicio/getSolicitudServicioPDF/{propia}")).StatusCode);
        var cambio = new { id = ajena, num_orden_servicio = ApiFactory.Unico("OS"), clave_inspector = credencial, fecha_solicitud = "2026-12-05", nombre_solicitante = "Otro" };
        // Updating another user's order is refused, and the stored number stays as it was.
        Assert.Equal(HttpStatusCode.BadRequest, (await client.PostAsJsonAsync("api/SolicitudServicio/updateSolicitud", cambio)).StatusCode);
        using (var db = ApiFactory.Db())
            Assert.Equal(numAjena, await db.ExecuteScalarAsync<string>("SELECT num_orden_servicio FROM solicitud_servicio WHERE id = @ajena", new { ajena }));

        var todas = await client.GetFromJsonAsync<JsonElement>("api/SolicitudServicio/getAllSolicitudServicio/desc");
        Assert.Equal([propia], Ids(todas));
        // The inspector's list omits usuario_ultima_modificacion entirely.
        Assert.False(todas[0].TryGetProperty("usuario_ultima_modificacion", out _));
        // The RFC and station views are filtered to the inspector's own order as well.
        Assert.Equal([propia], Ids(await client.GetFromJsonAsync<JsonElement>($"api/SolicitudServicio/getAllSolicitudServicioByRFC/{rfc}")));
        var est = await client.GetFromJsonAsync<JsonElement>($"api/SolicitudServicio/getAllSolicitudServicioByEstacion/{idEstacion}");
        Assert.Equal([propia], Ids(est.GetProperty("solicitud_servicio")));
    }

    [Fact]
    public async Task Una_orden_cambiada_guarda_sus_datos_y_se_lee_con_su_estacion_y_cliente()
    {
        var (credencial, _, idEstacion) = await ApiFactory.DatosBase();
        var client = await api.Login();
        var (id, _) = await Orden(idEstacion, credencial);
        var num = ApiFactory.Unico("OS");
        var cambio = new { id, num_orden_servicio = num, id_estacion = idEstacion, clave_inspector = credencial, fecha_solicitud = "2026-12-05", nombre_solicitante = "María López" };

        var resp = await client.PostAsJsonAsync("api/SolicitudServicio/updateSolicitud", cambio);
        Assert.Equal(HttpStatusCode.OK, resp.StatusCode);
        // A successful update answers with the order's PDF data, showing the new values.
        var pdf = await resp.Content.ReadFromJsonAsync<JsonElement>();
        Assert.Equal(num, pdf.GetProperty("num_orden_servicio").GetString());
        Assert.Equal("María López", pdf.GetProperty("nombre_solicitante").GetString());
        // id 0 matches no order, so the update is refused with a not-found message.
        var perdida = await client.PostAsJsonAsync("api/SolicitudServicio/updateSolicitud", cambio with { id = 0 });
        Assert.Equal(HttpStatusCode.BadRequest, perdida.StatusCode);
        Assert.Contains("no fue posible encontrarla", await perdida.Content.ReadAsStringAsync());
        var (otra, numOtra) = await Orden(idEstacion, credencial);
        // Giving a second order the number just stored is refused as a duplicate.
        var repetido = await client.PostAsJsonAsync("api/SolicitudServicio/updateSolicitud", cambio with { id = otra, num_orden_servicio = num });
        Assert.Contains("Ya existe una orden creada", await repetido.Content.ReadAsStringAsync());

        var leida = await client.GetFromJsonAsync<JsonElement>($"api/SolicitudServicio/getSolicitudServicio/{id}");
        Assert.Equal("2026-12-05", leida.GetProperty("fecha_solicitud").GetString());
        // The read includes the station and, through it, the client's razón social.
        Assert.Equal("Gasolinera de Prueba SA de CV", leida.GetProperty("id_estacionNavigation").GetProperty("rfc_clienteNavigation").GetProperty("razon_social").GetString());
        using var db = ApiFactory.Db();
        var fila = await db.QuerySingleAsync<(string, DateTime, string)>("SELECT num_orden_servicio, fecha_solicitud, usuario_ultima_modificacion FROM solicitud_servicio WHERE id = @id", new { id });
        // The stored row has the new number and date and the modifying user's display name.
        Assert.Equal((num, new DateTime(2026, 12, 5), "Administrador"), fila);
        // The refused update left the second order's number as it was.
        Assert.Equal(numOtra, await db.ExecuteScalarAsync<string>("SELECT num_orden_servicio FROM solicitud_servicio WHERE id = @otra", new { otra }));
    }
}
