/*
 * Checks the main window's navigation and the start dashboard. The first test collects the shown
 * window's buttons bound to NavegarCommand and runs them in visual order, expecting each one to
 * show its own screen. It then runs the Historial command of every document screen. The second
 * test seeds clients and documents with chosen issue and due dates. It then checks the dashboard's
 * counts, its recent list and its upcoming expirations, and the converters that format amounts,
 * their colours and due-date text.
 */
using System.Globalization;
using Avalonia.Controls;
using Avalonia.Headless.XUnit;
using Avalonia.Media;
using Avalonia.VisualTree;
using QuickDocs.Core.Models;
using QuickDocs.UI.Converters;
using QuickDocs.UI.Services;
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
        // The MainView inside the window carries the view model, and the app is expected to start
        // on the Inicio screen.
        var vm = (MainViewModel)ventana.GetVisualDescendants().OfType<MainView>().Single().DataContext!;
        Assert.IsType<InicioView>(vm.VistaActual);

        // Only buttons wired to the navigation command count as menu entries. Their order in the
        // visual tree must match esperadas.
        var menu = ventana.GetVisualDescendants().OfType<Button>().Where(b => b.Command == vm.NavegarCommand).ToList();
        var esperadas = new[] { typeof(InicioView), typeof(PresupuestoView), typeof(RemitoView), typeof(ReciboView),
            typeof(NotaCreditoView), typeof(ClientesView), typeof(ArticulosView), typeof(HistorialView), typeof(PerfilView) };
        Assert.Equal(esperadas.Length, menu.Count);
        for (var i = 0; i < menu.Count; i++)
        {
            menu[i].Command!.Execute(menu[i].CommandParameter);
            Assert.IsType(esperadas[i], vm.VistaActual);
        }
        // Each document screen's Historial button goes through the same navigation.
        foreach (var pantalla in new[] { "Presupuesto", "Remito", "Recibo", "NotaCredito" })
        {
            vm.NavegarCommand.Execute(pantalla);
            ((dynamic)vm.VistaActual!.DataContext!).VerHistorialCommand.Execute(null);
            Assert.IsType<HistorialView>(vm.VistaActual);
        }
        ventana.Close();
    }

    [AvaloniaFact]
    public void El_tablero_cuenta_lista_y_muestra_los_vencimientos()
    {
        Entorno.NuevaCarpeta();
        var hoy = DateTime.Today;
        using (var db = QuickDocsDbContext.Abrir())
        {
            db.Clientes.AddRange(new Cliente { Nombre = "Acme SA" }, new Cliente { Nombre = "Juan" });
            // dias shifts the issue date from today and vence shifts the due date. A null vence
            // leaves no due date.
            Documento Doc(TipoComprobante tipo, int dias, int? vence, bool convertido = false) => new()
                { Tipo = tipo, Fecha = hoy.AddDays(dias), ClienteNombre = "Acme SA", Total = 10, Convertido = convertido,
                  FechaVencimiento = vence is { } v ? hoy.AddDays(v) : null };
            foreach (var d in new[] { Doc(TipoComprobante.Presupuesto, -60, -1), Doc(TipoComprobante.Presupuesto, 0, 3),
                         Doc(TipoComprobante.Presupuesto, 0, 2, true), Doc(TipoComprobante.NotaCredito, 0, 0),
                         Doc(TipoComprobante.Presupuesto, 0, 8), Doc(TipoComprobante.Remito, 0, null), Doc(TipoComprobante.Recibo, 0, null) })
                db.GuardarDocumento(d);
        }
        var main = new MainViewModel();
        var vm = (InicioViewModel)main.VistaActual!.DataContext!;
        // There are two clients. Six documents fall in this month, since a date 60 days back is
        // always in an earlier month. Two quotes are pending, those due in 3 and 8 days. The
        // converted quote and the one due yesterday are not counted.
        Assert.Equal((2, 6, 2), (vm.TotalClientes, vm.DocumentosMes, vm.PresupuestosPendientes));
        // Five entries are listed in reverse order of saving. Numbering is per type, so the last
        // quote saved is 00000004.
        Assert.Equal(["Recibo 0001-00000001", "Remito 0001-00000001", "Presupuesto 0001-00000004", "Nota de Crédito 0001-00000001",
            "Presupuesto 0001-00000003"], vm.UltimosDocumentos.Select(d => d.Titulo));
        Assert.Equal($"Acme SA · {hoy:dd/MM/yyyy}", vm.UltimosDocumentos[0].Detalle);
        // Only the credit note due today and the quote due in 3 days are expected. The converted
        // quote due in 2 days, the quote due in 8 and the expired one are not.
        Assert.Equal([TipoComprobante.NotaCredito, TipoComprobante.Presupuesto], vm.ProximosVencimientos.Select(d => d.Tipo));

        var texto = new MontoTextoConverter();
        var color = new MontoColorConverter();
        var vencimiento = new VencimientoTextoConverter();
        var ar = CultureInfo.GetCultureInfo("es-AR");
        // The remito has no total, so its amount text is empty. The receipt's amount is green, the
        // credit note's is shown negative and red, and the quote gets the default dark colour.
        Assert.Equal("", texto.Convert(vm.UltimosDocumentos[1], typeof(string), null, ar));
        Assert.Equal("$ 10,00", texto.Convert(vm.UltimosDocumentos[0], typeof(string), null, ar));
        Assert.Equal("-$ 10,00", texto.Convert(vm.UltimosDocumentos[3], typeof(string), null, ar));
        Assert.Equal(Colors.Green, ((ISolidColorBrush)color.Convert(vm.UltimosDocumentos[0], typeof(IBrush), null, ar)!).Color);
        Assert.Equal(Colors.Red, ((ISolidColorBrush)color.Convert(vm.UltimosDocumentos[3], typeof(IBrush), null, ar)!).Color);
        Assert.Equal(Color.Parse("#0F172A"), ((ISolidColorBrush)color.Convert(vm.UltimosDocumentos[2], typeof(IBrush), null, ar)!).Color);
        // Zero days reads "Vence hoy", one day "Vence mañana", and more days a count.
        Assert.Equal(["Vence hoy", "Vence en 3 días"], vm.ProximosVencimientos.Select(d => vencimiento.Convert(d, typeof(string), null, ar)));
        Assert.Equal("Vence mañana", vencimiento.Convert(new Documento { FechaVencimiento = hoy.AddDays(1) }, typeof(string), null, ar));

        vm.VerHistorialCommand.Execute(null);
        Assert.IsType<HistorialView>(main.VistaActual);
    }
}
