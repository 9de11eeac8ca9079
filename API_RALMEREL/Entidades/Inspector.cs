/*
 * Inspector data class; MappingProfile fills it from the inspector model.
 */
namespace Entidades;

public class Inspector
{
    public int id { get; set; }
    public string? rfc { get; set; }
    public string? nombre { get; set; }
    public string? credencial { get; set; }
}
