/*
 * A document's amount as money: none for a remito, negative for a credit note.
 */
using System.Globalization;
using Avalonia.Data.Converters;
using QuickDocs.Core.Models;

namespace QuickDocs.UI.Converters;

public class MontoTextoConverter : IValueConverter
{
    public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture) =>
        value is Documento { Tipo: not TipoComprobante.Remito, Total: { } total } doc
            ? (doc.Tipo == TipoComprobante.NotaCredito ? -total : total).ToString("C", culture)
            : "";

    public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture) =>
        throw new NotSupportedException();
}
