/*
 * Says when a document expires: today, tomorrow or in N days.
 */
using System.Globalization;
using Avalonia.Data.Converters;
using QuickDocs.Core.Models;

namespace QuickDocs.UI.Converters;

public class VencimientoTextoConverter : IValueConverter
{
    public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        // A document with no due date shows no text.
        if (value is not Documento { FechaVencimiento: { } vence })
            return "";
        // Both sides are cut to the date, so the hour is ignored: due tomorrow at 09:00 and read
        // today at 23:00 still gives 1, "Vence mañana".
        var dias = (vence.Date - DateTime.Today).Days;
        return dias switch
        {
            0 => "Vence hoy",
            1 => "Vence mañana",
            _ => $"Vence en {dias} días"
        };
    }

    public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture) =>
        throw new NotSupportedException();
}
