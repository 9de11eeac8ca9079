using System.Net;
using System.Net.Http.Json;
using System.Text.Json;

namespace API_RALMEREL.Tests;

[Collection("api")]
public class LoginTests(ApiFactory api)
{
    [Fact]
    public async Task Login_con_credenciales_correctas_da_un_token_que_abre_un_endpoint_protegido()
    {
        var anonimo = api.CreateClient();
        Assert.Equal(HttpStatusCode.Unauthorized, (await anonimo.GetAsync("api/Usuario/getTipoUsuario")).StatusCode);

        var sesion = await anonimo.GetFromJsonAsync<JsonElement>("api/Login/loginSistemaRalmerel/admin/Ralmerel2026");
        Assert.Equal("Administrador", sesion.GetProperty("tipo").GetString());
        var client = await api.Login();
        var tipos = await client.GetFromJsonAsync<JsonElement>("api/Usuario/getTipoUsuario");
        Assert.Equal(3, tipos.GetArrayLength());

        var mala = await anonimo.GetAsync("api/Login/loginSistemaRalmerel/admin/otra");
        Assert.Equal(HttpStatusCode.NotFound, mala.StatusCode);
        Assert.Equal("Usuario No Encontrado.", await mala.Content.ReadAsStringAsync());
    }
}
