/*
 * Sends HTML mail over SMTP with settings copied once at construction. EnviarMailSimple builds a
 * MIME message with one recipient and an optional BCC, connects with STARTTLS, logs in with the
 * sender address and password, sends, then disconnects. Connection, login and send failures
 * propagate as exceptions, so the method only returns true after a completed send.
 */
using MailKit.Net.Smtp;
using MailKit.Security;
using MimeKit;
using API_RALMEREL.Bitacoras;
using System.Web;

using API_RALMEREL.Models;


namespace API_RALMEREL.Helpers
{
    internal class SendMail
    {
        public SendMail(SmtpSettings smtp)
        {
            Host = smtp.Host;
            Password = smtp.Password;
            Port = smtp.Port;
            EmailFrom = smtp.From;
            NameFrom = smtp.SenderName;
        }

        private string EmailFrom;
        private string Password;
        private int Port;
        private string Host;
        private string NameFrom;

        public async Task<bool> EnviarMailSimple(string emailTo, string emailBcc, string asunto, string body, string nameTo)
        {
            var enviado = false;
            var msg = new MimeMessage();

            msg.To.Add(new MailboxAddress(nameTo, emailTo));
            msg.From.Add(new MailboxAddress(NameFrom, EmailFrom));

            msg.Subject = asunto;

            // An empty or null emailBcc adds no BCC recipient.
            if (!String.IsNullOrEmpty(emailBcc))
            {
                msg.Bcc.Add(new MailboxAddress("", emailBcc));
            }

            msg.Body = new TextPart(MimeKit.Text.TextFormat.Html) { Text = body };

            using (var client = new SmtpClient())
            {
                // The client is created, used and disposed per call, so no connection is kept
                // between messages.
                client.Connect(Host, Port, SecureSocketOptions.StartTls);
                client.Authenticate(EmailFrom, Password);
                await client.SendAsync(msg);
                client.Disconnect(true);

                enviado = true;
                return enviado;

            }
        }
    }
}
