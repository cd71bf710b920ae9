/*
 * Tests the receipt screen. Two receipts with different payment methods get consecutive numbers
 * and their own PDFs. Emitir requires a client and an amount above zero. A receipt loaded from the
 * store is saved again under its own number.
 */
using Avalonia.Headless.XUnit;
using QuickDocs.UI.Services;
using QuickDocs.UI.ViewModels;
using QuickDocs.UI.Views;

namespace QuickDocs.Tests;

public class ReciboTests
{
    [AvaloniaFact]
    public void Dos_recibos_con_distinta_forma_de_pago_se_emiten_en_PDF()
    {
        var carpeta = Entorno.NuevaCarpeta();
        var vm = (ReciboViewModel)new ReciboView().DataContext!;
        vm.Cliente = "Acme SA";
        // A comma decimal is accepted and printed as $ 1.500,50.
        vm.Monto = "1500,5";
        vm.Concepto = "Pago de saldo\nFactura 0001-00000123";
        vm.FormaPagoIndex = 2;
        vm.EmitirCommand.Execute(null);
        // After emitting, client, amount and payment method are reset.
        Assert.Equal(("", "", 0), (vm.Cliente, vm.Monto, vm.FormaPagoIndex));
        vm.Cliente = "Juan";
        vm.Monto = "20";
        // Payment index 2 prints as Transferencia and index 5 as Cheque.
        vm.FormaPagoIndex = 5;
        vm.EmitirCommand.Execute(null);

        var primero = Entorno.TextoPdf(Path.Combine(carpeta, "PDF", "Recibo_0001-00000001.pdf"));
        Assert.Contains("Recibí de: Acme SA", primero);
        Assert.Contains("$ 1.500,50", primero);
        // The line break in the concept is kept in the PDF text.
        Assert.Contains("Pago de saldo\nFactura 0001-00000123", primero);
        Assert.Contains("Transferencia", primero);
        Assert.Contains("Cheque", Entorno.TextoPdf(Path.Combine(carpeta, "PDF", "Recibo_0001-00000002.pdf")));
    }

    [AvaloniaFact]
    public void Emitir_queda_deshabilitado_sin_cliente_o_sin_monto_mayor_a_0()
    {
        Entorno.NuevaCarpeta();
        var vm = new ReciboViewModel { Cliente = "Acme SA", Monto = "0" };
        Assert.False(vm.EmitirCommand.CanExecute(null));
        vm.Monto = "abc";
        Assert.False(vm.EmitirCommand.CanExecute(null));
        vm.Monto = "0.01";
        Assert.True(vm.EmitirCommand.CanExecute(null));
        // A name made only of spaces counts as missing.
        vm.Cliente = " ";
        Assert.False(vm.EmitirCommand.CanExecute(null));
    }

    [AvaloniaFact]
    public void Un_recibo_abierto_desde_el_historial_se_actualiza_con_el_mismo_numero()
    {
        Entorno.NuevaCarpeta();
        var vm = new ReciboViewModel { Cliente = "Acme SA", Monto = "100", FormaPagoIndex = 3 };
        vm.EmitirCommand.Execute(null);
        using var db = QuickDocsDbContext.Abrir();
        var otra = new ReciboViewModel();
        // Loads the stored document. Monto comes back formatted with two decimals.
        otra.Cargar(db.Documentos.Single());
        Assert.Equal(("Acme SA", "100.00", 3), (otra.Cliente, otra.Monto, otra.FormaPagoIndex));
        otra.Monto = "120";
        otra.EmitirCommand.Execute(null);
        // Clears the context's tracked entities, so the next query reads the row that the other
        // view model wrote.
        db.ChangeTracker.Clear();
        var guardado = db.Documentos.Single();
        // It is still the single document with the same number, and its total is now 120.
        Assert.Equal(("0001-00000001", 120m), (guardado.Numero, guardado.Total!.Value));
    }
}
