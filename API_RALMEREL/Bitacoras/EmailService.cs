/*
 * Builds and sends three kinds of notification email: a verification code to a station, a
 * password-reset code to a user, and a logbook reminder built from a dynamic record. Each method
 * loads a named template through Utils.GetTemplateString, fills its placeholders with string
 * Replace, and hands subject and body to a new SendMail built from the SMTP settings captured at
 * construction. Any failure is rethrown as a plain Exception carrying only the message.
 */
using API_RALMEREL.Helpers;
using API_RALMEREL.Models;
using BCrypt.Net;
using Microsoft.AspNetCore.Authentication;
using Microsoft.Extensions.Options;
using System;
using System.Security.Claims;
using System.Threading.Tasks;
namespace API_RALMEREL.Bitacoras
{
    public class EmailService
    {
        private readonly SmtpSettings _smtpSettings;

        public EmailService(IOptions<SmtpSettings> smtpSettings)
        {
            _smtpSettings = smtpSettings.Value;
        }
        /// <summary>
        /// Fills the station name, logbook name and last-modified value into the reminder template.
        /// A missing property raises a binder error, which is rewrapped as
        /// InvalidOperationException.
        /// </summary>
        private async Task<string> GetBodyEmailNotify(dynamic cliente)
        {
            string body = string.Empty;
            // Loaded outside the try, so a template failure is not rewrapped here.
            body = await Utils.GetTemplateString("templateNotificacionesBitacora");
            try
            {
                body = body.Replace("{{razonsocial}}", Convert.ToString(cliente.nombre_estacion) ?? string.Empty)
              .Replace("{{nomBitacora}}", Convert.ToString(cliente.nom_bita) ?? string.Empty)
                  .Replace("{{ultimoIngreso}}", Convert.ToString(cliente.modificacion) ?? string.Empty);

            }
            catch (Microsoft.CSharp.RuntimeBinder.RuntimeBinderException ex)
            {
                throw new InvalidOperationException(
                    "Las propiedades requeridas no existen en el objeto cliente.",
                    ex
                );
            }
            return body;

        }
        internal async Task<bool> SendMailCodigo(estacion e)
        {
            bool result = false;
            try
            {
                // A null station sends nothing and returns false.
                if (e != null)
                {
                    string message = await Utils.GetTemplateString("templateNotificaciones");

                    message = message.Replace("{{code}}", e.codigo_verificacion ?? string.Empty);

                    var body = message;
                    var subject = "VERIFICACIÓN DE CORREO";

                    SendMail mail = new SendMail(_smtpSettings);
                    var send = await mail.EnviarMailSimple(e.email_cuenta, e.email_notificacion, subject, body, e.nombre_estacion);

                    result = send;
                }
            }
            catch (Exception ex)
            {
                // The new Exception keeps only the message, dropping the original type and stack
                // trace.
                throw new Exception(ex.Message);
            }
            return result;
        }
        internal async Task<bool> SendMailCodigo(usuario u)
        {
            bool result = false;
            try
            {
                if (u != null)
                {
                    string message = await Utils.GetTemplateString("templateNotificacionesRalmerel");

                    message = message.Replace("{{code}}", u.codigo ?? string.Empty);

                    var body = message;
                    var subject = "RESTABLECER CONTRASEÑA SISTEMA RALMEREL";

                    SendMail mail = new SendMail(_smtpSettings);
                    // Passes null where the station overload passes its notification address.
                    var send = await mail.EnviarMailSimple(u.email, null, subject, body, u.nombre);

                    result = send;
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            return result;
        }
        /// <summary>
        /// Has no null check; a null record fails inside GetBodyEmailNotify as a binder error, then
        /// surfaces as a plain Exception.
        /// </summary>
        internal async Task<bool> SendMailNotificacionesAutomaticas(dynamic cliente)
        {
            bool result = false;
            try
            {
                var subject = "RECORDATORIO DE BITÁCORA";

                var body1 = await this.GetBodyEmailNotify(cliente);

                SendMail mail = new SendMail(_smtpSettings);
                // Address and name members are also bound at runtime, so a missing one throws
                // here.
                var send = await mail.EnviarMailSimple(cliente.email_cuenta, cliente.email_notificacion, subject, body1, cliente.nombre_estacion);

                result = send;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            return result;
        }
    }
}
