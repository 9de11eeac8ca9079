/*
 * Checks through the HTTP API that a service request is stored once and comes back with the
 * client, station and inspector fields a PDF needs. The test posts a request and reads the same
 * record again by the id it got back. It then checks the stored row directly with Dapper, and
 * finally posts the identical body again to confirm the duplicate is refused and no second row
 * appears.
 */
using System.Net;
using System.Net.Http.Json;
using System.Text.Json;
using Dapper;

namespace API_RALMEREL.Tests;

[Collection("api")]
public class SolicitudServicioTests(ApiFactory api)
{
    [Fact]
    public async Task Una_orden_insertada_vuelve_con_sus_datos_para_el_pdf()
    {
        var (credencial, rfc, idEstacion) = await ApiFactory.DatosBase();
        var client = await api.Login();
        var orden = ApiFactory.Unico("OS");
        var otro = ApiFactory.Unico("u").ToLower();
        using var db = ApiFactory.Db();
        // A second active user is inserted so the body can name someone other than the logged-in
        // user. The later join expects the row to belong to admin, which shows the stored user
        // comes from the session and not from nom_usuario.
        await db.ExecuteAsync("INSERT INTO usuario (nombre, nom_usuario, email, password, id_tipo, baja) VALUES ('Otro Usuario', @otro, CONCAT(@otro, '@localhost'), SHA1('Otro2026X'), 3, 0)", new { otro });
        var solicitud = new { num_orden_servicio = orden, id_estacion = idEstacion, clave_inspector = credencial, fecha_solicitud = "2026-12-01", nombre_solicitante = "Juan Pérez", nom_usuario = otro };

        var resp = await client.PostAsJsonAsync("api/SolicitudServicio/insertSolicitudServicio", solicitud);
        Assert.Equal(HttpStatusCode.OK, resp.StatusCode);
        var pdf = await resp.Content.ReadFromJsonAsync<JsonElement>();
        Assert.Equal(orden, pdf.GetProperty("num_orden_servicio").GetString());
        Assert.Equal(rfc, pdf.GetProperty("rfc_cliente").GetString());
        Assert.Equal("Gasolinera de Prueba SA de CV", pdf.GetProperty("razon_social_cliente").GetString());
        Assert.Equal("Estación de Prueba", pdf.GetProperty("nombre_estacion").GetString());
        Assert.Equal("Inspector de Prueba", pdf.GetProperty("inspector").GetString());
        Assert.Equal(3, pdf.GetProperty("revision").GetInt32());

        var id = pdf.GetProperty("id").GetInt32();
        var otraVez = await client.GetFromJsonAsync<JsonElement>($"api/SolicitudServicio/getSolicitudServicioPDF/{id}");
        Assert.Equal(orden, otraVez.GetProperty("num_orden_servicio").GetString());
        Assert.Equal($"{idEstacion} admin", await db.ExecuteScalarAsync<string>("SELECT CONCAT(s.id_estacion, ' ', u.nom_usuario) FROM solicitud_servicio s JOIN usuario u ON u.id = s.id_usuario WHERE num_orden_servicio = @orden", new { orden }));

        // Resending the same body, with the same order number, must give 400 and leave the count
        // at exactly one.
        var repetida = await client.PostAsJsonAsync("api/SolicitudServicio/insertSolicitudServicio", solicitud);
        Assert.Equal(HttpStatusCode.BadRequest, repetida.StatusCode);
        Assert.Equal(1, await db.ExecuteScalarAsync<int>("SELECT COUNT(*) FROM solicitud_servicio WHERE num_orden_servicio = @orden", new { orden }));
    }
}
