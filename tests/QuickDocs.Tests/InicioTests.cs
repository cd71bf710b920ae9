using Avalonia.Controls;
using Avalonia.Headless.XUnit;
using Avalonia.VisualTree;
using QuickDocs.UI.ViewModels;
using QuickDocs.UI.Views;

namespace QuickDocs.Tests;

public class InicioTests
{
    [AvaloniaFact]
    public void La_ventana_abre_en_Inicio_y_cada_entrada_del_menu_muestra_su_pantalla()
    {
        Entorno.NuevaCarpeta();
        var ventana = new MainWindow();
        ventana.Show();
        var vm = (MainViewModel)ventana.GetVisualDescendants().OfType<MainView>().Single().DataContext!;
        Assert.IsType<InicioView>(vm.VistaActual);

        var menu = ventana.GetVisualDescendants().OfType<Button>().Where(b => b.Command == vm.NavegarCommand).ToList();
        var esperadas = new[] { typeof(InicioView), typeof(PresupuestoView), typeof(RemitoView), typeof(ReciboView),
            typeof(NotaCreditoView), typeof(ClientesView), typeof(ArticulosView), typeof(HistorialView), typeof(PerfilView) };
        Assert.Equal(esperadas.Length, menu.Count);
        for (var i = 0; i < menu.Count; i++)
        {
            menu[i].Command!.Execute(menu[i].CommandParameter);
            Assert.IsType(esperadas[i], vm.VistaActual);
        }
        ventana.Close();
    }
}
