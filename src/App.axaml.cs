/*
 * The application: loads the theme and styles, creates the data store and opens the main window.
 */
using System.ComponentModel;
using Avalonia;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Markup.Xaml;
using Avalonia.Media;
using QuickDocs.UI.Converters;
using QuickDocs.UI.Services;
using QuickDocs.UI.Views;

namespace QuickDocs.UI;

public partial class App : Application
{
    public override void Initialize()
    {
        // Registers the path-to-bitmap converter for IImage before the XAML is loaded, so bindings
        // that pass a file path string to an Image's Source can be converted.
        TypeDescriptor.AddAttributes(typeof(IImage), new TypeConverterAttribute(typeof(RutaImagenConverter)));
        AvaloniaXamlLoader.Load(this);
    }

    public override void OnFrameworkInitializationCompleted()
    {
        // Opening and disposing a context once at startup creates the database file and its tables
        // before any screen's view model queries them.
        QuickDocsDbContext.Abrir().Dispose();
        // Only the classic desktop lifetime gets a main window.
        if (ApplicationLifetime is IClassicDesktopStyleApplicationLifetime desktop)
            desktop.MainWindow = new MainWindow();
        base.OnFrameworkInitializationCompleted();
    }
}
