/*
 * Reads amounts typed by the user, with a dot or a comma as the decimal separator.
 */
using System.Globalization;

namespace QuickDocs.UI.Services;

public static class Numeros
{
    public static bool TryLeer(string? texto, out decimal valor) =>
        decimal.TryParse((texto ?? "").Trim().Replace(',', '.'), NumberStyles.Number & ~NumberStyles.AllowThousands,
            CultureInfo.InvariantCulture, out valor);

    public static string Escribir(decimal valor) => valor.ToString("0.00", CultureInfo.InvariantCulture);
}
