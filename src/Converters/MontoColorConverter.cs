/*
 * A document's amount colour: receipts green, credit notes red, the rest in dark text.
 */
using System.Globalization;
using Avalonia.Data.Converters;
using Avalonia.Media;
using QuickDocs.Core.Models;

namespace QuickDocs.UI.Converters;

public class MontoColorConverter : IValueConverter
{
    public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture) =>
        (value as Documento)?.Tipo switch
        {
            TipoComprobante.Recibo => Brushes.Green,
            TipoComprobante.NotaCredito => Brushes.Red,
            _ => SolidColorBrush.Parse("#0F172A")
        };

    public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture) =>
        throw new NotSupportedException();
}
