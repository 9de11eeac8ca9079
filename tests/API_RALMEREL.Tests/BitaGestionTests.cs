/*
 * Runs the BitaGestion endpoints end to end against the real app and test database from
 * ApiFactory. Each test seeds the log catalog row it needs and logs in as a freshly made station.
 * It then drives create, update and list calls over HTTP and checks both the JSON answers and the
 * stored rows with Dapper. A new station per test keeps folios, products and records apart, so no
 * test depends on another's data.
 */
using System.Net;
using System.Net.Http.Json;
using System.Text.Json;
using System.Text.Json.Nodes;
using Dapper;

namespace API_RALMEREL.Tests;

/// <summary>
/// Joins the api collection, so every test class in it shares one ApiFactory instance, and xUnit
/// runs the tests of one collection one at a time.
/// </summary>
[Collection("api")]
public class BitaGestionTests(ApiFactory api)
{
    /// <summary>
    /// A data URL wrapping the test PNG; the asserts below expect the stored signature column to
    /// hold the raw PNG bytes, without the prefix.
    /// </summary>
    static readonly string Firma = "data:image/png;base64," + Convert.ToBase64String(ApiFactory.Png);

    /// <summary>
    /// Seeds a gestion log type with the given id and a clave of G plus the id, so 3700 gives
    /// G3700. INSERT IGNORE makes reseeding an existing id do nothing, so several tests and
    /// repeated runs can share ids 3700 to 3702.
    /// </summary>
    static async Task Bitacora(int id, string nombre)
    {
        using var db = ApiFactory.Db();
        await db.ExecuteAsync("INSERT IGNORE INTO bita_cbitacoras (id, clave_bita, nom_bita, clasificacion, baja) VALUES (@id, @clave, @nombre, 'gestion', 0)", new { id, clave = "G" + id, nombre });
    }

    /// <summary>
    /// Each call makes a new client and station with a unique address, a g followed by 12 hex
    /// digits at localhost, so the station's folios start at 1.
    /// </summary>
    async Task<(HttpClient client, int idEstacion)> Estacion() => await api.LoginEstacion(ApiFactory.Unico("g") + "@localhost");

    [Fact]
    public async Task Actualizacion_de_precios_crea_folios_y_guarda_precio_con_firma()
    {
        await Bitacora(3700, "Actualización de precios");
        var (client, idEstacion) = await Estacion();
        // Id 0 is refused with 400 before any record is made.
        Assert.Equal(HttpStatusCode.BadRequest, (await client.GetAsync("api/BitaGestion/createActualizacionPrecio/0")).StatusCode);
        var r1 = await client.GetAsync("api/BitaGestion/createActualizacionPrecio/3700").Json();
        var r2 = await client.GetAsync("api/BitaGestion/createActualizacionPrecio/3700").Json();
        // Two creates for the same station and log give folios 1 and 2, so each create takes the
        // next number.
        Assert.Equal(1, r1.GetProperty("folio").GetInt32());
        Assert.Equal(2, r2.GetProperty("folio").GetInt32());
        var detalles = r2.GetProperty("bita_actualiza_precio_detalles");
        // A new price record comes with its 15 detail lines already created.
        Assert.Equal(15, detalles.GetArrayLength());

        var idReg = r2.GetProperty("id").GetInt32();
        var idDet = detalles[0].GetProperty("id").GetInt32();
        // Multipart is used because the signature goes as a file part; id is the detail line and
        // id_act_precio is its parent record, while the prices and the date go as text.
        var form = new MultipartFormDataContent
        {
            { new StringContent(idDet.ToString()), "id" }, { new StringContent(idReg.ToString()), "id_act_precio" },
            { new StringContent("CRE-001"), "folio_cre" }, { new StringContent("2026-03-01"), "fecha_act" },
            { new StringContent("23.45"), "precio_regular" }, { new StringContent("25.10"), "precio_prem" },
            { new StringContent("26.90"), "precio_diesel" }, { new ByteArrayContent(ApiFactory.Png), "firma_autoriza", "firma.png" },
        };
        var act = await client.PostAsync("api/BitaGestion/updatePrecio", form).Json();
        // The update answers with the whole parent record, so the changed line is found by id
        // rather than by position.
        var det = act.GetProperty("bita_actualiza_precio_detalles").EnumerateArray().Single(d => d.GetProperty("id").GetInt32() == idDet);
        Assert.Equal(23.45m, det.GetProperty("precio_regular").GetDecimal());

        var tabla = await client.GetAsync("api/BitaGestion/getTablaPrecios/3700").Json();
        // The table lists the newest folio first; its first row, folio 2, reads 1 de 15 Completado
        // because only one of its 15 lines was filled.
        Assert.Equal(new[] { 2, 1 }, tabla.EnumerateArray().Select(t => t.GetProperty("folio").GetInt32()));
        Assert.Equal("1 de 15 Completado", tabla[0].GetProperty("totalRegistros").GetString());
        using var db = ApiFactory.Db();
        // The stored row shows that the text prices became decimals, the uploaded file bytes were
        // kept unchanged, and the date 2026-03-01 was stored at midnight.
        var fila = await db.QuerySingleAsync("SELECT folio_cre, precio_diesel, firma_autoriza, fecha_act FROM bita_actualiza_precio_detalle WHERE id = @idDet", new { idDet });
        Assert.Equal("CRE-001", (string)fila.folio_cre);
        Assert.Equal(26.90m, (decimal)fila.precio_diesel);
        Assert.Equal(ApiFactory.Png, (byte[])fila.firma_autoriza);
        Assert.Equal(new DateTime(2026, 3, 1), (DateTime)fila.fecha_act);
        // 30 lines in all for this station: 2 records times 15 lines.
        Assert.Equal(30, await db.ExecuteScalarAsync<int>("SELECT COUNT(*) FROM bita_actualiza_precio_detalle d JOIN bita_actualiza_precio p ON p.id = d.id_act_precio WHERE p.id_estacion = @idEstacion", new { idEstacion }));
    }

    [Fact]
    public async Task Productos_se_agregan_renombran_dan_de_baja_y_reactivan()
    {
        var (client, idEstacion) = await Estacion();
        // Id 0 inserts a new product; the answer is the station's product list, which holds both
        // products after the second insert.
        await client.PostAsJsonAsync("api/BitaGestion/insertOrUpdateProducto", new { id = 0, producto = "Magna" }).Json();
        var todos = await client.PostAsJsonAsync("api/BitaGestion/insertOrUpdateProducto", new { id = 0, producto = "Diesel" }).Json();
        Assert.Equal(2, todos.GetArrayLength());
        // Ids are read by position, in the order the list returns them: Magna first, Diesel
        // second.
        int magna = todos[0].GetProperty("id").GetInt32(), diesel = todos[1].GetProperty("id").GetInt32();
        // A non-zero id renames the existing product instead of adding one.
        await client.PostAsJsonAsync("api/BitaGestion/insertOrUpdateProducto", new { id = magna, producto = "Magna 87" }).Json();
        await client.PostAsJsonAsync("api/BitaGestion/deleteProducto", new { id = diesel }).Json();
        // Deleting id 0 fails with 400 and a message containing no fue posible eliminar.
        var malo = await client.PostAsJsonAsync("api/BitaGestion/deleteProducto", new { id = 0 });
        Assert.Equal(HttpStatusCode.BadRequest, malo.StatusCode);
        Assert.Contains("no fue posible eliminar", await malo.Content.ReadAsStringAsync());

        var activos = await client.GetAsync("api/BitaGestion/getProductoActivo").Json();
        // Only products that are not withdrawn count as active, so the renamed Magna is the single
        // entry.
        Assert.Equal("Magna 87", activos.EnumerateArray().Single().GetProperty("producto").GetString());
        using var db = ApiFactory.Db();
        // Deleting only sets baja; the row stays and can be brought back.
        Assert.True(await db.ExecuteScalarAsync<bool>("SELECT baja FROM bita_cproducto WHERE id = @diesel", new { diesel }));
        await client.PostAsJsonAsync("api/BitaGestion/activateProducto", new { id = diesel }).Json();
        Assert.Equal(2, (await client.GetAsync("api/BitaGestion/getProductoActivo").Json()).GetArrayLength());
        Assert.Equal(new[] { "Diesel", "Magna 87" }, await db.QueryAsync<string>("SELECT producto FROM bita_cproducto WHERE id_estacion = @idEstacion AND baja = 0 ORDER BY producto", new { idEstacion }));
    }

    [Fact]
    public async Task Recepcion_de_producto_pide_productos_activos_y_guarda_descargas_y_firma()
    {
        await Bitacora(3701, "Recepción y descarga de producto");
        var (client, idEstacion) = await Estacion();
        // A reception cannot be created while the station has no active product; the answer is 400
        // with No existen productos activos.
        var sinProductos = await client.GetAsync("api/BitaGestion/createRecepcionDescargaProducto/3701");
        Assert.Equal(HttpStatusCode.BadRequest, sinProductos.StatusCode);
        Assert.Contains("No existen productos activos", await sinProductos.Content.ReadAsStringAsync());

        using var db = ApiFactory.Db();
        // Two products are written straight to the table; their ids, in id order, feed the detail
        // lines below.
        var prods = (await db.QueryAsync<int>("INSERT INTO bita_cproducto (id_estacion, producto, baja) VALUES (@idEstacion, 'Magna', 0), (@idEstacion, 'Premium', 0); SELECT id FROM bita_cproducto WHERE id_estacion = @idEstacion ORDER BY id;", new { idEstacion })).ToArray();
        await client.GetAsync("api/BitaGestion/createRecepcionDescargaProducto/3701").Json();
        // The first create is only there so that this one gets folio 2.
        var reg = await client.GetAsync("api/BitaGestion/createRecepcionDescargaProducto/3701").Json();
        Assert.Equal(2, reg.GetProperty("folio").GetInt32());
        // The checklist flags of a new record come back as false, not null.
        Assert.False(reg.GetProperty("guantes").GetBoolean());

        var id = reg.GetProperty("id").GetInt32();
        // Signatures travel as data URLs or null, and times as HH:mm strings; the two lines point
        // at the two products.
        var upd = new
        {
            id, guantes = true, tierra_fisica = true, extintores = true, calzas = false, biombos = true, num_sello_1 = "S-100", num_sello_2 = "S-101",
            nombre_chofer = "Pedro Gómez", firma_chofer = Firma, observaciones = "Sin novedad", firma_autoriza = (string?)null,
            bita_recepcion_producto_detalles = new[]
            {
                new { id_producto = prods[0], litros = "20000", fac_rem = "F-1", hora_inicio = "08:00", hora_fin = "08:45" },
                new { id_producto = prods[1], litros = "10000", fac_rem = "F-2", hora_inicio = "09:00", hora_fin = "09:30" },
            },
        };
        var resp = await client.PostAsJsonAsync("api/BitaGestion/updateRecepcionDescargaProducto", upd).Json();
        Assert.Equal(2, resp.GetProperty("bita_recepcion_producto_detalles").GetArrayLength());
        // The same payload is sent again, but with the lines as the server returned them, now
        // carrying their ids; the count staying at 2 shows that known lines are not added twice.
        var otraVez = JsonSerializer.SerializeToNode(upd)!;
        otraVez["bita_recepcion_producto_detalles"] = JsonNode.Parse(resp.GetProperty("bita_recepcion_producto_detalles").GetRawText());
        resp = await client.PostAsJsonAsync("api/BitaGestion/updateRecepcionDescargaProducto", otraVez).Json();
        Assert.Equal(2, resp.GetProperty("bita_recepcion_producto_detalles").GetArrayLength());
        Assert.Equal("Pedro Gómez", resp.GetProperty("nombre_chofer").GetString());

        var tabla = await client.GetAsync("api/BitaGestion/getTablaRecepcionDescargaProducto/3701").Json();
        Assert.Equal(new[] { 2, 1 }, tabla.EnumerateArray().Select(t => t.GetProperty("folio").GetInt32()));
        // A null firma_autoriza stays NULL in the table, while the driver's data URL was stored as
        // PNG bytes.
        var fila = await db.QuerySingleAsync("SELECT guantes, calzas, num_sello_2, firma_chofer, firma_autoriza FROM bita_recepcion_producto WHERE id = @id", new { id });
        Assert.Equal(ApiFactory.Png, (byte[])fila.firma_chofer);
        Assert.Null(fila.firma_autoriza);
        Assert.Equal("S-101", (string)fila.num_sello_2);
        // TIME columns read back as 08:00:00; each string pairs a line's start time with its
        // litres.
        Assert.Equal(new[] { "08:00:00|20000", "09:00:00|10000" }, await db.QueryAsync<string>("SELECT CONCAT(hora_inicio, '|', litros) FROM bita_recepcion_producto_detalle WHERE id_recepcion = @id ORDER BY hora_inicio", new { id }));
    }

    [Fact]
    public async Task Dispensarios_guardan_posiciones_firmas_y_actualizan_lineas()
    {
        await Bitacora(3702, "Dispensarios");
        var (client, idEstacion) = await Estacion();
        // As with prices, id 0 is refused with 400.
        Assert.Equal(HttpStatusCode.BadRequest, (await client.GetAsync("api/BitaGestion/createDispensario/0")).StatusCode);
        await client.GetAsync("api/BitaGestion/createDispensario/3702").Json();
        var reg = await client.GetAsync("api/BitaGestion/createDispensario/3702").Json();
        Assert.Equal(2, reg.GetProperty("folio").GetInt32());

        var id = reg.GetProperty("id").GetInt32();
        // Upd keeps the header fields fixed and takes whatever lines a call needs.
        object Upd(params object[] lineas) => new { id, fecha_operacion = "2026-03-02T10:00:00", descripcion_act = "Calibración", nombre_realiza = "Ana", firma_realiza = Firma, nombre_supervisa = "Luis", firma_supervisa = Firma, bita_dispensario_detalles = lineas };
        var r = await client.PostAsJsonAsync("api/BitaGestion/updateDispensario", Upd(
            new { id = 0, num_dispensario = 1, posicion_carga = 1, hora_inicio = "10:00", hora_final = "10:20" },
            new { id = 0, num_dispensario = 1, posicion_carga = 2, hora_inicio = "10:30", hora_final = "10:50" })).Json();
        var lineas = r.GetProperty("bita_dispensario_detalles");
        Assert.Equal(2, lineas.GetArrayLength());
        var idLinea = lineas[0].GetProperty("id").GetInt32();
        // Only the first line is sent, with its id and position 3; the end state shows it was
        // changed in place and that the unsent second line was kept.
        await client.PostAsJsonAsync("api/BitaGestion/updateDispensario", Upd(new { id = idLinea, num_dispensario = 1, posicion_carga = 3, hora_inicio = "11:00", hora_final = "11:15" })).Json();

        var uno = await client.GetAsync($"api/BitaGestion/getDispensario/{id}").Json();
        Assert.Equal("Calibración", uno.GetProperty("descripcion_act").GetString());
        var tabla = await client.GetAsync("api/BitaGestion/getTablaDispensarios/3702").Json();
        Assert.Equal(new[] { 2, 1 }, tabla.EnumerateArray().Select(t => t.GetProperty("folio").GetInt32()));
        using var db = ApiFactory.Db();
        // The ISO date string was stored as a DATETIME and both signatures as raw PNG bytes; the
        // lines end up at position 2 (untouched) and position 3 (changed).
        var fila = await db.QuerySingleAsync("SELECT firma_realiza, firma_supervisa, fecha_operacion FROM bita_dispensario WHERE id = @id", new { id });
        Assert.Equal(ApiFactory.Png, (byte[])fila.firma_supervisa);
        Assert.Equal(new DateTime(2026, 3, 2, 10, 0, 0), (DateTime)fila.fecha_operacion);
        Assert.Equal(new[] { "2|10:30:00", "3|11:00:00" }, await db.QueryAsync<string>("SELECT CONCAT(posicion_carga, '|', hora_inicio) FROM bita_dispensario_detalle WHERE id_reg_dispensario = @id ORDER BY posicion_carga", new { id }));
    }

    [Fact]
    public async Task Cada_estacion_tiene_sus_folios_y_no_ve_ni_cambia_registros_ajenos()
    {
        // All three log types are seeded because station A creates one record of each below.
        await Bitacora(3700, "Actualización de precios");
        await Bitacora(3701, "Recepción y descarga de producto");
        await Bitacora(3702, "Dispensarios");
        var (a, idA) = await Estacion();
        var (b, _) = await Estacion();
        var deA = await a.GetAsync("api/BitaGestion/createDispensario/3702").Json();
        var deB = await b.GetAsync("api/BitaGestion/createDispensario/3702").Json();
        // Both stations get folio 1 for the same log type, so numbering is kept per station.
        Assert.Equal(1, deB.GetProperty("folio").GetInt32());
        Assert.Equal(1, deA.GetProperty("folio").GetInt32());
        int idDisp = deA.GetProperty("id").GetInt32();
        // Asking for another station's record by id answers 204 with no body.
        var ajeno = await b.GetAsync($"api/BitaGestion/getDispensario/{idDisp}");
        Assert.Equal(HttpStatusCode.NoContent, ajeno.StatusCode);
        Assert.Equal(1, (await b.GetAsync("api/BitaGestion/getTablaDispensarios/3702").Json()).GetArrayLength());

        // Disp builds an update with one line whose id and loading position are given; position 9
        // marks the changes that B attempts.
        object Disp(int id, int linea, int posicion) => new { id, descripcion_act = "Cambio " + posicion, bita_dispensario_detalles = new[] { new { id = linea, num_dispensario = 1, posicion_carga = posicion, hora_inicio = "10:00", hora_final = "10:20" } } };
        // A makes the records and ids that B will try to touch: a dispenser line, a product, a
        // price record and a reception.
        var lineaA = (await a.PostAsJsonAsync("api/BitaGestion/updateDispensario", Disp(idDisp, 0, 1)).Json()).GetProperty("bita_dispensario_detalles")[0].GetProperty("id").GetInt32();
        var producto = (await a.PostAsJsonAsync("api/BitaGestion/insertOrUpdateProducto", new { id = 0, producto = "Magna" }).Json())[0].GetProperty("id").GetInt32();
        var precio = await a.GetAsync("api/BitaGestion/createActualizacionPrecio/3700").Json();
        var recepcion = (await a.GetAsync("api/BitaGestion/createRecepcionDescargaProducto/3701").Json()).GetProperty("id").GetInt32();
        // The form targets A's first price line and its record.
        var form = new MultipartFormDataContent { { new StringContent(precio.GetProperty("bita_actualiza_precio_detalles")[0].GetProperty("id").ToString()), "id" }, { new StringContent(precio.GetProperty("id").ToString()), "id_act_precio" }, { new StringContent("CRE-B"), "folio_cre" }, { new StringContent("2026-03-01"), "fecha_act" } };
        // Each of B's five attempts must get 400: A's price line, A's product, A's reception, A's
        // dispenser record, and B's own dispenser record carrying A's line id. The last one shows
        // that a line id from another station is refused even under the station's own record.
        foreach (var peticion in new[] { b.PostAsync("api/BitaGestion/updatePrecio", form), b.PostAsJsonAsync("api/BitaGestion/insertOrUpdateProducto", new { id = producto, producto = "De B" }),
            b.PostAsJsonAsync("api/BitaGestion/updateRecepcionDescargaProducto", new { id = recepcion, nombre_chofer = "Chofer B" }),
            b.PostAsJsonAsync("api/BitaGestion/updateDispensario", Disp(idDisp, 0, 9)), b.PostAsJsonAsync("api/BitaGestion/updateDispensario", Disp(deB.GetProperty("id").GetInt32(), lineaA, 9)) })
            Assert.Equal(HttpStatusCode.BadRequest, (await peticion).StatusCode);

        using var db = ApiFactory.Db();
        // One query gathers the checks. The product is still Magna and still A's, so the
        // comparison gives 1. No price line got folio_cre, the reception has no driver name, no
        // line has position 9, and A's description is still Cambio 1. COUNT of a column counts
        // only non-null values.
        Assert.Equal("Magna 1 0 0 0 Cambio 1", await db.ExecuteScalarAsync<string>(@"SELECT CONCAT((SELECT CONCAT(producto, ' ', id_estacion = @idA) FROM bita_cproducto WHERE id = @producto), ' ',
            (SELECT COUNT(folio_cre) FROM bita_actualiza_precio_detalle WHERE id_act_precio = @idPrecio), ' ', (SELECT COUNT(nombre_chofer) FROM bita_recepcion_producto WHERE id = @recepcion), ' ',
            (SELECT COUNT(*) FROM bita_dispensario_detalle WHERE posicion_carga = 9 AND (id_reg_dispensario = @idDisp OR id = @lineaA)), ' ', (SELECT descripcion_act FROM bita_dispensario WHERE id = @idDisp))",
            new { idA, producto, idPrecio = precio.GetProperty("id").GetInt32(), recepcion, idDisp, lineaA }));
    }
}
