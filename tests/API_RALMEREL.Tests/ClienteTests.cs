/*
 * Tests the client catalog endpoints: clients, their stations, the equipment of each station, and
 * the classification, type and equipment catalogs, along with the state list and the refusal of
 * unknown keys. Each test logs in through ApiFactory, calls the API, and checks the JSON replies
 * against rows read with Dapper. TipoEquipo creates a classification and a type through the API
 * and feeds their ids to the equipment tests. Deletes are checked as baja flags that the matching
 * activate or enable endpoints reset. Calls that go through GetStringAsync also confirm a success
 * status, since that method throws on any other.
 */
using System.Net;
using System.Net.Http.Json;
using System.Text.Json;
using Dapper;

namespace API_RALMEREL.Tests;

/// <summary>
/// The xUnit collection named api keeps these tests from running in parallel with the other classes
/// in it.
/// </summary>
[Collection("api")]
public class ClienteTests(ApiFactory api)
{
    /// <summary>
    /// JsonElement.ToString gives the text of a string value and the raw text of a number, so an id
    /// of 42 comes out as "42". That is why ids are compared with idTipo.ToString().
    /// </summary>
    static IEnumerable<string?> Campo(JsonElement lista, string campo) => lista.EnumerateArray().Select(e => e.GetProperty(campo).ToString());

    // A classification and one type of it, both named nombre; returns (classification id, type id).
    static async Task<(int, int)> TipoEquipo(HttpClient client, string nombre)
    {
        // The classification name goes in the route with no body, and the reply is the whole
        // classification list; Single requires the name to appear exactly once in it.
        var clasificaciones = await client.PostAsync($"api/Cliente/insertClasificacion/{nombre}", null).Json();
        var idClas = clasificaciones.EnumerateArray().Single(c => c.GetProperty("descripcion").GetString() == nombre).GetProperty("id").GetInt32();
        var tipos = await client.PostAsJsonAsync("api/Cliente/insertTipo", new { descripcion = nombre, id_clasificacion = idClas }).Json();
        var tipo = tipos.EnumerateArray().Single(t => t.GetProperty("tipo").GetString() == nombre);
        // The type list reports each type's classification by its description, which here is the
        // same nombre.
        Assert.Equal(nombre, tipo.GetProperty("clasificacion").GetString());
        return (idClas, tipo.GetProperty("id").GetInt32());
    }

    [Fact]
    public async Task Los_clientes_se_dan_de_alta_cambian_buscan_y_dan_de_baja()
    {
        var client = await api.Login();
        var (moral, fisica) = (ApiFactory.Unico("m"), ApiFactory.Unico("f"));
        // The reply shows the RFC and the representative name upper-cased.
        var alta = await client.PostAsJsonAsync("api/Cliente/insertCliente", new { rfc = moral, razon_social = "gasolinera norte sa", moral = true, rfc_representante = "repr800101aaa", nombre_representante = "ana ruiz" }).Json();
        Assert.Equal(moral.ToUpper(), alta.GetProperty("rfc").GetString());
        Assert.Equal("ANA RUIZ", alta.GetProperty("nombre_representante").GetString());
        await client.PostAsJsonAsync("api/Cliente/insertCliente", new { rfc = fisica, razon_social = "juan pérez", moral = false, nombre_representante = "otro" }).Json();
        // Reusing an existing RFC is refused with 400, even with different data.
        var repetido = await client.PostAsJsonAsync("api/Cliente/insertCliente", new { rfc = moral, razon_social = "otra", moral = false });
        Assert.Equal(HttpStatusCode.BadRequest, repetido.StatusCode);

        // The update returns the client with its company name upper-cased.
        var cambio = await client.PostAsJsonAsync("api/Cliente/updateCliente", new { rfc = fisica, razon_social = "juan pérez lópez", moral = false, telefono = "4421234567", cp_fiscal = "76000" }).Json();
        Assert.Equal("JUAN PÉREZ LÓPEZ", cambio.GetProperty("razon_social").GetString());

        using var db = ApiFactory.Db();
        var filas = (await db.QueryAsync<(string rfc, string razon_social, string nombre_representante, string telefono, bool baja)>(
            "SELECT rfc, razon_social, nombre_representante, telefono, baja FROM cliente WHERE rfc IN (@moral, @fisica) ORDER BY rfc DESC", new { moral, fisica })).ToList();
        // The non-moral client was posted with a representative name, but it is stored as empty.
        // The moral client never sent a phone, so its telefono is null.
        Assert.Equal([(moral.ToUpper(), "GASOLINERA NORTE SA", "ANA RUIZ", null!, false), (fisica.ToUpper(), "JUAN PÉREZ LÓPEZ", "", "4421234567", false)], filas);

        var todos = await client.GetFromJsonAsync<JsonElement>("api/Cliente/getClientes");
        // The full list labels a client not in baja as Activo in c_Estado.
        Assert.Equal("Activo", todos.EnumerateArray().Single(c => c.GetProperty("rfc").GetString() == fisica.ToUpper()).GetProperty("c_Estado").GetString());
        // Searching with an RFC in the route returns only that client.
        Assert.Equal([fisica.ToUpper()], Campo(await client.GetFromJsonAsync<JsonElement>($"api/Cliente/getClientes/{fisica}"), "rfc"));
        Assert.Equal(moral.ToUpper(), (await client.GetFromJsonAsync<JsonElement>($"api/Cliente/getCliente/{moral}")).GetProperty("rfc").GetString());
        // A client without login gets 401 on the same lookup.
        Assert.Equal(HttpStatusCode.Unauthorized, (await api.CreateClient().GetAsync($"api/Cliente/getCliente/{moral}")).StatusCode);

        // Deletion is a GET that sets baja and answers with a message.
        Assert.Contains("se ha dado de baja", await client.GetStringAsync($"api/Cliente/deleteCliente/{moral}"));
        Assert.True(await db.ExecuteScalarAsync<bool>("SELECT baja FROM cliente WHERE rfc = @moral", new { moral }));
        // The active list drops the client in baja and keeps the other one.
        var activos = Campo(await client.GetFromJsonAsync<JsonElement>("api/Cliente/getClientesActivos"), "rfc");
        Assert.Contains(fisica.ToUpper(), activos);
        Assert.DoesNotContain(moral.ToUpper(), activos);
        await client.GetStringAsync($"api/Cliente/activateCliente/{moral}");
        Assert.False(await db.ExecuteScalarAsync<bool>("SELECT baja FROM cliente WHERE rfc = @moral", new { moral }));
    }

    [Fact]
    public async Task Las_estaciones_de_un_cliente_se_dan_de_alta_cambian_y_dan_de_baja()
    {
        var client = await api.Login();
        var rfc = ApiFactory.Unico("E");
        using var db = ApiFactory.Db();
        // The client is inserted by SQL so the test works only on stations.
        await db.ExecuteAsync("INSERT INTO cliente (rfc, razon_social, moral) VALUES (@rfc, 'GASOLINERA SUR', 1)", new { rfc });
        await client.PostAsJsonAsync("api/Cliente/insertEstacion", new { rfc_cliente = rfc, nombre_estacion = "Estación Norte", cp = "76000", estado = "22" }).Json();
        // Each insert answers with the client's stations in insertion order, so index 0 is Norte
        // and index 1 is Sur.
        var estaciones = await client.PostAsJsonAsync("api/Cliente/insertEstacion", new { rfc_cliente = rfc, nombre_estacion = "Estación Sur", codigo_estacion = "PL/123/EXP/2020" }).Json();
        Assert.Equal(["Estación Norte", "Estación Sur"], Campo(estaciones, "nombre_estacion"));
        var (norte, sur) = (estaciones[0].GetProperty("id").GetInt32(), estaciones[1].GetProperty("id").GetInt32());

        var cambio = await client.PostAsJsonAsync("api/Cliente/updateEstacion", new { id = sur, rfc_cliente = rfc, nombre_estacion = "Estación Sur II", telefono = "4420000000" }).Json();
        Assert.Equal("Estación Sur II", cambio.GetProperty("nombre_estacion").GetString());
        // codigo_estacion was set on insert but left out of the update, and it is now null, so the
        // update overwrites every column with what is sent.
        Assert.Equal(("Estación Sur II", "4420000000", (string?)null), await db.QuerySingleAsync<(string, string, string?)>("SELECT nombre_estacion, telefono, codigo_estacion FROM estacion WHERE id = @sur", new { sur }));

        // Station id 0 does not exist and is refused.
        Assert.Equal(HttpStatusCode.BadRequest, (await client.GetAsync("api/Cliente/deleteEstacion/0")).StatusCode);
        // The delete reply names the station.
        Assert.Contains("Estación Norte", await client.GetStringAsync($"api/Cliente/deleteEstacion/{norte}"));
        Assert.True(await db.ExecuteScalarAsync<bool>("SELECT baja FROM estacion WHERE id = @norte", new { norte }));
        Assert.Equal(["Estación Sur II"], Campo(await client.GetFromJsonAsync<JsonElement>($"api/Cliente/getEstacionesActivas/{rfc}"), "nombre_estacion"));
        await client.GetStringAsync($"api/Cliente/activarEstacion/{norte}");
        // After reactivation both stations are active again.
        Assert.Equal(2, (await client.GetFromJsonAsync<JsonElement>($"api/Cliente/getEstacionesActivas/{rfc}")).GetArrayLength());

        var una = await client.GetFromJsonAsync<JsonElement>($"api/Cliente/getEstacion/{norte}");
        // The single-station reply nests the owning client under rfc_clienteNavigation.
        Assert.Equal("GASOLINERA SUR", una.GetProperty("rfc_clienteNavigation").GetProperty("razon_social").GetString());
    }

    [Fact]
    public async Task Los_equipos_de_una_estacion_se_dan_de_alta_cambian_y_dan_de_baja()
    {
        var (credencial, _, idEstacion) = await ApiFactory.DatosBase();
        var client = await api.Login();
        var (_, tipo) = await TipoEquipo(client, ApiFactory.Unico("Dispensario"));
        // Posts one piece of equipment and expects the literal reply succes. An id of 0 inserts;
        // an existing id updates that row.
        async Task Equipo(int id, string nserie, string marca) => Assert.Equal("succes", await (await client.PostAsJsonAsync("api/Cliente/insertEquipoPorEstacion",
            new { id, id_estacion = idEstacion, id_tipo = tipo, descripcion = "Dispensario", identificador = nserie, nserie, marca })).Content.ReadAsStringAsync());
        await Equipo(0, "S-1", "Wayne");
        await Equipo(0, "S-2", "Wayne");
        using var db = ApiFactory.Db();
        // Ids are read in insertion order, so ids[1] is the S-2 equipment that is changed next.
        var ids = (await db.QueryAsync<int>("SELECT id FROM equipos_detalle WHERE id_estacion = @idEstacion ORDER BY id", new { idEstacion })).ToList();
        // The update replaces both the serial number and the brand of the second piece of
        // equipment.
        await Equipo(ids[1], "S-2B", "Gilbarco");

        var equipos = await client.GetFromJsonAsync<JsonElement>($"api/Cliente/getEquipos/{idEstacion}");
        Assert.Equal(["Gilbarco", "Wayne"], Campo(equipos, "marca").Order());
        Assert.Equal(tipo, equipos[0].GetProperty("id_tipo").GetInt32());

        // Equipment id 0 is refused.
        Assert.Equal(HttpStatusCode.BadRequest, (await client.GetAsync("api/Cliente/deleteEquipo/0")).StatusCode);
        await client.GetStringAsync($"api/Cliente/deleteEquipo/{ids[0]}");
        // The first piece of equipment is in baja and the updated one is still active.
        Assert.Equal([("S-1", true), ("S-2B", false)], await db.QueryAsync<(string, bool)>("SELECT nserie, baja FROM equipos_detalle WHERE id_estacion = @idEstacion ORDER BY id", new { idEstacion }));

        var orden = ApiFactory.Unico("OS");
        // A service order is created through the API for the same station, so its equipment can be
        // read through the order.
        var solicitud = await client.PostAsJsonAsync("api/SolicitudServicio/insertSolicitudServicio", new { num_orden_servicio = orden, id_estacion = idEstacion, clave_inspector = credencial, fecha_solicitud = "2026-12-01", nom_usuario = "admin" }).Json();
        var deLaOrden = await client.GetFromJsonAsync<JsonElement>($"api/Cliente/getEquiposBySolicitud/{solicitud.GetProperty("id").GetInt32()}");
        // The equipment of an order is described as the description followed by a space and the
        // serial number.
        Assert.Contains("Dispensario S-2B", Campo(deLaOrden, "descripcion_equipo"));
    }

    [Fact]
    public async Task El_catalogo_de_equipos_tiene_clasificaciones_tipos_y_equipos()
    {
        var client = await api.Login();
        var nombre = ApiFactory.Unico("Clasif");
        var (idClas, idTipo) = await TipoEquipo(client, nombre);
        // A second classification with the same name is refused.
        Assert.Equal(HttpStatusCode.BadRequest, (await client.PostAsync($"api/Cliente/insertClasificacion/{nombre}", null)).StatusCode);
        using var db = ApiFactory.Db();
        Assert.Equal((nombre, false, idClas), await db.QuerySingleAsync<(string, bool, int)>("SELECT descripcion, baja, id_clasificacion FROM cequipo_tipo WHERE id = @idTipo", new { idTipo }));
        await client.GetAsync($"api/Cliente/deleteClasificacion/{idClas}").Json();
        Assert.True(await db.ExecuteScalarAsync<bool>("SELECT baja FROM cequipo_clasificacion WHERE id = @idClas", new { idClas }));
        await client.GetAsync($"api/Cliente/enableClasificacion/{idClas}").Json();
        Assert.False(await db.ExecuteScalarAsync<bool>("SELECT baja FROM cequipo_clasificacion WHERE id = @idClas", new { idClas }));
        // The type list for the classification holds only the type created above.
        Assert.Equal([idTipo.ToString()], Campo(await client.GetFromJsonAsync<JsonElement>($"api/Cliente/getTipoEquipo/{idClas}"), "id"));
        await client.GetAsync($"api/Cliente/deleteTipo/{idTipo}").Json();
        Assert.True(await db.ExecuteScalarAsync<bool>("SELECT baja FROM cequipo_tipo WHERE id = @idTipo", new { idTipo }));
        // The type is enabled again before equipment is added to the catalog under it.
        await client.GetAsync($"api/Cliente/enableTipo/{idTipo}").Json();

        var ids = new List<int>();
        foreach (var marca in new[] { "Veeder-Root", "Franklin" })
            ids.Add((await client.PostAsJsonAsync("api/Cliente/insertEquipoCreate", new { id_tipo = idTipo, descripcion = "Consola " + nombre, marca, version_interfas = "1.0" }).Json()).GetProperty("id").GetInt32());
        // The filter by type returns the catalog equipment in insertion order.
        Assert.Equal(["Veeder-Root", "Franklin"], Campo(await client.GetFromJsonAsync<JsonElement>($"api/Cliente/getEquiposFilter/{idTipo}"), "marca"));
        // The reply to the update carries the new model.
        var cambio = await client.PostAsJsonAsync("api/Cliente/updateEquipoCreate", new { id = ids[1], id_tipo = idTipo, descripcion = "Consola " + nombre, marca = "Franklin", modelo = "EVO 550" }).Json();
        Assert.Equal("EVO 550", cambio.GetProperty("modelo").GetString());
        await client.GetAsync($"api/Cliente/deleteEquipoCreate/{ids[0]}").Json();
        // The first catalog item is in baja and the second is not.
        Assert.Equal([true, false], await db.QueryAsync<bool>("SELECT baja FROM cequipo WHERE id_tipo = @idTipo ORDER BY id", new { idTipo }));
        var programas = await client.GetFromJsonAsync<JsonElement>("api/Cliente/getEquiposProgramas");
        // The equipment-and-programs list leaves out the item in baja.
        Assert.Equal(["Franklin"], programas.EnumerateArray().Where(e => e.GetProperty("id_tipo").GetInt32() == idTipo).Select(e => e.GetProperty("marca").GetString()));
        var catalogo = await client.GetFromJsonAsync<JsonElement>("api/Cliente/getEquiposCreate");
        // The full catalog keeps the item in baja and labels it Desactivado; the active one is
        // labelled Activo.
        Assert.Equal(["Desactivado", "Activo"], catalogo.EnumerateArray().Where(e => e.GetProperty("id_tipo").GetInt32() == idTipo).Select(e => e.GetProperty("estado").GetString()));
    }

    [Fact]
    public async Task Los_estados_vienen_con_su_etiqueta()
    {
        var clave = ApiFactory.Unico("Q");
        using var db = ApiFactory.Db();
        // The second state key is the first plus R, so one StartsWith filter finds both rows.
        await db.ExecuteAsync("INSERT INTO cestado (c_Estado, estado) VALUES (@clave, 'Querétaro'), (@otra, 'Quintana Roo')", new { clave, otra = clave + "R" });
        var estados = await (await api.Login()).GetFromJsonAsync<JsonElement>("api/Cliente/getEstados");
        var nuestros = estados.EnumerateArray().Where(e => e.GetProperty("c_Estado").GetString()!.StartsWith(clave)).ToList();
        // Each label is the state name followed by its key in parentheses.
        Assert.Equal([$"Querétaro ({clave})", $"Quintana Roo ({clave}R)"], nuestros.Select(e => e.GetProperty("label").GetString()));
        Assert.Equal(clave, nuestros[0].GetProperty("value").GetString());
        var claves = estados.EnumerateArray().Select(e => e.GetProperty("value").GetString()).ToList();
        // Each key in this list must be among the returned values.
        Assert.All("AGU BCN BCS CAM CHP CHH CMX COA COL DUR GUA GRO HID JAL MEX MIC MOR NAY NLE OAX PUE QUE ROO SLP SIN SON TAB TAM TLA VER YUC ZAC".Split(' '), k => Assert.Contains(k, claves));
    }

    [Fact]
    public async Task Lo_que_no_existe_se_rechaza_sin_tocar_nada()
    {
        var client = await api.Login();
        var rfc = ApiFactory.Unico("X");
        // The array builds all nine requests, so they are all sent before the loop awaits them;
        // each one is then expected to fail with 400.
        foreach (var peticion in new[] { client.PostAsJsonAsync("api/Cliente/updateCliente", new { rfc, razon_social = "nadie", moral = false }),
            client.GetAsync($"api/Cliente/getCliente/{rfc}"), client.GetAsync($"api/Cliente/deleteCliente/{rfc}"), client.GetAsync($"api/Cliente/activateCliente/{rfc}"),
            client.PostAsJsonAsync("api/Cliente/updateEstacion", new { id = -1, rfc_cliente = rfc }), client.GetAsync("api/Cliente/activarEstacion/-1"),
            client.GetAsync("api/Cliente/deleteEquipo/-1"), client.GetAsync("api/Cliente/getEquiposBySolicitud/-1"), client.GetAsync("api/Cliente/deleteEquipoCreate/-1") })
            Assert.Equal(HttpStatusCode.BadRequest, (await peticion).StatusCode);
        using var db = ApiFactory.Db();
        // Neither a client nor a station exists for the unused RFC after all nine calls.
        Assert.Equal(0, await db.ExecuteScalarAsync<int>("SELECT COUNT(*) FROM cliente WHERE rfc = @rfc", new { rfc }) + await db.ExecuteScalarAsync<int>("SELECT COUNT(*) FROM estacion WHERE rfc_cliente = @rfc", new { rfc }));
    }
}
