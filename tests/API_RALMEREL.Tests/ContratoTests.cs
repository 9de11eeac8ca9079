/*
 * Tests for service contracts and reception acts. Each test gets base data, inserts a service
 * order with SolicitudListasTests.Orden, posts to the Contrato endpoints, and then reads
 * contrato_servicio and acta_recepcion directly. Together they check four rules. A document may
 * not be dated before its order. Creation returns the data for its PDF. Asking for the PDF again
 * changes the stored status to a reprint message. An order accepts a single contract and a single
 * act.
 */
using System.Net;
using System.Net.Http.Json;
using System.Text.Json;
using Dapper;

namespace API_RALMEREL.Tests;

[Collection("api")]
public class ContratoTests(ApiFactory api)
{
    [Fact]
    public async Task Un_contrato_se_crea_desde_la_fecha_de_la_orden_y_se_reimprime()
    {
        var (credencial, rfc, idEstacion) = await ApiFactory.DatosBase();
        var client = await api.Login();
        var (id, num) = await SolicitudListasTests.Orden(idEstacion, credencial);
        // The order is dated by the helper; a contract dated one day earlier is refused with 400,
        // and the body names the contract date.
        var antes = await client.PostAsJsonAsync("api/Contrato/insertContrato", new { id_solicitud = id, fecha_contrato = "2026-11-30" });
        Assert.Equal(HttpStatusCode.BadRequest, antes.StatusCode);
        Assert.Contains("fecha del contrato", await antes.Content.ReadAsStringAsync());

        // A contract dated on the same day as the order is accepted.
        var resp = await client.PostAsJsonAsync("api/Contrato/insertContrato", new { id_solicitud = id, fecha_contrato = "2026-12-01" });
        Assert.Equal(HttpStatusCode.OK, resp.StatusCode);
        // The creation reply is the PDF data, carrying the order number, the date and the client's
        // razón social.
        var pdf = await resp.Content.ReadFromJsonAsync<JsonElement>();
        Assert.Equal(num, pdf.GetProperty("num_orden_servicio").GetString());
        Assert.Equal("2026-12-01", pdf.GetProperty("fecha_contrato").GetString());
        Assert.Equal("Gasolinera de Prueba SA de CV", pdf.GetProperty("razon_social_cliente").GetString());
        var idContrato = pdf.GetProperty("id").GetInt32();
        using var db = ApiFactory.Db();
        // Joining revision shows which document revision the new contract was tied to.
        const string sql = "SELECT c.status, r.doc FROM contrato_servicio c JOIN revision r ON r.id = c.id_revision WHERE c.id_solicitud = @id";
        // A fresh contract has status "Contrato Creado" and points to a CONTRATO revision.
        Assert.Equal(("Contrato Creado", "CONTRATO"), await db.QuerySingleAsync<(string, string)>(sql, new { id }));

        // Fetching the PDF again returns the same order and changes the stored status to the
        // reprint message.
        var otraVez = await client.GetFromJsonAsync<JsonElement>($"api/Contrato/getContratoPDF/{idContrato}");
        Assert.Equal(num, otraVez.GetProperty("num_orden_servicio").GetString());
        Assert.Equal("El Contrato ha sido reimpreso", (await db.QuerySingleAsync<(string, string)>(sql, new { id })).Item1);
        var lista = await client.GetFromJsonAsync<JsonElement>($"api/Contrato/getAllContratoByOrden/{id}");
        Assert.Equal(idContrato, Assert.Single(lista.EnumerateArray()).GetProperty("id").GetInt32());
        Assert.Equal(rfc, lista[0].GetProperty("rfc_cliente").GetString());
        // The listing shows the creating user's display name, not the login name.
        Assert.Equal("Administrador", lista[0].GetProperty("usuario").GetString());
        // A cancelled copy is written straight into the table, bypassing the
        // one-contract-per-order check of insertContrato, so that the listing has two rows.
        await db.ExecuteAsync(@"INSERT INTO contrato_servicio (id_empresa, id_solicitud, fecha_creacion, fecha_contrato, cancelado, id_revision)
            SELECT id_empresa, id_solicitud, NOW(), fecha_contrato, 1, id_revision FROM contrato_servicio WHERE id = @idContrato", new { idContrato });
        lista = await client.GetFromJsonAsync<JsonElement>($"api/Contrato/getAllContratoByOrden/{id}");
        // Sorting the labels makes the check independent of listing order; cancelado comes back as
        // the text "Activo" or "Cancelado".
        Assert.Equal(["Activo", "Cancelado"], lista.EnumerateArray().Select(c => c.GetProperty("cancelado").GetString()).Order());
    }

    [Fact]
    public async Task Un_acta_guarda_sus_dos_inspectores_y_se_reimprime()
    {
        var (credencial, _, idEstacion) = await ApiFactory.DatosBase();
        var client = await api.Login();
        var (id, num) = await SolicitudListasTests.Orden(idEstacion, credencial);
        var otro = ApiFactory.Unico("INS");
        using var db = ApiFactory.Db();
        // A second, active inspector is added so that the act can name two different inspectors.
        await db.ExecuteAsync("INSERT INTO inspector (credencial, rfc, nombre, baja) VALUES (@otro, 'INSP800101BBB', 'Inspectora Informática', 0)", new { otro });
        var acta = new { id_solicitud = id, fecha_acta = "2026-11-30", inspector_medicion = credencial, inspector_informaticos = otro, aceptacion_terminos = true };
        // An act dated one day before the order is refused with 400, and the body names the act
        // date.
        var antes = await client.PostAsJsonAsync("api/Contrato/insertActa", acta);
        Assert.Equal(HttpStatusCode.BadRequest, antes.StatusCode);
        Assert.Contains("fecha de la acta", await antes.Content.ReadAsStringAsync());

        // A with-expression on the anonymous type copies the body and changes only the date.
        var resp = await client.PostAsJsonAsync("api/Contrato/insertActa", acta with { fecha_acta = "2026-12-02" });
        Assert.Equal(HttpStatusCode.OK, resp.StatusCode);
        var pdf = await resp.Content.ReadFromJsonAsync<JsonElement>();
        Assert.Equal(num, pdf.GetProperty("num_orden_servicio").GetString());
        Assert.Equal("2026-12-02", pdf.GetProperty("fecha_acta").GetString());
        // The PDF data turns both credentials into inspector names.
        Assert.Equal("Inspector de Prueba", pdf.GetProperty("inspector_medicion").GetString());
        Assert.Equal("Inspectora Informática", pdf.GetProperty("inspector_informaticos").GetString());
        var idActa = pdf.GetProperty("id").GetInt32();
        const string sql = "SELECT inspector_informaticos, status FROM acta_recepcion WHERE id_solicitud = @id";
        // The table keeps the second inspector's credential, not the name, together with the
        // creation status.
        Assert.Equal((otro, "Acta de Recepción Creada"), await db.QuerySingleAsync<(string, string)>(sql, new { id }));

        var otraVez = await client.GetFromJsonAsync<JsonElement>($"api/Contrato/getActaPDF/{idActa}");
        Assert.Equal(idActa, otraVez.GetProperty("id").GetInt32());
        // Asking for the PDF again changes the status to the reprint text and leaves the inspector
        // as it was.
        Assert.Equal((otro, "La acta de recepción ha sido reimpresa"), await db.QuerySingleAsync<(string, string)>(sql, new { id }));
    }

    [Fact]
    public async Task Una_orden_no_admite_un_segundo_contrato_ni_una_segunda_acta()
    {
        var (credencial, _, idEstacion) = await ApiFactory.DatosBase();
        var client = await api.Login();
        var (id, num) = await SolicitudListasTests.Orden(idEstacion, credencial);
        using var db = ApiFactory.Db();
        // Both attempts use one loop. The cast to object lets the two different anonymous bodies
        // share one tuple element type.
        foreach (var (ruta, cuerpo, tabla) in new[] {
            ("insertContrato", (object)new { id_solicitud = id, fecha_contrato = "2026-12-01" }, "contrato_servicio"),
            ("insertActa", new { id_solicitud = id, fecha_acta = "2026-12-01", inspector_medicion = credencial, inspector_informaticos = credencial }, "acta_recepcion") })
        {
            Assert.Equal(HttpStatusCode.OK, (await client.PostAsJsonAsync($"api/Contrato/{ruta}", cuerpo)).StatusCode);
            // A second identical post must fail, and its message names the order number and the
            // user who created the first document.
            var otra = await client.PostAsJsonAsync($"api/Contrato/{ruta}", cuerpo);
            Assert.Equal(HttpStatusCode.BadRequest, otra.StatusCode);
            Assert.Contains($"{num} creado por: Administrador", await otra.Content.ReadAsStringAsync());
            // Exactly one row remains in the table for the order.
            Assert.Equal(1, await db.ExecuteScalarAsync<int>($"SELECT COUNT(*) FROM {tabla} WHERE id_solicitud = @id", new { id }));
        }
    }
}
