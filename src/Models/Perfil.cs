/*
 * The business profile: the data every document's header carries.
 */
namespace QuickDocs.Core.Models;

public class Perfil
{
    /// <summary>
    /// LeerPerfil reads only the first stored row, so one profile row is all that matters.
    /// </summary>
    public int Id { get; set; }
    public string? NombreComercial { get; set; }
    public string? Cuit { get; set; }
    public string? CondicionIva { get; set; }
    public string? Telefono { get; set; }
    public string? TelefonoSecundario { get; set; }
    public string? Email { get; set; }
    public string? Direccion { get; set; }
    public string? Localidad { get; set; }
    /// <summary>
    /// The PDF header draws this image only when the file exists; a null or missing path prints no
    /// logo.
    /// </summary>
    public string? LogoPath { get; set; }
}
