/*
 * An emitted document of any kind: quote, delivery note, receipt or credit note.
 */
namespace QuickDocs.Core.Models;

public enum TipoComprobante
{
    Presupuesto,
    Remito,
    Recibo,
    NotaCredito
}

public class Documento
{
    public int Id { get; set; }
    public TipoComprobante Tipo { get; set; }
    public string Numero { get; set; } = "";
    public DateTime Fecha { get; set; }
    public DateTime? FechaVencimiento { get; set; }
    public string ClienteNombre { get; set; } = "";
    public string? ClienteCuit { get; set; }
    // Client address for a quote, delivery address for a remito.
    public string? ClienteDireccion { get; set; }
    // Remito note, receipt concept or credit note reason.
    public string? Observacion { get; set; }
    public string? FormaPago { get; set; }
    public TipoDescuento TipoDescuento { get; set; }
    public decimal? DescuentoValor { get; set; }
    public string? DescuentoMotivo { get; set; }
    public decimal? MontoDescuento { get; set; }
    public decimal? Subtotal { get; set; }
    // Null for a remito, which has no amount.
    public decimal? Total { get; set; }
    // A quote already turned into a remito.
    public bool Convertido { get; set; }
    public List<DetallePresupuesto> Detalles { get; set; } = new();

    public string TipoDocumento => Tipo switch
    {
        TipoComprobante.Presupuesto => "Presupuesto",
        TipoComprobante.Remito => "Remito",
        TipoComprobante.Recibo => "Recibo",
        _ => "Nota de Crédito"
    };

    public string Titulo => $"{TipoDocumento} {Numero}";

    public string Detalle => $"{ClienteNombre} · {Fecha:dd/MM/yyyy}";

    public string ClienteDetalle => Total is { } total ? $"{ClienteNombre} · {total:C}" : ClienteNombre;
}
