/*
 * Covers the administrator's management of a station's bitácora account and the station's own
 * account settings. An admin creates the account, which stays inactive until the station has a
 * password hash stored and the admin activates it. After activation the station can log in, and
 * its last session shows in the admin list. Other tests check that a non-admin is refused and that
 * activation without credentials fails. They also check that a station can change its password,
 * notification email and logo, and that rejected changes leave the row as it was.
 */
using System.Net;
using System.Net.Http.Json;
using System.Text.Json;
using Dapper;
using SkiaSharp;

namespace API_RALMEREL.Tests;

[Collection("api")]
public class BitacorasCuentaTests(ApiFactory api)
{
    /// <summary>
    /// Draws a solid-colour PNG of the given size for use as a logo or signature; because every
    /// pixel is the same, the file stays small even at quality 100.
    /// </summary>
    internal static byte[] Png(int ancho, int alto)
    {
        using var bmp = new SKBitmap(ancho, alto);
        bmp.Erase(SKColors.SteelBlue);
        return bmp.Encode(SKEncodedImageFormat.Png, 100).ToArray();
    }

    /// <summary>
    /// Awaits the request and returns the body as text, for endpoints that answer with messages.
    /// </summary>
    static async Task<string> Texto(Task<HttpResponseMessage> peticion) => await (await peticion).Content.ReadAsStringAsync();

    [Fact]
    public async Task El_administrador_crea_activa_y_desactiva_la_cuenta_de_bitacoras_de_una_estacion()
    {
        using var db = ApiFactory.Db();
        // INSERT IGNORE lets this seeding run again without failing on the fixed ids 3000 and
        // 3001.
        await db.ExecuteAsync("INSERT IGNORE INTO bita_cbitacoras (id, clave_bita, nom_bita, clasificacion) VALUES (3000, '3000', 'Limpieza', 'limpieza'), (3001, '3001', 'Firmas', 'mantenimiento')");
        var (_, rfc, id) = await ApiFactory.DatosBase();
        var admin = await api.Login();
        var email = ApiFactory.Unico("c") + "@localhost";
        var cuenta = new { id_estacion = id, email };
        Assert.Contains(email, await Texto(admin.PostAsJsonAsync("api/Bitacoras/createAccount", cuenta)));
        // Creating the same account again is answered with a message naming the station.
        Assert.Contains("ya existe registrado a la estación: Estación de Prueba", await Texto(admin.PostAsJsonAsync("api/Bitacoras/createAccount", cuenta)));
        string U(string accion) => $"api/Bitacoras/{accion}/{id}/{rfc}";
        var acc = await admin.GetAsync(U("getAccount")).Json();
        Assert.Equal(email, acc.GetProperty("email_cuenta").GetString());
        // A new account starts inactive.
        Assert.False(acc.GetProperty("isActivate").GetBoolean());

        // Stores a SHA1 password hash for the station, standing in for the client's own
        // registration; without it activation is refused, as the next test shows.
        await db.ExecuteAsync("UPDATE estacion SET clave = SHA1('Estacion2026') WHERE id = @id", new { id });
        Assert.Equal(HttpStatusCode.OK, (await admin.GetAsync(U("activateAccount"))).StatusCode);
        // Activation records the admin user as the modifier.
        Assert.Equal((true, "admin"), await db.QuerySingleAsync<(bool, string)>("SELECT isActivate, usuario_modificacion FROM estacion WHERE id = @id", new { id }));
        // A fresh client with no admin session logs in with the email and the plain password whose
        // hash was stored above.
        Assert.Equal(HttpStatusCode.OK, (await api.CreateClient().GetAsync($"api/Login/loginSistemaBitacoras/{email}/Estacion2026")).StatusCode);
        var sesion = (await admin.GetAsync("api/Bitacoras/getUltimaSesionBitacora").Json()).EnumerateArray().Single(e => e.GetProperty("rfc_cliente").GetString() == rfc);
        // That login filled in the last-session time listed for this station's rfc.
        Assert.NotEqual(JsonValueKind.Null, sesion.GetProperty("ultima_sesion_bitacora").ValueKind);

        Assert.Equal(HttpStatusCode.OK, (await admin.GetAsync(U("desactivarAccount"))).StatusCode);
        Assert.False(await db.ExecuteScalarAsync<bool>("SELECT isActivate FROM estacion WHERE id = @id", new { id }));
        var bitacoras = (await admin.GetAsync("api/Bitacoras/getBitacoras").Json()).EnumerateArray().Select(b => b.GetProperty("clave_bita").GetString());
        // Both seeded catalog entries appear in the bitácora list.
        Assert.Equal(2, bitacoras.Count(c => c is "3000" or "3001"));
    }

    [Fact]
    public async Task Cuentas_solo_las_crea_el_administrador_y_solo_se_activan_con_credenciales()
    {
        var (_, rfc, id) = await ApiFactory.DatosBase();
        using var db = ApiFactory.Db();
        var nom = ApiFactory.Unico("i");
        // A user with id_tipo 3 is inserted to act as a non-admin.
        await db.ExecuteAsync("INSERT INTO usuario (nombre, nom_usuario, password, id_tipo, baja) VALUES ('Inspector', @nom, SHA1('Inspector2026'), 3, 0)", new { nom });
        var inspector = await api.Login(nom, "Inspector2026");
        var email = ApiFactory.Unico("n") + "@localhost";
        Assert.Equal(HttpStatusCode.BadRequest, (await inspector.PostAsJsonAsync("api/Bitacoras/createAccount", new { id_estacion = id, email })).StatusCode);
        Assert.Equal(HttpStatusCode.BadRequest, (await inspector.GetAsync("api/Bitacoras/getUltimaSesionBitacora")).StatusCode);
        var admin = await api.Login();
        // A request without email is rejected and leaves email_cuenta null.
        Assert.Equal(HttpStatusCode.BadRequest, (await admin.PostAsJsonAsync("api/Bitacoras/createAccount", new { id_estacion = id })).StatusCode);
        Assert.Null(await db.ExecuteScalarAsync<string>("SELECT email_cuenta FROM estacion WHERE id = @id", new { id }));
        await admin.PostAsJsonAsync("api/Bitacoras/createAccount", new { id_estacion = id, email });
        // The account now exists but the station has no password stored, so activation is refused
        // with a message and isActivate stays false.
        Assert.Contains("primero el cliente debe de registrar", await Texto(admin.GetAsync($"api/Bitacoras/activateAccount/{id}/{rfc}")));
        Assert.False(await db.ExecuteScalarAsync<bool>("SELECT isActivate FROM estacion WHERE id = @id", new { id }));
    }

    [Fact]
    public async Task La_estacion_cambia_su_contrasena_correo_de_avisos_y_logo()
    {
        var email = ApiFactory.Unico("a") + "@localhost";
        var (client, id) = await api.LoginEstacion(email);
        var acc = await client.GetAsync($"api/AccountBitacora/getAccount/{email}").Json();
        Assert.Equal("Estación de Prueba", acc.GetProperty("nombre").GetString());
        Assert.Equal(JsonValueKind.Null, acc.GetProperty("logo").ValueKind);

        // A wrong current password is refused with a message.
        Assert.Contains("contrasaeña actual", await Texto(client.PostAsJsonAsync("api/AccountBitacora/changePassword", new { email_cuenta = email, password_old = "Otra2026X", password_new = "Nueva2026X" })));
        Assert.Equal(HttpStatusCode.OK, (await client.PostAsJsonAsync("api/AccountBitacora/changePassword", new { email_cuenta = email, password_old = "Estacion2026", password_new = "Nueva2026X" })).StatusCode);
        using var db = ApiFactory.Db();
        // The new password is stored as its SHA1 hash.
        Assert.True(await db.ExecuteScalarAsync<bool>("SELECT clave = SHA1('Nueva2026X') FROM estacion WHERE id = @id", new { id }));

        var notif = await client.PostAsJsonAsync("api/AccountBitacora/updateEmailNotifi", new { email_notificacion = "avisos@localhost" }).Json();
        Assert.Equal("avisos@localhost", notif.GetProperty("email_notif").GetString());
        var form = new MultipartFormDataContent { { new ByteArrayContent(Png(800, 400)), "imagen", "logo.png" } };
        // The response returns the stored logo as base64.
        var logo = (await client.PostAsync("api/AccountBitacora/updateLogo", form).Json()).GetProperty("logo").GetBytesFromBase64();
        var (guardado, aviso) = await db.QuerySingleAsync<(byte[], string)>("SELECT logo, email_notificacion FROM estacion WHERE id = @id", new { id });
        Assert.Equal("avisos@localhost", aviso);
        Assert.Equal(logo, guardado);
        using var bmp = SKBitmap.Decode(guardado);
        // An 800x400 upload is stored at 400x200, halved with its aspect ratio kept.
        Assert.Equal((400, 200), (bmp.Width, bmp.Height));

        using var foto = new SKBitmap(800, 600);
        var azar = new Random(1);
        // Random pixels from a fixed seed, with alpha forced to 0xFF, give a repeatable opaque
        // image that PNG barely compresses, so the upload is large.
        foto.Pixels = Enumerable.Range(0, 800 * 600).Select(_ => new SKColor((uint)azar.Next() | 0xFF000000)).ToArray();
        form = new MultipartFormDataContent { { new ByteArrayContent(foto.Encode(SKEncodedImageFormat.Png, 100).ToArray()), "imagen", "foto.png" } };
        var chico = (await client.PostAsync("api/AccountBitacora/updateLogo", form).Json()).GetProperty("logo").GetBytesFromBase64();
        // Even so, the stored logo must come out between 1 and 65535 bytes and match what the
        // response returned.
        Assert.InRange(chico.Length, 1, 65535);
        Assert.Equal(chico, await db.ExecuteScalarAsync<byte[]>("SELECT logo FROM estacion WHERE id = @id", new { id }));
    }

    [Fact]
    public async Task La_cuenta_rechaza_contrasena_debil_aviso_sin_correo_y_logo_que_no_es_imagen()
    {
        var email = ApiFactory.Unico("b") + "@localhost";
        var (client, id) = await api.LoginEstacion(email);
        Assert.Contains("Formato de contraseña", await Texto(client.PostAsJsonAsync("api/AccountBitacora/changePassword", new { email_cuenta = email, password_old = "Estacion2026", password_new = "debil" })));
        // The body has no email_notificacion field, so the update is refused.
        Assert.Equal(HttpStatusCode.BadRequest, (await client.PostAsJsonAsync("api/AccountBitacora/updateEmailNotifi", new { correo = "x@localhost" })).StatusCode);
        var form = new MultipartFormDataContent { { new StringContent("no es imagen"), "imagen", "logo.png" } };
        Assert.Contains("no es una imagen", await Texto(client.PostAsync("api/AccountBitacora/updateLogo", form)));
        using var db = ApiFactory.Db();
        // One query confirms that the password hash is unchanged and that neither a notification
        // email nor a logo was set.
        Assert.True(await db.ExecuteScalarAsync<bool>("SELECT clave = SHA1('Estacion2026') AND email_notificacion IS NULL AND logo IS NULL FROM estacion WHERE id = @id", new { id }));
    }
}
