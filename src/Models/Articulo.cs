/*
 * An article or service of the catalogue.
 */
namespace QuickDocs.Core.Models;

public class Articulo
{
    public int Id { get; set; }
    public string Nombre { get; set; } = "";
    // Null when it has no brand, so the list shows "Sin Marca".
    public string? Marca { get; set; }
    public string Tipo { get; set; } = "";
    public decimal Precio { get; set; }
    public string UnidadMedida { get; set; } = "";
}
