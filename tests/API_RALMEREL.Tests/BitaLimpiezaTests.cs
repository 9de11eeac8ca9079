using System.Net;
using System.Net.Http.Json;
using System.Text.Json;
using Dapper;

namespace API_RALMEREL.Tests.BitacorasEstacion;

// Shared by the station logbook tests (own namespace so its extensions clash with no other file): forms with PNG signatures, catalog rows (ids 4100-4699, questions 'IT-' and 'LD-').
static class Bita
{
    /// <summary>
    /// Each property of the anonymous object becomes a text part through string interpolation, so a
    /// null arrives as an empty string. Each name in firmas adds the same PNG as a file part under
    /// that field name.
    /// </summary>
    public static MultipartFormDataContent Form(object campos, params string[] firmas)
    {
        var f = new MultipartFormDataContent();
        foreach (var p in campos.GetType().GetProperties()) f.Add(new StringContent($"{p.GetValue(campos)}"), p.Name);
        foreach (var k in firmas) f.Add(new ByteArrayContent(ApiFactory.Png), k, "firma.png");
        return f;
    }
    /// <summary>
    /// INSERT IGNORE lets tests seed the same id again without failing, but the first insert keeps
    /// its clasificacion. An id must therefore always be seeded with the same clasificacion. A
    /// question's id and its text are the same string.
    /// </summary>
    public static async Task Catalogo(int id, string clasificacion, params string[] preguntas)
    {
        using var db = ApiFactory.Db();
        await db.ExecuteAsync("INSERT IGNORE INTO bita_cbitacoras (id, clave_bita, clasificacion) VALUES (@id, @id, @clasificacion)", new { id, clasificacion });
        foreach (var p in preguntas) await db.ExecuteAsync("INSERT IGNORE INTO bita_cbita_preg_IT_MTO (id, id_bitacora, pregunta) VALUES (@p, @id, @p)", new { p, id });
    }
    public static async Task<T> Db<T>(string sql, object p) { using var db = ApiFactory.Db(); return await db.ExecuteScalarAsync<T>(sql, p); }
    /// <summary>
    /// Every call logs in a new station with a unique email, so folio counts start at 1 in each
    /// test.
    /// </summary>
    public static Task<(HttpClient client, int idEstacion)> Estacion(this ApiFactory api) => api.LoginEstacion(ApiFactory.Unico("b") + "@localhost");
    public static int I(this JsonElement e, string p) => e.GetProperty(p).GetInt32();
    public static string? S(this JsonElement e, string p) => e.GetProperty(p).GetString();
    public static IEnumerable<T> Cada<T>(this JsonElement e, Func<JsonElement, T> f) => e.EnumerateArray().Select(f);
}

[Collection("api")]
public class BitaLimpiezaTests(ApiFactory api)
{
    const string R = "api/BitaLimpieza/";

    [Fact]
    public async Task Una_bitacora_de_limpieza_se_crea_con_folio_siguiente_y_guarda_sus_datos_y_firma()
    {
        await Bita.Catalogo(4100, "limpieza");
        var (c, est) = await api.Estacion();
        // A fresh station's first record gets folio 1.
        Assert.Equal(1, (await c.GetAsync(R + "createBitacora/4100").Json()).I("folio"));
        var id = (await c.GetAsync(R + "createBitacora/4100").Json()).I("id");
        // Catalog id 0 does not exist and must give 400.
        Assert.Equal(HttpStatusCode.BadRequest, (await c.GetAsync(R + "createBitacora/0")).StatusCode);

        var datos = new { id, fecha_operacion = "2026-03-02", notas = "Trampa de grasas", empresa_realiza = "Limpiezas SA", residuo_recolectado = "Lodos", cant_residuo = "20 kg", hora_revision = "10:30" };
        await c.PostAsync(R + "updateBitacora", Bita.Form(datos, "supervisado_por")).Json();
        var leida = await c.GetAsync(R + $"getBitacoraById/{id}").Json();
        // hora_revision is sent as "10:30" and comes back as "10:30:00".
        Assert.Equal(("Trampa de grasas", "10:30:00"), (leida.S("notas"), leida.S("hora_revision")));
        Assert.Equal(ApiFactory.Png, leida.GetProperty("supervisado_por").GetBytesFromBase64());
        Assert.Equal([2, 1], (await c.GetAsync(R + "getTablaLimpieza/4100").Json()).Cada(r => r.I("folio")));

        // Folio 2 must be stored under the logged-in station, not just under the record id.
        Assert.Equal("2 20 kg", await Bita.Db<string>("SELECT CONCAT(folio, ' ', cant_residuo) FROM bita_reg_limpieza_varias WHERE id = @id AND id_estacion = @est", new { id, est }));
        Assert.Equal(ApiFactory.Png, await Bita.Db<byte[]>("SELECT supervisado_por FROM bita_reg_limpieza_varias WHERE id = @id", new { id }));
    }

    [Fact]
    public async Task Un_periodo_de_limpieza_diaria_tiene_siete_dias_con_respuestas_en_falso_que_se_contestan_y_firman()
    {
        await Bita.Catalogo(4101, "limpieza", "LD-1", "LD-2");
        var (c, est) = await api.Estacion();
        // Monday 2026-03-02 to Sunday 2026-03-08 inclusive gives seven days. With two questions,
        // that is 14 answers, all starting false.
        var reg = (await c.PostAsJsonAsync(R + "createPeriodoLimpiezaDiario", new { id_bitacora = 4101, fecha_operacion = "2026-03-02T00:00:00", fecha_final = "2026-03-08T00:00:00" }).Json())[0];
        Assert.Equal(1, reg.I("folio"));
        var dias = reg.GetProperty("dias");
        Assert.Equal(["lunes 2026-03-02", "martes 2026-03-03", "miércoles 2026-03-04", "jueves 2026-03-05", "viernes 2026-03-06", "sábado 2026-03-07", "domingo 2026-03-08"], dias.Cada(d => d.S("day_name") + " " + d.S("fecha")));
        Assert.All(dias.EnumerateArray(), d => Assert.Equal([false, false], d.GetProperty("respuestas").Cada(r => r.GetProperty("respuesta").GetBoolean())));
        // Start after end returns a JSON message instead of a period.
        var alReves = await c.PostAsJsonAsync(R + "createPeriodoLimpiezaDiario", new { id_bitacora = 4101, fecha_operacion = "2026-03-09", fecha_final = "2026-03-02" }).Json();
        Assert.StartsWith("La fecha inicial debe ser mayor a la fecha final", alReves.S("message"));

        int id = reg.I("id"), dia = dias[1].I("id");
        // Changes the second answer of the second day. The response carries the whole period, so
        // the change is read from there.
        var cambio = await c.PostAsJsonAsync(R + "updateRespuestaLimpiezaDiario", new { id = dias[1].GetProperty("respuestas")[1].I("id"), id_dia = dia, respuesta = true }).Json();
        Assert.True(cambio[0].GetProperty("dias")[1].GetProperty("respuestas")[1].GetProperty("respuesta").GetBoolean());
        // The request field is registro_no_programanda and the response field is
        // registro_no_programado. Both names must stay exactly as written.
        await c.PostAsync(R + "updateFirmaRegistroLimpieza", Bita.Form(new { id, registro_no_programanda = "Derrame en isla 2" }, "firma_encargado")).Json();
        var firmado = await c.PostAsync(R + "updateFirmaByDiaLimpiezaDiario", Bita.Form(new { id = dia, id_reg_limpieza = id, hora_revision = "08:15" }, "supervisado")).Json();
        Assert.Equal("08:15:00", firmado[0].GetProperty("dias")[1].S("hora_revision"));
        var periodo = (await c.GetAsync(R + $"getPeriodoLimpiezaDiario/{id}").Json())[0];
        Assert.Equal("Derrame en isla 2", periodo.S("registro_no_programado"));
        Assert.Equal(await Bita.Db<DateTime>("SELECT fecha_creacion FROM bita_reg_limpieza_varias WHERE id = @id", new { id }), periodo.GetProperty("fecha_creacion").GetDateTime());
        var tabla = await c.GetAsync(R + "getTablaLimpiezaDiario/4101").Json();
        Assert.Equal(ApiFactory.Png, Assert.Single(tabla.EnumerateArray()).GetProperty("firma_encargado").GetBytesFromBase64());

        Assert.Equal(1, await Bita.Db<int>("SELECT COUNT(*) FROM bita_reg_limpieza_varias WHERE id_estacion = @est", new { est }));
        // 7 days × 2 questions = 14 rows, with exactly one set to true, so the sum is 1.
        Assert.Equal("14 1", await Bita.Db<string>("SELECT CONCAT(COUNT(*), ' ', SUM(r.respuesta)) FROM bita_resp_lim_diario r JOIN bita_dias_limpieza d ON d.id = r.id_dia WHERE d.id_reg_limpieza = @id", new { id }));
        Assert.Equal(ApiFactory.Png, await Bita.Db<byte[]>("SELECT supervisado FROM bita_dias_limpieza WHERE id = @dia", new { dia }));
        Assert.Equal(ApiFactory.Png, await Bita.Db<byte[]>("SELECT firma_encargado FROM bita_reg_limpieza_varias WHERE id = @id", new { id }));
    }

    [Fact]
    public async Task Una_estacion_no_lee_ni_cambia_la_limpieza_diaria_de_otra()
    {
        await Bita.Catalogo(4101, "limpieza", "LD-1", "LD-2");
        var (a, _) = await api.Estacion();
        var (b, _) = await api.Estacion();
        object Periodo() => new { id_bitacora = 4101, fecha_operacion = "2026-03-02T00:00:00", fecha_final = "2026-03-08T00:00:00" };
        var reg = (await a.PostAsJsonAsync(R + "createPeriodoLimpiezaDiario", Periodo()).Json())[0];
        var propio = (await b.PostAsJsonAsync(R + "createPeriodoLimpiezaDiario", Periodo()).Json())[0].I("id");
        int id = reg.I("id"), dia = reg.GetProperty("dias")[0].I("id"), resp = reg.GetProperty("dias")[0].GetProperty("respuestas")[0].I("id");

        // Reading another station's period gives an empty array, not an error.
        Assert.Equal(0, (await b.GetAsync(R + $"getPeriodoLimpiezaDiario/{id}").Json()).GetArrayLength());
        Assert.Equal(HttpStatusCode.BadRequest, (await b.PostAsJsonAsync(R + "updateRespuestaLimpiezaDiario", new { id = resp, id_dia = dia, respuesta = true })).StatusCode);
        // b passes its own period id with a day from a's period. This must still be refused, so
        // the day has to belong to the given period.
        Assert.Equal(HttpStatusCode.BadRequest, (await b.PostAsync(R + "updateFirmaByDiaLimpiezaDiario", Bita.Form(new { id = dia, id_reg_limpieza = propio, hora_revision = "08:15" }, "supervisado"))).StatusCode);
        // No answer turned true and no day got a signature: "0 0".
        Assert.Equal("0 0", await Bita.Db<string>("SELECT CONCAT(SUM(r.respuesta), ' ', COUNT(d.supervisado)) FROM bita_resp_lim_diario r JOIN bita_dias_limpieza d ON d.id = r.id_dia WHERE d.id_reg_limpieza = @id", new { id }));
    }
}
