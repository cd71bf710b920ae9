/*
 * The business profile: its fields are saved in the data store, the logo is copied into the data
 * folder, and the header that every document carries is previewed as a PDF.
 */
using Avalonia;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Platform.Storage;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using QuickDocs.Core.Models;
using QuickDocs.UI.Services;

namespace QuickDocs.UI.ViewModels;

public partial class PerfilViewModel : ObservableObject
{
    /// <summary>
    /// This is 2,097,152 bytes. A file of exactly this size is accepted; one byte more is rejected.
    /// </summary>
    private const long TamañoMaximoLogo = 2 * 1024 * 1024;
    /// <summary>
    /// While this is zero, SaveProfile inserts a new row; any other value makes it update that row.
    /// </summary>
    private int _id;

    [ObservableProperty] private string? _nombreComercial;
    [ObservableProperty] private string? _cuit;
    [ObservableProperty] private string? _condicionIva;
    [ObservableProperty] private string? _telefono;
    [ObservableProperty] private string? _telefonoSecundario;
    [ObservableProperty] private string? _email;
    [ObservableProperty] private string? _direccion;
    [ObservableProperty] private string? _localidad;
    [ObservableProperty] private string? _logoPath;
    [ObservableProperty] private string? _logoPreview;

    public PerfilViewModel()
    {
        using var db = QuickDocsDbContext.Abrir();
        var p = db.LeerPerfil();
        _id = p.Id;
        (NombreComercial, Cuit, CondicionIva, Telefono, TelefonoSecundario) = (p.NombreComercial, p.Cuit, p.CondicionIva, p.Telefono, p.TelefonoSecundario);
        (Email, Direccion, Localidad, LogoPath) = (p.Email, p.Direccion, p.Localidad, p.LogoPath);
        // File.Exists is false for a null or missing path, so no preview is shown, but LogoPath
        // still keeps the stored value.
        LogoPreview = File.Exists(LogoPath) ? LogoPath : null;
    }

    /// <summary>
    /// A new Perfil is built from the current fields. Both the header preview and the save use it,
    /// so the preview reflects edits that have not been saved.
    /// </summary>
    private Perfil Perfil() => new()
    {
        Id = _id, NombreComercial = NombreComercial, Cuit = Cuit, CondicionIva = CondicionIva, Telefono = Telefono,
        TelefonoSecundario = TelefonoSecundario, Email = Email, Direccion = Direccion, Localidad = Localidad, LogoPath = LogoPath
    };

    [RelayCommand]
    private async Task SelectLogo()
    {
        // Only a classic desktop lifetime provides a main window to host the picker; without one
        // the command does nothing.
        var ventana = (Application.Current?.ApplicationLifetime as IClassicDesktopStyleApplicationLifetime)?.MainWindow;
        if (ventana is null) return;
        var archivos = await ventana.StorageProvider.OpenFilePickerAsync(new FilePickerOpenOptions
        {
            Title = "Seleccionar Logo",
            AllowMultiple = false,
            FileTypeFilter = [new FilePickerFileType("Imágenes PNG/JPG") { Patterns = ["*.png", "*.jpg", "*.jpeg"] }]
        });
        // An item with no local file path gives null and is ignored.
        if (archivos.Count > 0 && archivos[0].TryGetLocalPath() is { } ruta)
            CargarLogo(ruta);
    }

    // Copies a PNG or JPG of up to 2 MB into the data folder and shows it; anything else changes nothing.
    public bool CargarLogo(string ruta)
    {
        var archivo = new FileInfo(ruta);
        var extension = archivo.Extension.ToLowerInvariant();
        if (!archivo.Exists || archivo.Length > TamañoMaximoLogo || extension is not (".png" or ".jpg" or ".jpeg"))
            return false;
        // The copy is named by the chosen extension, for example "Marca.PNG" becomes "logo.png" in
        // the data folder, so a .png and a .jpg copy can both exist; LogoPath points at the last
        // one copied.
        var copia = Path.Combine(CarpetaDatos.Ruta, "logo" + extension);
        // When the chosen file already is the stored copy, it is not copied onto itself.
        if (Path.GetFullPath(ruta) != copia)
            archivo.CopyTo(copia, true);
        LogoPath = copia;
        // Cleared first so that a new logo copied over the same path is shown again.
        LogoPreview = null;
        LogoPreview = copia;
        return true;
    }

    [RelayCommand]
    private void PreviewHeader() => PdfService.Abrir(PdfService.Escribir(Perfil(), null));

    [RelayCommand]
    private void SaveProfile()
    {
        using var db = QuickDocsDbContext.Abrir();
        var perfil = Perfil();
        if (_id == 0)
            db.Perfiles.Add(perfil);
        else
            db.Perfiles.Update(perfil);
        db.SaveChanges();
        // After SaveChanges, the key of an inserted row is on perfil. Keeping it here makes the
        // next save update that same row instead of inserting another.
        _id = perfil.Id;
    }
}
