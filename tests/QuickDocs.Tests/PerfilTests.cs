/*
 * Tests the business profile screen. Its saved fields and logo come back in a new view model, and
 * the header PDF gets written. A logo over 2 MB, or one that is not PNG or JPG, is refused and
 * changes nothing.
 */
using Avalonia.Controls;
using Avalonia.Headless.XUnit;
using Avalonia.Media.Imaging;
using Avalonia.VisualTree;
using QuickDocs.UI.Services;
using QuickDocs.UI.ViewModels;
using QuickDocs.UI.Views;
using SkiaSharp;

namespace QuickDocs.Tests;

public class PerfilTests
{
    /// <summary>
    /// Writes a blank square PNG with the given side and returns its path. The side is part of the
    /// file name, so different sizes don't overwrite each other.
    /// </summary>
    public static string Png(string carpeta, int lado)
    {
        var ruta = Path.Combine(carpeta, $"imagen{lado}.png");
        using var bitmap = new SKBitmap(lado, lado);
        using (var archivo = File.Create(ruta))
            bitmap.Encode(archivo, SKEncodedImageFormat.Png, 100);
        return ruta;
    }

    [AvaloniaFact]
    public void El_perfil_y_su_logo_se_guardan_y_la_cabecera_se_escribe_en_PDF()
    {
        var carpeta = Entorno.NuevaCarpeta();
        var vista = new PerfilView();
        var vm = (PerfilViewModel)vista.DataContext!;
        Assert.Null(vm.NombreComercial);
        vm.NombreComercial = "Ferretería El Tornillo";
        vm.Cuit = "20-12345678-9";
        vm.Localidad = "La Plata";
        // The logo is copied into the data folder as logo.png.
        Assert.True(vm.CargarLogo(Png(Path.GetTempPath(), 64)));
        Assert.Equal(Path.Combine(carpeta, "logo.png"), vm.LogoPath);
        Assert.True(File.Exists(vm.LogoPath));
        // The window is shown only now, so that the view's visual tree exists and its Image can be
        // found, already holding the loaded bitmap.
        new Window { Content = vista }.Show();
        Assert.IsType<Bitmap>(vista.GetVisualDescendants().OfType<Image>().Single().Source);

        vm.SaveProfileCommand.Execute(null);
        vm.PreviewHeaderCommand.Execute(null);
        Assert.True(new FileInfo(Path.Combine(carpeta, "PDF", "Cabecera.pdf")).Length > 0);

        var otra = new PerfilViewModel();
        Assert.Equal(("Ferretería El Tornillo", "20-12345678-9", "La Plata"), (otra.NombreComercial, otra.Cuit, otra.Localidad));
        // A fresh view model reloads the saved profile and uses the stored logo path as its
        // preview.
        Assert.Equal(vm.LogoPath, otra.LogoPreview);
        otra.Cuit = "27-1";
        // Saving again updates the single profile row rather than adding a second one.
        otra.SaveProfileCommand.Execute(null);
        using var db = QuickDocsDbContext.Abrir();
        Assert.Equal("27-1", Assert.Single(db.Perfiles).Cuit);
    }

    [AvaloniaFact]
    public void Un_logo_de_mas_de_2_MB_o_que_no_es_PNG_JPG_no_cambia_nada()
    {
        var carpeta = Entorno.NuevaCarpeta();
        var vm = new PerfilViewModel();
        var grande = Path.Combine(carpeta, "grande.png");
        // This file is one byte over 2 MB and carries a .png name, so it tests the size limit
        // alone. The .txt file tests the type check.
        File.WriteAllBytes(grande, new byte[2 * 1024 * 1024 + 1]);
        var texto = Path.Combine(carpeta, "logo.txt");
        File.WriteAllText(texto, "x");
        Assert.False(vm.CargarLogo(grande));
        Assert.False(vm.CargarLogo(texto));
        Assert.Null(vm.LogoPath);
        Assert.Null(vm.LogoPreview);
    }
}
