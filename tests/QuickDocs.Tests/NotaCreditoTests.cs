/*
 * Tests the credit-note screen. Emitting writes the PDF and the stored due date and then resets
 * the form. The Emitir command is enabled only with a client, an amount and valid days.
 */
using Avalonia.Headless.XUnit;
using QuickDocs.UI.Services;
using QuickDocs.UI.ViewModels;
using QuickDocs.UI.Views;

namespace QuickDocs.Tests;

public class NotaCreditoTests
{
    [AvaloniaFact]
    public void Una_nota_de_credito_se_emite_en_PDF_con_su_vencimiento()
    {
        var carpeta = Entorno.NuevaCarpeta();
        var vm = (NotaCreditoViewModel)new NotaCreditoView().DataContext!;
        vm.ClienteBusqueda = "Acme SA";
        // A point decimal is accepted here and printed in es-AR format as $ 2.500,75.
        vm.Monto = "2500.75";
        vm.DiasValidez = "10";
        vm.Motivo = "Devolución de mercadería";
        vm.EmitirCommand.Execute(null);
        // After emitting, client and amount are cleared and the days go back to 30.
        Assert.Equal(("", "", "30"), (vm.ClienteBusqueda, vm.Monto, vm.DiasValidez));

        var pdf = Entorno.TextoPdf(Path.Combine(carpeta, "PDF", "NotaCredito_0001-00000001.pdf"));
        Assert.Contains("Acme SA", pdf);
        Assert.Contains("$ 2.500,75", pdf);
        Assert.Contains("Devolución de mercadería", pdf);
        Assert.Contains(DateTime.Today.AddDays(10).ToString("dd/MM/yyyy"), pdf);
        using var db = QuickDocsDbContext.Abrir();
        // The stored due date is today plus DiasValidez, 10 days here.
        Assert.Equal(DateTime.Today.AddDays(10), db.Documentos.Single().FechaVencimiento);
    }

    [AvaloniaFact]
    public void Emitir_queda_deshabilitado_sin_cliente_monto_o_dias_validos()
    {
        Entorno.NuevaCarpeta();
        var vm = new NotaCreditoViewModel { ClienteBusqueda = "Acme SA", Monto = "100" };
        Assert.True(vm.EmitirCommand.CanExecute(null));
        // Days must be a whole number above zero, so both 0 and 1,5 disable Emitir.
        vm.DiasValidez = "0";
        Assert.False(vm.EmitirCommand.CanExecute(null));
        vm.DiasValidez = "1,5";
        Assert.False(vm.EmitirCommand.CanExecute(null));
        vm.DiasValidez = "1";
        vm.Monto = "";
        Assert.False(vm.EmitirCommand.CanExecute(null));
        vm.Monto = "1";
        vm.ClienteBusqueda = "";
        Assert.False(vm.EmitirCommand.CanExecute(null));
    }
}
