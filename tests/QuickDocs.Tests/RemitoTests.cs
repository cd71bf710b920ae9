/*
 * Tests the remito screen. The first test seeds a client and an article and checks suggestions and
 * the client lookup. It emits with a long note and a long line description to see both wrap in the
 * PDF. It then emits a second remito for an unknown client, which prints as pickup at the shop.
 * The second test checks validation on Emitir and Agregar, along with editing, replacing and
 * removing lines. The third reloads a stored remito, changes it and expects the update under the
 * same number.
 */
using Avalonia.Headless.XUnit;
using Microsoft.EntityFrameworkCore;
using QuickDocs.Core.Models;
using QuickDocs.UI.Services;
using QuickDocs.UI.ViewModels;
using QuickDocs.UI.Views;

namespace QuickDocs.Tests;

public class RemitoTests
{
    private static void Linea(RemitoViewModel vm, string descripcion, string cantidad)
    {
        vm.NuevoArticuloDescripcion = descripcion;
        vm.NuevoArticuloCantidad = cantidad;
        vm.AgregarDetalleCommand.Execute(null);
    }

    [AvaloniaFact]
    public void Un_remito_para_un_cliente_guardado_se_emite_en_PDF_y_el_formulario_se_limpia()
    {
        var carpeta = Entorno.NuevaCarpeta();
        using (var db = QuickDocsDbContext.Abrir())
        {
            db.Clientes.Add(new Cliente { Nombre = "Acme SA", Cuit = "30-71234567-8", Direccion = "Calle 7 1234" });
            db.Articulos.Add(new Articulo { Nombre = "Ladrillo", Marca = "Cerámica Sur", Tipo = "Producto", UnidadMedida = "Unidad" });
            db.SaveChanges();
        }
        var vm = (RemitoViewModel)new RemitoView().DataContext!;
        // The suggestions come from the stored clients.
        Assert.Equal(["Acme SA"], vm.ClientesSugeridos);
        vm.ClienteNombre = "Acme SA";
        // Choosing a stored client fills in its CUIT and delivery address.
        Assert.Equal(("30-71234567-8", "Calle 7 1234"), (vm.ClienteCuit, vm.DireccionEntrega));
        // A note wider than the page and a line wider than its column go on in further lines.
        vm.Observacion = "Portón negro al fondo del pasillo, tocar timbre y esperar, entregar por la tarde después de las 15 hs a Marcelo";
        Linea(vm, "Ladrillo", "500");
        // The line takes the brand of the stored article with the same name.
        Assert.Equal("Cerámica Sur", vm.Detalles[0].Marca);
        // Quantities accept a comma decimal.
        Linea(vm, "Arena fina lavada de río en bolsón de un metro cúbico para revoque", "2,125");
        vm.EmitirCommand.Execute(null);

        Assert.False(vm.TieneErrores);
        Assert.Equal(("", 0), (vm.ClienteNombre, vm.Detalles.Count));
        var pdf = Entorno.TextoPdf(Path.Combine(carpeta, "PDF", "Remito_0001-00000001.pdf"));
        Assert.Contains("Acme SA", pdf);
        Assert.Contains("Calle 7 1234", pdf);
        Assert.Contains("Portón negro", pdf);
        Assert.Contains("Marcelo", pdf);
        Assert.Contains("Cerámica Sur", pdf);
        // The long description wraps. Its first part shares a line with the quantity 2,125, and
        // its tail "para revoque" continues on the next line.
        Assert.Matches(@"\n *Arena fina [^\n]* +2,125\n *para revoque\n", pdf);

        vm.ClienteNombre = "Vecino del barrio";
        Linea(vm, "Arena", "1");
        // A client that isn't stored, and has no address, is shown and printed as picking up at
        // the shop.
        Assert.Equal("Vecino del barrio · Retira en el local", vm.ResumenCliente);
        vm.EmitirCommand.Execute(null);
        Assert.Contains("Retira en el local", Entorno.TextoPdf(Path.Combine(carpeta, "PDF", "Remito_0001-00000002.pdf")));
    }

    [AvaloniaFact]
    public void Emitir_lista_los_problemas_y_Agregar_valida_edita_y_quita()
    {
        Entorno.NuevaCarpeta();
        // With only a short CUIT filled in, three errors are expected.
        var vm = new RemitoViewModel { ClienteCuit = "123" };
        vm.EmitirCommand.Execute(null);
        Assert.True(vm.TieneErrores);
        Assert.Equal(3, vm.ErroresValidacion.Count);

        // Quantity 0 gives a single error and adds nothing, so the three earlier Emitir errors are
        // replaced rather than kept.
        Linea(vm, "Arena", "0");
        Assert.Single(vm.ErroresValidacion);
        Assert.Empty(vm.Detalles);
        Linea(vm, "Arena", "1");
        Linea(vm, "Cal", "3");
        vm.DetalleSeleccionado = vm.Detalles[0];
        vm.EditarDetalleCommand.Execute(null);
        Assert.Equal(("Arena", "1"), (vm.NuevoArticuloDescripcion, vm.NuevoArticuloCantidad));
        vm.NuevoArticuloCantidad = "4";
        // This replaces the edited line in place, so the quantities read 4 and 3.
        vm.AgregarDetalleCommand.Execute(null);
        Assert.Equal([4m, 3m], vm.Detalles.Select(d => d.Cantidad));
        vm.DetalleSeleccionado = vm.Detalles[1];
        vm.QuitarDetalleCommand.Execute(null);
        Assert.Single(vm.Detalles);
    }

    [AvaloniaFact]
    public void Un_remito_abierto_desde_el_historial_se_actualiza_con_el_mismo_numero()
    {
        Entorno.NuevaCarpeta();
        var vm = new RemitoViewModel { ClienteNombre = "Juan" };
        Linea(vm, "Arena", "1");
        vm.EmitirCommand.Execute(null);
        using var db = QuickDocsDbContext.Abrir();
        // Read without tracking, so that the second read below comes fresh from the store instead
        // of reusing this instance.
        var guardado = db.Documentos.Include(d => d.Detalles).AsNoTracking().Single();

        var otra = new RemitoViewModel();
        otra.Cargar(guardado);
        otra.DireccionEntrega = "Calle 1";
        Linea(otra, "Cal", "2");
        otra.EmitirCommand.Execute(null);
        var actualizado = db.Documentos.Include(d => d.Detalles).AsNoTracking().Single();
        // The remito keeps the same number and now has the new address and both lines.
        Assert.Equal((guardado.Numero, "Calle 1", 2), (actualizado.Numero, actualizado.ClienteDireccion, actualizado.Detalles.Count));
    }
}
