/*
 * SMTP settings: host, port, password, sender address and display name, all expected from
 * configuration binding.
 */
namespace API_RALMEREL.Bitacoras
{
    public class SmtpSettings
    {
        public string Host { get; set; } = null!;
        public int Port { get; set; }
        public string Password { get; set; } = null!;
        public string From { get; set; } = null!;
        public string SenderName { get; set; } = null!;
    }
}
