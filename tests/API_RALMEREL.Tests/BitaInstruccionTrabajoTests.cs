/*
 * Exercises the work-instruction bitácora endpoints for a logged-in station: creating records with
 * per-station folios, saving question answers and per-sensor answers, and reading them back.
 * Results are checked both in the JSON responses and directly in the database, including the
 * signature bytes. The first test follows one station through create, update, sensor edit and
 * delete. The second test sets two stations against each other across the work-instruction,
 * cleaning and maintenance controllers. It checks that folios are counted separately and that one
 * station can neither read nor change another's records.
 */
using System.Net;
using System.Net.Http.Json;
using System.Text.Json;
using Dapper;

namespace API_RALMEREL.Tests.BitacorasEstacion;

[Collection("api")]
public class BitaInstruccionTrabajoTests(ApiFactory api)
{
    const string R = "api/BitaInstruccionTrabajo/";
    /// <summary>
    /// Builds the update payload. firma_realiza is sent as a data URL and firma_supervisa as bare
    /// base64, and both are later expected back as the same PNG bytes, so the endpoint must accept
    /// both encodings.
    /// </summary>
    static object Registro(int id, params object[] resp) => new { id, fecha_operacion = "2026-03-02T08:00:00", hora_inicio = "08:00", hora_fin = "09:30", realizado_por = "Pedro", firma_realiza = "data:image/png;base64," + Convert.ToBase64String(ApiFactory.Png), supervisado_por = "Ana", firma_supervisa = Convert.ToBase64String(ApiFactory.Png), bita_resp_IT_MTOs = resp };
    /// <summary>
    /// An id of 0 marks a new answer, while a real answer id targets an existing row, as the sensor
    /// edit below does.
    /// </summary>
    static object Resp(int id, string pregunta, string respuesta, string? libre = null) => new { id, id_pregunta_ITMTO = pregunta, respuesta, pregunta_libre = libre };

    [Fact]
    public async Task Una_instruccion_de_trabajo_se_crea_con_folio_siguiente_y_guarda_respuestas_sensores_y_firmas()
    {
        // Seeds bitácora 4104 under the work-instruction classification with the two question ids
        // that getPreguntas later returns; 4102 is seeded as maintenance so a wrong-classification
        // create can be tried.
        await Bita.Catalogo(4104, "instrucciones de trabajo", "IT-1", "IT-2");
        await Bita.Catalogo(4102, "mantenimiento");
        var (c, est) = await api.Estacion();
        var id1 = (await c.GetAsync(R + "createBitacora/4104").Json(HttpStatusCode.Created)).I("id");
        var dos = await c.GetAsync(R + "createBitacora/4104").Json(HttpStatusCode.Created);
        // A second create on the same bitácora gets folio 2.
        Assert.Equal(2, dos.I("folio"));
        // The work-instruction controller refuses a bitácora of another classification.
        Assert.Equal(HttpStatusCode.BadRequest, (await c.GetAsync(R + "createBitacora/4102")).StatusCode);
        Assert.Equal(["IT-1", "IT-2"], (await c.GetAsync(R + "getPreguntas/4104").Json()).Cada(p => p.S("id")).Order());

        await c.PostAsJsonAsync(R + "updateBitacora", Registro(id1, Resp(0, "IT-1", "Si"), Resp(0, "IT-2", "No"))).Json();
        // Sending IT-2 again with id 0 replaces its earlier "No" instead of adding a row: the
        // response lists two answers, both "Si", and the database check below finds only two rows
        // for id1.
        var r1 = await c.PostAsJsonAsync(R + "updateBitacora", Registro(id1, Resp(0, "IT-2", "Si"))).Json();
        Assert.Equal(["Si", "Si"], r1.GetProperty("bita_resp_IT_MTOs").Cada(r => r.S("respuesta")));
        // The time is sent as "09:30" and comes back with seconds.
        Assert.Equal("09:30:00", r1.S("hora_fin"));

        int id2 = dos.I("id");
        // Three answers to the same question stay separate because their pregunta_libre values
        // differ. Their returned ids are kept so single rows can be addressed later.
        var s = (await c.PostAsJsonAsync(R + "updateBitacoraSensores", Registro(id2, Resp(0, "IT-1", "OK", "S1"), Resp(0, "IT-1", "OK", "S2"), Resp(0, "IT-1", "OK", "S3"))).Json()).GetProperty("bita_resp_IT_MTOs");
        int s2 = s[1].I("id"), s3 = s[2].I("id");
        await c.PostAsJsonAsync(R + "updateBitacoraSensores", Registro(id2, Resp(s2, "IT-1", "Falla", "S2"))).Json();
        // An answer id that does not exist is rejected with 400 rather than inserted.
        Assert.Equal(HttpStatusCode.BadRequest, (await c.PostAsJsonAsync(R + "updateBitacoraSensores", Registro(id2, Resp(s3 + 1000000, "IT-1", "OK")))).StatusCode);
        // Deleting an answer returns the record's remaining answers, here S1 and S2.
        Assert.Equal(["S1", "S2"], (await c.PostAsJsonAsync(R + "deleteRespuestaIT", new { id = s3 }).Json()).Cada(r => r.S("pregunta_libre")));

        // The table lists the station's records with the newest folio first.
        Assert.Equal([2, 1], (await c.GetAsync(R + "getTablaBitacora/4104").Json()).Cada(r => r.I("folio")));
        var leida = await c.GetAsync(R + $"getBitacoraByID/{id2}").Json();
        Assert.Equal(["OK", "Falla"], leida.GetProperty("bita_resp_IT_MTOs").Cada(r => r.S("respuesta")));
        Assert.Equal(ApiFactory.Png, leida.GetProperty("firma_realiza").GetBytesFromBase64());

        using var db = ApiFactory.Db();
        var filas = await db.QueryAsync<(int, string, string)>("SELECT id_bitacora_reg, id_pregunta_ITMTO, respuesta FROM bita_resp_IT_MTO r JOIN bita_bitacora_reg_IT_MTO b ON b.id = r.id_bitacora_reg WHERE b.id_estacion = @est ORDER BY r.id", new { est });
        // Rows in id order, two per record, with the replaced IT-2 and the edited S2 holding their
        // new values.
        Assert.Equal([(id1, "IT-1", "Si"), (id1, "IT-2", "Si"), (id2, "IT-1", "OK"), (id2, "IT-1", "Falla")], filas);
        Assert.Equal(ApiFactory.Png, await db.ExecuteScalarAsync<byte[]>("SELECT firma_supervisa FROM bita_bitacora_reg_IT_MTO WHERE id = @id1", new { id1 }));
        // Only the two created records exist; the refused 4102 create left no row.
        Assert.Equal(2, await db.ExecuteScalarAsync<int>("SELECT COUNT(*) FROM bita_bitacora_reg_IT_MTO WHERE id_estacion = @est", new { est }));
    }

    [Fact]
    public async Task Cada_estacion_cuenta_sus_folios_por_bitacora_y_no_lee_ni_cambia_registros_ajenos()
    {
        await Bita.Catalogo(4104, "instrucciones de trabajo", "IT-1");
        await Bita.Catalogo(4100, "limpieza");
        await Bita.Catalogo(4101, "limpieza");
        await Bita.Catalogo(4102, "mantenimiento");
        var (a, _) = await api.Estacion();
        var (b, _) = await api.Estacion();
        foreach (var (crear, ver) in new[] { (R + "createBitacora/4104", R + "getBitacoraByID/"), ("api/BitaLimpieza/createBitacora/4100", "api/BitaLimpieza/getBitacoraById/"), ("api/BitaMantenimiento/createBitacora/4102", "api/BitaMantenimiento/getBitacoraById/") })
        {
            var id = (await (await a.GetAsync(crear)).Content.ReadFromJsonAsync<JsonElement>()).I("id");
            await a.GetAsync(crear);
            Assert.Equal(1, (await (await b.GetAsync(crear)).Content.ReadFromJsonAsync<JsonElement>()).I("folio"));
            Assert.Equal(HttpStatusCode.NoContent, (await b.GetAsync(ver + id)).StatusCode);
        }
        Assert.Equal(1, (await a.GetAsync("api/BitaLimpieza/createBitacora/4101").Json()).I("folio"));
        var ajena = (await a.GetAsync(R + "createBitacora/4104").Json(HttpStatusCode.Created)).I("id");
        Assert.Equal(HttpStatusCode.BadRequest, (await b.PostAsJsonAsync(R + "updateBitacora", Registro(ajena, Resp(0, "IT-1", "Si")))).StatusCode);
        Assert.Null(await Bita.Db<string>("SELECT realizado_por FROM bita_bitacora_reg_IT_MTO WHERE id = @ajena", new { ajena }));
        var respA = (await a.PostAsJsonAsync(R + "updateBitacora", Registro(ajena, Resp(0, "IT-1", "Si"))).Json()).GetProperty("bita_resp_IT_MTOs")[0].I("id");
        Assert.Equal(HttpStatusCode.BadRequest, (await b.PostAsJsonAsync(R + "deleteRespuestaIT", new { id = respA })).StatusCode);
        Assert.Equal(1, await Bita.Db<int>("SELECT COUNT(*) FROM bita_resp_IT_MTO WHERE id = @respA", new { respA }));
    }
}
