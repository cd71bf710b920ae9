/*
 * The data folder: QUICKDOCS_DATA when set, else <ApplicationData>/QuickDocs. It holds the
 * database, the copied logo and the written PDFs.
 */
namespace QuickDocs.UI.Services;

public static class CarpetaDatos
{
    public static string Ruta
    {
        get
        {
            var ruta = Environment.GetEnvironmentVariable("QUICKDOCS_DATA");
            if (string.IsNullOrWhiteSpace(ruta))
                ruta = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "QuickDocs");
            Directory.CreateDirectory(ruta);
            return ruta;
        }
    }

    public static string Pdf => Directory.CreateDirectory(Path.Combine(Ruta, "PDF")).FullName;
}
