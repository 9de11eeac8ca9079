/*
 * Checks the maintenance bitácora controller against a real database. Records get the next folio
 * per station, and their data and signatures are stored. Tightness results for lines and tanks are
 * kept once per record, and preventive records start with an equipment row of false flags. The
 * last test checks that one station cannot write to another's records. Requests are multipart
 * forms built by Bita.Form, whose extra name arguments add image parts, and results are checked in
 * the JSON responses and with SQL on the tables.
 */
using System.Net;

namespace API_RALMEREL.Tests.BitacorasEstacion;

[Collection("api")]
public class BitaMantenimientoTests(ApiFactory api)
{
    const string R = "api/BitaMantenimiento/";
    static readonly HttpStatusCode Creado = HttpStatusCode.Created;

    [Fact]
    public async Task Una_bitacora_de_mantenimiento_se_crea_con_folio_siguiente_y_guarda_sus_datos_y_firmas()
    {
        await Bita.Catalogo(4102, "mantenimiento");
        await Bita.Catalogo(4104, "instrucciones de trabajo");
        var (c, est) = await api.Estacion();
        // The first record for a station starts at folio 1.
        Assert.Equal(1, (await c.GetAsync(R + "createBitacora/4102").Json(Creado)).I("folio"));
        var id = (await c.GetAsync(R + "createBitacora/4102").Json(Creado)).I("id");
        // A bitácora seeded under another classification is refused by this controller.
        Assert.Equal(HttpStatusCode.BadRequest, (await c.GetAsync(R + "createBitacora/4104")).StatusCode);

        var datos = new { id, fecha_operacion = "2026-03-02T09:00:00", notas = "Cambio de filtros", desc_actividad = "Filtros de dispensario", hora_inicio = "09:00", hora_final = "11:30", nombre_realiza = "Pedro", nombre_supervisa = "Ana", clasificacion = "mantenimiento" };
        // The extra names given to Bita.Form become image parts. The supervisado_por column ends
        // up holding the PNG bytes, as checked below, while the supervisor's name travels in
        // nombre_supervisa.
        await c.PostAsync(R + "updateMtoRegistro", Bita.Form(datos, "supervisado_por", "firma_realiza", "firma_supervisa")).Json();
        var leida = await c.GetAsync(R + $"getBitacoraById/{id}").Json();
        // hora_final comes back with seconds added.
        Assert.Equal(("Cambio de filtros", "Filtros de dispensario", "11:30:00"), (leida.S("notas"), leida.S("desc_actividad"), leida.S("hora_final")));
        Assert.Equal(ApiFactory.Png, leida.GetProperty("firma_supervisa").GetBytesFromBase64());
        // The listing orders folios descending.
        Assert.Equal([2, 1], (await c.GetAsync(R + "getTablaMto/4102").Json()).Cada(r => r.I("folio")));

        // The folio and name read together show that the update reached this station's second
        // record.
        Assert.Equal("2 Pedro", await Bita.Db<string>("SELECT CONCAT(folio, ' ', nombre_realiza) FROM bita_reg_mto WHERE id = @id AND id_estacion = @est", new { id, est }));
        Assert.Equal(ApiFactory.Png, await Bita.Db<byte[]>("SELECT supervisado_por FROM bita_reg_mto WHERE id = @id", new { id }));
        // The refused create added no row for the work-instruction bitácora.
        Assert.Equal(0, await Bita.Db<int>("SELECT COUNT(*) FROM bita_reg_mto WHERE id_bitacora = 4104", new { }));
    }

    [Fact]
    public async Task Los_resultados_de_hermeticidad_linea_y_tanque_se_guardan_una_vez_por_registro()
    {
        await Bita.Catalogo(4102, "mantenimiento");
        var (c, _) = await api.Estacion();
        var id = (await c.GetAsync(R + "createBitacora/4102").Json(Creado)).I("id");
        var herme = new { id_reg_mto = id, id_bitacora = 4102, fecha_operacion = "2026-03-02", empresa_realiza = "Pruebas SA", tecnico_realiza = "Luis", acre_ema = "EMA-1", informe = "INF-1", hora_inicio = "08:00", hora_final = "09:00" };
        // A tightness result without the firma_responsable file is refused with a plain-text
        // message.
        var sinFirma = await c.PostAsync(R + "insertResultadoHerme", Bita.Form(herme));
        Assert.Equal("La firma es requerida", await sinFirma.Content.ReadAsStringAsync());
        await c.PostAsync(R + "insertResultadoHerme", Bita.Form(herme, "firma_responsable")).Json();
        // A second tightness result for the same record replaces the first; later only INF-2 is
        // found, in a single entry.
        await c.PostAsync(R + "insertResultadoHerme", Bita.Form(herme with { informe = "INF-2" }, "firma_responsable")).Json();
        await c.PostAsync(R + "insertResultadoLinea", Bita.Form(new { id_reg_mto = id, id_bitacora = 4102, fecha_operacion = "2026-03-02", num_linea = "L1", producto = "Magna", perdida = "0.0", resultado = "Hermética" })).Json();
        // Each result insert answers with the record list, and each record carries its tightness,
        // line and tank result lists.
        var tabla = await c.PostAsync(R + "insertResultadoTanque", Bita.Form(new { id_reg_mto = id, id_bitacora = 4102, fecha_operacion = "2026-03-02", num_tanque = "T1", producto = "Diesel", capacidad = "40000", resultado = "Hermético", pared_tanque = "Doble" })).Json();
        var reg = Assert.Single(tabla.EnumerateArray());
        // Reads one field from a list that must hold exactly one element.
        string Uno(string lista, string campo) => Assert.Single(reg.GetProperty(lista).EnumerateArray()).S(campo)!;
        Assert.Equal(("INF-2", "L1", "Doble"), (Uno("bita_resul_hermes", "informe"), Uno("bita_resul_lineas", "num_linea"), Uno("bita_resul_tanques", "pared_tanque")));

        // The joins return the three stored values only when all three result tables have a row
        // for this record.
        Assert.Equal("INF-2 Magna 40000", await Bita.Db<string>(@"SELECT CONCAT(h.informe, ' ', l.producto, ' ', t.capacidad) FROM bita_resul_herme h
            JOIN bita_resul_linea l ON l.id_reg_mto = h.id_reg_mto JOIN bita_resul_tanque t ON t.id_reg_mto = h.id_reg_mto WHERE h.id_reg_mto = @id", new { id }));
        Assert.Equal(ApiFactory.Png, await Bita.Db<byte[]>("SELECT firma_responsable FROM bita_resul_herme WHERE id_reg_mto = @id", new { id }));
    }

    [Fact]
    public async Task Un_mantenimiento_preventivo_nace_con_su_equipo_en_falso_y_guarda_lo_marcado_y_las_firmas()
    {
        await Bita.Catalogo(4103, "mantenimiento");
        var (c, _) = await api.Estacion();
        // Preventive records are created by POST with no body, and the response carries the folio.
        Assert.Equal(1, (await c.PostAsync(R + "createMtoPreventivoCorrectivo/4103", null).Json()).I("folio"));
        var dos = await c.PostAsync(R + "createMtoPreventivoCorrectivo/4103", null).Json();
        Assert.Equal(2, dos.I("folio"));
        // Creation also makes exactly one equipment row, whose seven flags all start false.
        var equipo = Assert.Single(dos.GetProperty("bita_cpreg_mto_preventivos").EnumerateArray());
        Assert.All(["guante", "chaleco", "casco", "extintor", "arnes", "biombos", "lentes"], k => Assert.False(equipo.GetProperty(k).GetBoolean()));

        int id = dos.I("id");
        var datos = new { id, fecha_operacion = "2026-03-02T09:00:00", hora_inicio = "09:00", hora_final = "10:00", desc_actividad = "Calibración", nombre_realiza = "Pedro", nombre_supervisa = "Ana" };
        // Leaving out firma_supervisa makes the update fail with 400.
        Assert.Equal(HttpStatusCode.BadRequest, (await c.PostAsync(R + "updateMtoCorrectivo", Bita.Form(datos, "firma_realiza"))).StatusCode);
        var form = Bita.Form(datos, "firma_realiza", "firma_supervisa");
        // Equipment fields are posted as bita_cpreg_mto_preventivo.<name>, including the id of the
        // row created above. Only casco and guante are set true.
        foreach (var (k, v) in new[] { ("id", $"{equipo.I("id")}"), ("casco", "true"), ("guante", "true"), ("otro", "Botas") }) form.Add(new StringContent(v), "bita_cpreg_mto_preventivo." + k);
        await c.PostAsync(R + "updateMtoCorrectivo", form).Json();
        var leida = await c.GetAsync(R + $"getBitaMtoCorrectivoPreventivo/{id}").Json();
        Assert.Equal(("Calibración", "Botas"), (leida.S("desc_actividad"), leida.GetProperty("bita_cpreg_mto_preventivos")[0].S("otro")));

        // MySQL prints true booleans as 1 inside CONCAT, so "1 1 Botas" confirms that casco,
        // guante and otro were saved.
        Assert.Equal("1 1 Botas", await Bita.Db<string>("SELECT CONCAT(casco, ' ', guante, ' ', otro) FROM bita_cpreg_mto_preventivo WHERE id_reg_mto = @id", new { id }));
        Assert.Equal(ApiFactory.Png, await Bita.Db<byte[]>("SELECT firma_supervisa FROM bita_reg_mto WHERE id = @id", new { id }));
    }

    [Fact]
    public async Task Una_estacion_no_cambia_registros_ni_resultados_de_otra()
    {
        await Bita.Catalogo(4102, "mantenimiento");
        await Bita.Catalogo(4103, "mantenimiento");
        var (a, _) = await api.Estacion();
        var (b, _) = await api.Estacion();
        // Station a owns both the maintenance record and the preventive record that station b
        // targets below.
        var id = (await a.GetAsync(R + "createBitacora/4102").Json(Creado)).I("id");
        var prev = await a.PostAsync(R + "createMtoPreventivoCorrectivo/4103", null).Json();
        var form = Bita.Form(new { id = prev.I("id"), fecha_operacion = "2026-03-02T09:00:00", hora_final = "10:00", nombre_realiza = "B" }, "firma_realiza", "firma_supervisa");
        form.Add(new StringContent($"{prev.GetProperty("bita_cpreg_mto_preventivos")[0].I("id")}"), "bita_cpreg_mto_preventivo.id");
        form.Add(new StringContent("Botas B"), "bita_cpreg_mto_preventivo.otro");
        // The three requests start as soon as the array is built, so they run concurrently. Each
        // must answer with the same not-found text because the records belong to station a.
        foreach (var peticion in new[] { b.PostAsync(R + "updateMtoRegistro", Bita.Form(new { id, fecha_operacion = "2026-03-02T09:00:00", nombre_realiza = "B", clasificacion = "mantenimiento" }, "supervisado_por", "firma_realiza", "firma_supervisa")), b.PostAsync(R + "updateMtoCorrectivo", form),
            b.PostAsync(R + "insertResultadoHerme", Bita.Form(new { id_reg_mto = id, id_bitacora = 4102, fecha_operacion = "2026-03-02", empresa_realiza = "B", tecnico_realiza = "B", acre_ema = "B", informe = "INF-B", hora_inicio = "08:00", hora_final = "09:00" }, "firma_responsable")) })
            Assert.Equal("ERROR: No fue posible encontrar la bitacora, verifica los datos enviados", await (await peticion).Content.ReadAsStringAsync());
        // "0 0 " means no names were written on either record, no tightness rows exist, and otro
        // still holds an empty string; a NULL otro would make MySQL CONCAT return NULL instead.
        Assert.Equal("0 0 ", await Bita.Db<string>(@"SELECT CONCAT(COUNT(nombre_realiza), ' ', (SELECT COUNT(*) FROM bita_resul_herme WHERE id_reg_mto = @id), ' ',
            (SELECT otro FROM bita_cpreg_mto_preventivo WHERE id_reg_mto = @prev)) FROM bita_reg_mto WHERE id IN (@id, @prev)", new { id, prev = prev.I("id") }));
    }
}
