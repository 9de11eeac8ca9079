/*
 * Tests for the two login paths: a system user logging in by user name and password, and a station
 * logging in by email. They check that a protected endpoint refuses anonymous calls and opens with
 * a token, and how wrong passwords are answered. They also check that station login records the
 * session time and that a deactivated station cannot log in.
 */
using System.Net;
using System.Net.Http.Json;
using System.Text.Json;
using Dapper;

namespace API_RALMEREL.Tests;

[Collection("api")]
public class LoginTests(ApiFactory api)
{
    [Fact]
    public async Task Login_con_credenciales_correctas_da_un_token_que_abre_un_endpoint_protegido()
    {
        var anonimo = api.CreateClient();
        // Without a token the protected endpoint answers 401.
        Assert.Equal(HttpStatusCode.Unauthorized, (await anonimo.GetAsync("api/Usuario/getTipoUsuario")).StatusCode);

        // User name and password travel in the route. The session reply names the user's type.
        var sesion = await anonimo.GetFromJsonAsync<JsonElement>("api/Login/loginSistemaRalmerel/admin/Ralmerel2026");
        Assert.Equal("Administrador", sesion.GetProperty("tipo").GetString());
        var client = await api.Login();
        var tipos = await client.GetFromJsonAsync<JsonElement>("api/Usuario/getTipoUsuario");
        // An authenticated call lists three user types.
        Assert.Equal(3, tipos.GetArrayLength());

        var mala = await anonimo.GetAsync("api/Login/loginSistemaRalmerel/admin/otra");
        // A wrong password gets 404 with a plain-text message.
        Assert.Equal(HttpStatusCode.NotFound, mala.StatusCode);
        Assert.Equal("Usuario No Encontrado.", await mala.Content.ReadAsStringAsync());
    }
}

[Collection("api")]
public class LoginEstacionTests(ApiFactory api)
{
    [Fact]
    public async Task Una_estacion_entra_con_su_correo_y_queda_su_ultima_sesion()
    {
        var email = ApiFactory.Unico("l").ToLower() + "@localhost";
        // LoginEstacion returns an authenticated client and the station's id for the given email.
        var (client, idEstacion) = await api.LoginEstacion(email);
        var cuenta = await client.GetFromJsonAsync<JsonElement>($"api/AccountBitacora/getAccount/{email}");
        Assert.Equal("Estación de Prueba", cuenta.GetProperty("nombre").GetString());
        using var db = ApiFactory.Db();
        // A successful station login stamps ultima_sesion_bitacora on the station row.
        Assert.NotNull(await db.ExecuteScalarAsync<DateTime?>("SELECT ultima_sesion_bitacora FROM estacion WHERE id = @idEstacion", new { idEstacion }));

        var anonimo = api.CreateClient();
        // A wrong station password gives 400, not the 404 used for system users.
        Assert.Equal(HttpStatusCode.BadRequest, (await anonimo.GetAsync($"api/Login/loginSistemaBitacoras/{email}/Otra2026x")).StatusCode);
        // Setting isActivate to 0 makes even the correct password fail with a message about
        // deactivation.
        await db.ExecuteAsync("UPDATE estacion SET isActivate = 0 WHERE id = @idEstacion", new { idEstacion });
        var desactivada = await anonimo.GetAsync($"api/Login/loginSistemaBitacoras/{email}/Estacion2026");
        Assert.Contains("desactivada", await desactivada.Content.ReadAsStringAsync());
    }
}
