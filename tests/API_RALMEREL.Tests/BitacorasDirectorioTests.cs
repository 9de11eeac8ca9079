/*
 * Exercises a station's technician and signature directories through the api/Bitacoras endpoints.
 * Each test logs in a fresh station. Entries are created with id 0, edited by passing their id,
 * soft-deleted by setting baja and reactivated, and each write answers with the list it affected.
 * An entry belongs either to one bitácora or to a classification. The last test checks that a
 * station's directory is invisible to another station and cannot be changed by it.
 */
using System.Net;
using System.Net.Http.Json;
using System.Text.Json;
using Dapper;

namespace API_RALMEREL.Tests;

[Collection("api")]
public class BitacorasDirectorioTests(ApiFactory api)
{
    /// <summary>
    /// Seeds bitácora 3002, skipped when already present, and logs in a new station with a unique
    /// email, returning its client and id.
    /// </summary>
    async Task<(HttpClient client, int id)> Estacion()
    {
        using var db = ApiFactory.Db();
        await db.ExecuteAsync("INSERT IGNORE INTO bita_cbitacoras (id, clave_bita, nom_bita, clasificacion) VALUES (3002, '3002', 'Directorio', 'gestion')");
        return await api.LoginEstacion(ApiFactory.Unico("d") + "@localhost");
    }

    /// <summary>
    /// Fails unless the response is 200, then returns the items of the JSON array.
    /// </summary>
    static async Task<JsonElement[]> Lista(Task<HttpResponseMessage> peticion)
    {
        var resp = await peticion;
        Assert.Equal(HttpStatusCode.OK, resp.StatusCode);
        return (await resp.Content.ReadFromJsonAsync<JsonElement>()).EnumerateArray().ToArray();
    }

    static Task<HttpResponseMessage> Post(HttpClient c, string accion, object datos) => c.PostAsJsonAsync("api/Bitacoras/" + accion, datos);

    static int Id(JsonElement e) => e.GetProperty("id").GetInt32();

    [Fact]
    public async Task La_estacion_lleva_su_directorio_tecnico_por_bitacora_y_por_clasificacion()
    {
        var (c, id) = await Estacion();
        const string alta = "insertOrUpdateDirectorioTecnico";
        await Post(c, alta, new { id = 0, id_bitacora = 3002, nombre = "Juan Pérez", telefono = "4421234567" });
        // Each insert returns the whole directory for that bitácora, here both technicians in
        // insertion order.
        var dos = await Lista(Post(c, alta, new { id = 0, id_bitacora = 3002, nombre = "Ana López", telefono = "4427654321" }));
        Assert.Equal(["Juan Pérez", "Ana López"], dos.Select(t => t.GetProperty("nombre").GetString()));
        // An entry given a classification instead of a bitácora id goes into a separate list,
        // which is returned alone.
        var limpieza = await Lista(Post(c, alta, new { id = 0, clasificacion = "limpieza", nombre = "Luis Ramos", telefono = "4420000000" }));
        Assert.Equal("limpieza", Assert.Single(limpieza).GetProperty("clasificacion").GetString());
        var ana = Id(dos[1]);
        // Passing an existing id updates that entry in place.
        await Post(c, alta, new { id = Id(dos[0]), id_bitacora = 3002, nombre = "Juan Pérez R.", telefono = "4429999999" });

        // Id 0 cannot be deleted.
        Assert.Equal(HttpStatusCode.BadRequest, (await Post(c, "deleteDirectorioTecnico", new { id = 0 })).StatusCode);
        var baja = await Lista(Post(c, "deleteDirectorioTecnico", new { id = ana }));
        // Deletion only marks baja, so the entry stays in the returned list.
        Assert.True(baja.Single(t => Id(t) == ana).GetProperty("baja").GetBoolean());
        // The bitácora list still holds both technicians, including the one marked baja.
        Assert.Equal(2, (await Lista(c.GetAsync("api/Bitacoras/getDirectorioTecnico/3002"))).Length);
        // The classification is given in capitals in the route and still finds the lowercase
        // "limpieza" entry.
        Assert.Single(await Lista(c.GetAsync("api/Bitacoras/getDirectorioTecnico/LIMPIEZA")));
        using var db = ApiFactory.Db();
        var filas = await db.QueryAsync<(string, string, bool)>("SELECT nombre, telefono, baja FROM bita_ctecnicos WHERE id_estacion = @id ORDER BY id", new { id });
        Assert.Equal([("Juan Pérez R.", "4429999999", false), ("Ana López", "4427654321", true), ("Luis Ramos", "4420000000", false)], filas);
        await Post(c, "activateDirectorioTecnico", new { id = ana });
        Assert.False(await db.ExecuteScalarAsync<bool>("SELECT baja FROM bita_ctecnicos WHERE id = @ana", new { ana }));
    }

    /// <summary>
    /// Builds the multipart body for a signature entry: the id, either id_bitacora or clasificacion
    /// under campo, the name, and the PNG as a file part named firma.
    /// </summary>
    static MultipartFormDataContent Firma(int id, string campo, string valor, string nombre, byte[] png) => new()
    {
        { new StringContent(id.ToString()), "id" }, { new StringContent(valor), campo },
        { new StringContent(nombre), "nombre" }, { new ByteArrayContent(png), "firma", "firma.png" },
    };

    [Fact]
    public async Task La_estacion_lleva_su_directorio_de_firmas_con_la_imagen_de_cada_firma()
    {
        var (c, id) = await Estacion();
        const string url = "api/Bitacoras/insertOrUpdateDirectorioFirma";
        var png = BitacorasCuentaTests.Png(120, 60);
        var r = await Lista(c.PostAsync(url, Firma(0, "id_bitacora", "3002", "Gerente", png)));
        // The returned signature decodes to exactly the uploaded bytes.
        Assert.Equal(png, Assert.Single(r).GetProperty("firma").GetBytesFromBase64());
        Assert.Single(await Lista(c.PostAsync(url, Firma(0, "clasificacion", "mantenimiento", "Encargado", png))));
        // An empty file part is refused with a message.
        var vacia = await c.PostAsync(url, Firma(0, "id_bitacora", "3002", "Sin firma", []));
        Assert.Contains("no se proporcionó la firma", await vacia.Content.ReadAsStringAsync());
        var otra = BitacorasCuentaTests.Png(200, 80);
        // Updating the first entry replaces both its name and its image.
        await c.PostAsync(url, Firma(Id(r[0]), "id_bitacora", "3002", "Gerente General", otra));

        var baja = await Lista(Post(c, "deleteDirectorioFirma", new { id = Id(r[0]) }));
        // The bitácora list now holds that single entry, marked baja.
        Assert.True(Assert.Single(baja).GetProperty("baja").GetBoolean());
        Assert.Equal("Encargado", Assert.Single(await Lista(c.GetAsync("api/Bitacoras/getDirectorioFirma/mantenimiento"))).GetProperty("nombre").GetString());
        await Post(c, "activateDirectorioFirma", new { id = Id(r[0]) });
        Assert.False(Assert.Single(await Lista(c.GetAsync("api/Bitacoras/getDirectorioFirma/3002"))).GetProperty("baja").GetBoolean());
        using var db = ApiFactory.Db();
        var filas = await db.QueryAsync<(string, string, bool)>("SELECT nombre, HEX(firma), baja FROM bita_cfirmaAutorizada WHERE id_estacion = @id ORDER BY id", new { id });
        // MySQL HEX and Convert.ToHexString both give uppercase hex, so the stored images compare
        // as strings.
        Assert.Equal([("Gerente General", Convert.ToHexString(otra), false), ("Encargado", Convert.ToHexString(png), false)], filas);
    }

    [Fact]
    public async Task Una_estacion_no_ve_ni_da_de_baja_el_directorio_de_otra()
    {
        var (a, idA) = await Estacion();
        var (b, _) = await Estacion();
        var tec = await Lista(Post(a, "insertOrUpdateDirectorioTecnico", new { id = 0, id_bitacora = 3002, nombre = "Técnico A", telefono = "1" }));
        var firma = await Lista(a.PostAsync("api/Bitacoras/insertOrUpdateDirectorioFirma", Firma(0, "id_bitacora", "3002", "Firma A", BitacorasCuentaTests.Png(10, 10))));
        // Station b's attempts to delete or update a's entries are refused with 400.
        Assert.Equal(HttpStatusCode.BadRequest, (await Post(b, "deleteDirectorioTecnico", new { id = Id(tec[0]) })).StatusCode);
        Assert.Equal(HttpStatusCode.BadRequest, (await Post(b, "deleteDirectorioFirma", new { id = Id(firma[0]) })).StatusCode);
        Assert.Equal(HttpStatusCode.BadRequest, (await Post(b, "insertOrUpdateDirectorioTecnico", new { id = Id(tec[0]), id_bitacora = 3002, nombre = "Técnico B", telefono = "2" })).StatusCode);
        Assert.Equal(HttpStatusCode.BadRequest, (await b.PostAsync("api/Bitacoras/insertOrUpdateDirectorioFirma", Firma(Id(firma[0]), "id_bitacora", "3002", "Firma B", BitacorasCuentaTests.Png(10, 10)))).StatusCode);
        // Station b's own lists stay empty.
        Assert.Empty(await Lista(b.GetAsync("api/Bitacoras/getDirectorioTecnico/3002")));
        Assert.Empty(await Lista(b.GetAsync("api/Bitacoras/getDirectorioFirma/3002")));
        using var db = ApiFactory.Db();
        // SUM(baja) of 0 over both of a's tables shows that none of b's requests marked an entry.
        Assert.Equal(0, await db.ExecuteScalarAsync<int>("SELECT (SELECT SUM(baja) FROM bita_ctecnicos WHERE id_estacion = @idA) + (SELECT SUM(baja) FROM bita_cfirmaAutorizada WHERE id_estacion = @idA)", new { idA }));
        // a's entries keep their original names.
        Assert.Equal("Técnico A Firma A", await db.ExecuteScalarAsync<string>("SELECT CONCAT((SELECT nombre FROM bita_ctecnicos WHERE id_estacion = @idA), ' ', (SELECT nombre FROM bita_cfirmaAutorizada WHERE id_estacion = @idA))", new { idA }));
    }
}
