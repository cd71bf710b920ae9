namespace QuickDocs.Core.Models;

// How a quote's discount value is read.
public enum TipoDescuento
{
    Porcentaje,
    Monto
}
