/*
 * Exposes an anonymous GET endpoint at Home/test that reports the hosting environment name, the
 * MiVariable setting, one segment of a connection string, and the SMTP host, port, sender address
 * and sender name. The constructor passes the context, mapper and configuration repository to the
 * base controller and keeps the configuration, environment and SMTP settings in read-only fields
 * for the endpoint.
 */
using API_RALMEREL.Models;
using AutoMapper;
using DatosMySql.Repositories;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Authorization;
using System.Text.Json;
using Org.BouncyCastle.Asn1.Ocsp;
using Microsoft.EntityFrameworkCore;
using System.Buffers.Text;
using System.Runtime.CompilerServices;
using API_RALMEREL.Bitacoras;
using Microsoft.Extensions.Options;
using BCrypt.Net;

namespace API_RALMEREL.Controllers;

[ApiController]
[Route("Home")]
public class WeatherForecastController : BaseController
{
    private readonly IConfiguration _configuration;
    private readonly IWebHostEnvironment _environment;

    private readonly SmtpSettings _smtpSettings;

    public WeatherForecastController(IMapper mapper, renlanix_ralmerel_certificadoContext context, IConfiguracionRepository configuracionRepository, ICertificadoRepository certificadoRepository, IConfiguration configuration, IWebHostEnvironment environment, IOptions<SmtpSettings> smtpSettings)
        : base(context, mapper, configuracionRepository)
    {
        _environment = environment;
        _configuration = configuration;
        _smtpSettings = smtpSettings.Value;
    }

    [HttpGet("test")]
    [AllowAnonymous]
    public async Task<IActionResult> Test()
    {
        string mivariable = _configuration.GetValue<string>("MiVariable");
        string connectionString = _configuration.GetConnectionString("MySqlConnectionRalmerel");
        string enviromentName = _environment.EnvironmentName;

        // Splitting on ';' and taking index 2 returns only the third segment, so "a=1;b=2;c=3;d=4"
        // yields "c=3"; fewer than three segments throws.
        return Ok(new { EntornoActual = enviromentName, Var1 = mivariable, Var2 = connectionString.Split(";")[2], Var3 = new { _smtpSettings.Host, _smtpSettings.Port, _smtpSettings.From, _smtpSettings.SenderName } });
    }

}
