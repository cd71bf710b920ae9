/*
 * Tests the quote screen. The first test seeds a client and an article and fills in the form. It
 * checks the client lookup, the line totals with a percentage discount and the written PDF, and
 * that emitting twice still leaves one stored quote. It also checks that converting opens a remito
 * screen filled from the quote. The other two tests check that Emitir and Agregar report every
 * validation error without saving. They also check how editing, replacing and removing lines
 * change the subtotal and total.
 */
using Avalonia.Headless.XUnit;
using Microsoft.EntityFrameworkCore;
using QuickDocs.Core.Models;
using QuickDocs.UI.Services;
using QuickDocs.UI.ViewModels;
using QuickDocs.UI.Views;

namespace QuickDocs.Tests;

public class PresupuestoTests
{
    private static void Linea(PresupuestoViewModel vm, string descripcion, string cantidad, string precio)
    {
        vm.NuevoArticuloDescripcion = descripcion;
        vm.NuevoArticuloCantidad = cantidad;
        // An empty price leaves NuevoArticuloPrecio as it is, for example a price taken from a
        // matching article.
        if (precio.Length > 0) vm.NuevoArticuloPrecio = precio;
        vm.AgregarDetalleCommand.Execute(null);
    }

    [AvaloniaFact]
    public void Un_presupuesto_se_emite_en_PDF_y_se_convierte_en_remito()
    {
        var carpeta = Entorno.NuevaCarpeta();
        using (var db = QuickDocsDbContext.Abrir())
        {
            db.Clientes.Add(new Cliente { Nombre = "Acme SA", Cuit = "30-71234567-8", Direccion = "Calle 7 1234" });
            db.Articulos.Add(new Articulo { Nombre = "Cable 2x2.5", Marca = "Pristis", Precio = 1500, Tipo = "Producto", UnidadMedida = "Metro" });
            db.SaveChanges();
        }
        var main = new MainViewModel();
        main.NavegarCommand.Execute("Presupuesto");
        var vm = (PresupuestoViewModel)main.VistaActual!.DataContext!;
        vm.NombreCliente = "Acme SA";
        // Naming a stored client fills in its address.
        Assert.Equal("Calle 7 1234", vm.DireccionCliente);
        vm.AlternarDatosClienteCommand.Execute(null);
        Assert.Equal("Acme SA · 30-71234567-8 · Calle 7 1234", vm.ResumenCliente);
        // With no price given, the article's 1500 is used. So 10 × 1500 = 15000, plus 5000,50,
        // gives the subtotal of 20000,50.
        Linea(vm, "Cable 2x2.5", "10", "");
        Linea(vm, "Mano de obra", "1", "5000,50");
        Assert.Equal("Pristis", vm.Detalles[0].Marca);
        vm.DescuentoValor = "10";
        // 10% of 20000,50 is 2000,05, which leaves 18000,45.
        Assert.Equal((20000.50m, 2000.05m, 18000.45m), (vm.Subtotal, vm.MontoDescuento!.Value, vm.Total));

        vm.EmitirCommand.Execute(null);
        Assert.False(vm.HayErrores);
        Assert.True(vm.PuedeConvertir);
        var pdf = Entorno.TextoPdf(Path.Combine(carpeta, "PDF", "Presupuesto_0001-00000001.pdf"));
        Assert.Contains("Acme SA", pdf);
        Assert.Contains("Mano de obra", pdf);
        Assert.Contains("$ 18.000,45", pdf);
        // With DiasValidez left unset, the due date is 30 days out.
        Assert.Contains(DateTime.Today.AddDays(30).ToString("dd/MM/yyyy"), pdf);
        // Emitting the same quote again must not add a document, since the store is expected to
        // hold only one below.
        vm.EmitirCommand.Execute(null);

        vm.ConvertirCommand.Execute(null);
        var remito = Assert.IsType<RemitoView>(main.VistaActual);
        var rvm = (RemitoViewModel)remito.DataContext!;
        Assert.Equal(("Acme SA", "Calle 7 1234", 2), (rvm.ClienteNombre, rvm.DireccionEntrega, rvm.Detalles.Count));
        using var db2 = QuickDocsDbContext.Abrir();
        var guardado = Assert.Single(db2.Documentos.Include(d => d.Detalles));
        Assert.True(guardado.Convertido);
        Assert.Equal(2, guardado.Detalles.Count);
        Assert.Equal(18000.45m, guardado.Total);
    }

    [AvaloniaFact]
    public void Emitir_lista_cada_problema_y_no_guarda()
    {
        Entorno.NuevaCarpeta();
        // A form with no name, no lines, 100 days, a short CUIT and a fixed discount is expected
        // to report five errors in one pass.
        var vm = new PresupuestoViewModel { DiasValidez = "100", CuitCliente = "20-123", DescuentoValor = "5" };
        vm.TipoDescuento = TipoDescuento.Monto;
        vm.EmitirCommand.Execute(null);
        Assert.True(vm.HayErrores);
        Assert.Equal(5, vm.ErroresValidacion.Count);
        Assert.False(vm.PuedeConvertir);

        vm.NombreCliente = "Juan";
        vm.DiasValidez = "15";
        vm.CuitCliente = "20-30111222-3";
        Linea(vm, "Tornillo", "4", "2.5");
        vm.TipoDescuento = TipoDescuento.Porcentaje;
        // A percentage above 100 gives no discount amount, and emitting reports a single error
        // about the percentage.
        vm.DescuentoValor = "101";
        Assert.Null(vm.MontoDescuento);
        vm.EmitirCommand.Execute(null);
        Assert.Contains("porcentaje", Assert.Single(vm.ErroresValidacion));
        vm.DescuentoValor = "";
        vm.EmitirCommand.Execute(null);
        Assert.False(vm.HayErrores);
    }

    [AvaloniaFact]
    public void Agregar_valida_editar_reemplaza_y_quitar_recalcula()
    {
        Entorno.NuevaCarpeta();
        var vm = new PresupuestoViewModel();
        // An empty description, a zero quantity and a non-numeric price give three errors and add
        // no line.
        Linea(vm, "", "0", "x");
        Assert.Equal(3, vm.ErroresValidacion.Count);
        Assert.Empty(vm.Detalles);

        Linea(vm, "Tornillo", "4", "2.5");
        Linea(vm, "Tuerca", "2", "1");
        Assert.False(vm.HayErrores);
        Assert.Equal("", vm.NuevoArticuloDescripcion);
        vm.DetalleSeleccionado = vm.Detalles[0];
        vm.EditarDetalleCommand.Execute(null);
        // Editar loads the line back into the entry fields, with the price formatted to two
        // decimals.
        Assert.Equal(("Tornillo", "4", "2.50"), (vm.NuevoArticuloDescripcion, vm.NuevoArticuloCantidad, vm.NuevoArticuloPrecio));
        vm.NuevoArticuloCantidad = "10";
        // Agregar after Editar replaces the selected line in place instead of adding one. The
        // subtotal becomes 10 × 2,50 + 2 × 1 = 27.
        vm.AgregarDetalleCommand.Execute(null);
        Assert.Equal(["Tornillo", "Tuerca"], vm.Detalles.Select(d => d.Descripcion));
        Assert.Equal(27m, vm.Subtotal);

        vm.TipoDescuento = TipoDescuento.Monto;
        vm.DescuentoValor = "7";
        // A fixed discount is subtracted as an amount: 27 - 7 = 20.
        Assert.Equal(20m, vm.Total);
        vm.DetalleSeleccionado = vm.Detalles[1];
        vm.QuitarDetalleCommand.Execute(null);
        // Removing Tuerca (2) leaves 25, and the fixed discount still applies: 25 - 7 = 18.
        Assert.Equal((25m, 18m), (vm.Subtotal, vm.Total));
    }
}
