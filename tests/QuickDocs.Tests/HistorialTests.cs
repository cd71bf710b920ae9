/*
 * Covers the history screen over a store seeded with one document of each kind at different ages.
 * The first test reaches the screen through the main view model's navigation. It checks the
 * listing order and each row's summary text. It also checks that Editar opens the matching
 * document screen with its fields loaded, that Reimprimir writes a PDF, and that Eliminar removes
 * the document along with its lines. The second test applies the type, client and period filters
 * one at a time. It then checks that clearing filters and refreshing restore the full list and
 * pick up a newly saved document.
 */
using Avalonia.Headless.XUnit;
using QuickDocs.Core.Models;
using QuickDocs.UI.Services;
using QuickDocs.UI.ViewModels;

namespace QuickDocs.Tests;

public class HistorialTests
{
    // One document of each kind: a quote today, a remito 3 days ago, a receipt 20 days ago, a credit note 40 days ago.
    private static void Documentos()
    {
        // GuardarDocumento assigns the number, counting separately per type. Each document here is
        // the first of its type, which is why the remito's PDF later ends in 0001-00000001.
        using var db = QuickDocsDbContext.Abrir();
        var hoy = DateTime.Today;
        db.GuardarDocumento(new Documento { Tipo = TipoComprobante.Presupuesto, Fecha = hoy, ClienteNombre = "Acme SA", Total = 100,
            FechaVencimiento = hoy.AddDays(15), Detalles = [new DetallePresupuesto { Descripcion = "Cable", Cantidad = 2, PrecioUnitario = 50 }] });
        db.GuardarDocumento(new Documento { Tipo = TipoComprobante.Remito, Fecha = hoy.AddDays(-3), ClienteNombre = "Juan Pérez",
            Detalles = [new DetallePresupuesto { Descripcion = "Arena", Cantidad = 1 }] });
        db.GuardarDocumento(new Documento { Tipo = TipoComprobante.Recibo, Fecha = hoy.AddDays(-20), ClienteNombre = "ACME SA", Total = 50, FormaPago = "Qr" });
        db.GuardarDocumento(new Documento { Tipo = TipoComprobante.NotaCredito, Fecha = hoy.AddDays(-40), ClienteNombre = "Gómez", Total = 10,
            FechaVencimiento = hoy.AddDays(-10) });
    }

    [AvaloniaFact]
    public void Editar_abre_cada_documento_en_su_pantalla_y_Reimprimir_y_Eliminar_actuan()
    {
        var carpeta = Entorno.NuevaCarpeta();
        Documentos();
        var main = new MainViewModel();
        main.NavegarCommand.Execute("Historial");
        var vm = (HistorialViewModel)main.VistaActual!.DataContext!;
        // The list runs newest first, which here matches the seeding order because dates grow
        // older down the list.
        Assert.Equal(["Presupuesto", "Remito", "Recibo", "Nota de Crédito"], vm.Documentos.Select(d => d.TipoDocumento));
        // The quote shows its total after the client name in es-AR money format. The remito has no
        // total and shows the name alone.
        Assert.Equal("Acme SA · $ 100,00", vm.Documentos[0].ClienteDetalle);
        Assert.Equal("Juan Pérez", vm.Documentos[1].ClienteDetalle);
        Assert.StartsWith("4 documento(s)", vm.EstadoTexto);

        // A snapshot, so that the indexes below keep pointing at the same rows even after a
        // deletion shrinks Documentos.
        var documentos = vm.Documentos.ToList();
        vm.EditarDocumentoCommand.Execute(documentos[0]);
        var presupuesto = (PresupuestoViewModel)main.VistaActual!.DataContext!;
        // The quote's due date minus its issue date gives 15 days of validity. Its one detail line
        // is loaded as well.
        Assert.Equal(("Acme SA", "15", 1), (presupuesto.NombreCliente, presupuesto.DiasValidez, presupuesto.Detalles.Count));
        vm.EditarDocumentoCommand.Execute(documentos[1]);
        Assert.Equal("Arena", Assert.Single(((RemitoViewModel)main.VistaActual!.DataContext!).Detalles).Descripcion);
        vm.EditarDocumentoCommand.Execute(documentos[2]);
        // The stored payment method "Qr" comes back as index 1 of the payment options.
        Assert.Equal(1, ((ReciboViewModel)main.VistaActual!.DataContext!).FormaPagoIndex);
        vm.EditarDocumentoCommand.Execute(documentos[3]);
        Assert.Equal("Gómez", ((NotaCreditoViewModel)main.VistaActual!.DataContext!).ClienteBusqueda);

        vm.ReimprimirPdfCommand.Execute(documentos[1]);
        // Reprinting writes into the PDF folder inside the data folder, naming the file by type
        // and number.
        Assert.Contains("Arena", Entorno.TextoPdf(Path.Combine(carpeta, "PDF", "Remito_0001-00000001.pdf")));
        Assert.Contains("PDF", vm.EstadoTexto);

        vm.EliminarDocumentoCommand.Execute(documentos[0]);
        Assert.Equal(3, vm.Documentos.Count);
        Assert.Contains("eliminado", vm.EstadoTexto);
        using var db = QuickDocsDbContext.Abrir();
        // Only the remito's line is left, because deleting the quote also removed its detail line.
        Assert.Single(db.Detalles);
    }

    [AvaloniaFact]
    public void Cada_filtro_acota_la_lista_y_Limpiar_y_Refrescar_la_restablecen()
    {
        Entorno.NuevaCarpeta();
        Documentos();
        var vm = new HistorialViewModel();
        // Index 3 keeps only the receipt. Setting index 0 again lists every type for the next
        // filter.
        vm.TipoSeleccionadoIndex = 3;
        Assert.Equal("Recibo", Assert.Single(vm.Documentos).TipoDocumento);
        vm.TipoSeleccionadoIndex = 0;
        // The client filter ignores case: "acme" matches both "Acme SA" and "ACME SA".
        vm.FiltroCliente = "acme";
        Assert.Equal(2, vm.Documentos.Count);
        vm.FiltroCliente = "";
        // Period 1 keeps only today's quote. Period 2 adds the remito from 3 days ago but not the
        // 20-day-old receipt.
        vm.PeriodoSeleccionadoIndex = 1;
        Assert.Equal("Presupuesto", Assert.Single(vm.Documentos).TipoDocumento);
        vm.PeriodoSeleccionadoIndex = 2;
        Assert.Equal(2, vm.Documentos.Count);
        vm.PeriodoSeleccionadoIndex = 3;
        // Period 3 depends on the calendar month, so the expected count is worked out from the
        // same day offsets. For example, on the 2nd of a month only today's document qualifies.
        Assert.Equal(vm.Documentos.Count, new[] { 0, -3, -20, -40 }.Count(d => DateTime.Today.AddDays(d).Month == DateTime.Today.Month));

        // A type filter set just before clearing shows that Limpiar also resets the type index.
        vm.TipoSeleccionadoIndex = 4;
        vm.LimpiarFiltrosCommand.Execute(null);
        Assert.Equal((0, 0, 4), (vm.TipoSeleccionadoIndex, vm.PeriodoSeleccionadoIndex, vm.Documentos.Count));

        using (var db = QuickDocsDbContext.Abrir())
            db.GuardarDocumento(new Documento { Tipo = TipoComprobante.Recibo, Fecha = DateTime.Now, ClienteNombre = "Nuevo", Total = 1 });
        vm.RefrescarCommand.Execute(null);
        Assert.Equal("Nuevo", vm.Documentos[0].ClienteNombre);
        Assert.Equal("0001-00000002", vm.Documentos[0].Numero);
    }
}
