/*
 * Lets a binding hand an image file's path to an Image's Source (PerfilView binds LogoPreview, a
 * path, to it): App registers it as the type converter of IImage.
 */
using System.ComponentModel;
using System.Globalization;
using Avalonia.Media.Imaging;

namespace QuickDocs.UI.Converters;

public class RutaImagenConverter : TypeConverter
{
    public override bool CanConvertFrom(ITypeDescriptorContext? context, Type sourceType) => sourceType == typeof(string);

    public override object? ConvertFrom(ITypeDescriptorContext? context, CultureInfo? culture, object value)
    {
        using var archivo = File.OpenRead((string)value);
        return new Bitmap(archivo);
    }
}
