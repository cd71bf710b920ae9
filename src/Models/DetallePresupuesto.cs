/*
 * One line of a document (quote or delivery note): what, which brand, how many and at what price.
 */
namespace QuickDocs.Core.Models;

public class DetallePresupuesto
{
    public int Id { get; set; }
    public int DocumentoId { get; set; }
    public string Descripcion { get; set; } = "";
    public string? Marca { get; set; }
    public decimal Cantidad { get; set; }
    public decimal PrecioUnitario { get; set; }

    public decimal Subtotal => Cantidad * PrecioUnitario;
}
