/*
 * Test set-up: the program's App under Avalonia's headless platform, in es-AR, each test with
 * its own empty data folder.
 */
using System.Globalization;
using Avalonia;
using Avalonia.Headless;
using QuickDocs.UI;

[assembly: AvaloniaTestApplication(typeof(QuickDocs.Tests.Entorno))]
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace QuickDocs.Tests;

public static class Entorno
{
    public static AppBuilder BuildAvaloniaApp()
    {
        NuevaCarpeta();
        return AppBuilder.Configure<App>().UseHeadless(new AvaloniaHeadlessPlatformOptions());
    }

    // Points the program at a new empty data folder and sets the program's culture.
    public static string NuevaCarpeta()
    {
        CultureInfo.CurrentCulture = CultureInfo.CurrentUICulture = CultureInfo.GetCultureInfo("es-AR");
        var carpeta = Directory.CreateTempSubdirectory("quickdocs-test").FullName;
        Environment.SetEnvironmentVariable("QUICKDOCS_DATA", carpeta);
        return carpeta;
    }

    // The text of a written PDF, read with poppler's pdftotext.
    public static string TextoPdf(string ruta)
    {
        using var proceso = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("pdftotext", $"-layout \"{ruta}\" -")
            { RedirectStandardOutput = true })!;
        var texto = proceso.StandardOutput.ReadToEnd();
        proceso.WaitForExit();
        return texto;
    }
}
