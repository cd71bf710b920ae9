/*
 * Binds a radio button to one value of an enum, named by the converter parameter.
 */
using System.Globalization;
using Avalonia.Data;
using Avalonia.Data.Converters;

namespace QuickDocs.UI.Converters;

public class EnumRadioConverter : IValueConverter
{
    public static readonly EnumRadioConverter Instance = new();

    public object? Convert(object? value, Type targetType, object? parameter, CultureInfo culture) =>
        value?.ToString() == parameter?.ToString();

    public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture) =>
        value is true && parameter is not null
            ? Enum.Parse(Nullable.GetUnderlyingType(targetType) ?? targetType, parameter.ToString()!)
            : BindingOperations.DoNothing;
}
