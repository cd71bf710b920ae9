/*
 * These tests drive the articles screen through its view model while its view is shown in a
 * headless window. Each test calls Entorno.NuevaCarpeta before building a screen. The first test
 * adds two articles, edits one while a search hides it, searches by brand and by type, deletes one
 * and checks that a second screen reads the result. The second test checks that bad input saves
 * nothing and that cancelling clears the edit.
 */
using Avalonia.Controls;
using Avalonia.Headless.XUnit;
using QuickDocs.UI.ViewModels;
using QuickDocs.UI.Views;

namespace QuickDocs.Tests;

public class ArticulosTests
{
    // The screen shown in a window, so that its list's selection is bound as in the program.
    private static ArticulosViewModel Pantalla()
    {
        var vista = new ArticulosView();
        new Window { Content = vista }.Show();
        // The view model is taken from the view's DataContext, which the view supplies itself.
        return (ArticulosViewModel)vista.DataContext!;
    }

    private static void Alta(ArticulosViewModel vm, string tipo, string nombre, string marca, string precio)
    {
        vm.TipoSeleccionado = tipo;
        vm.Nombre = nombre;
        vm.Marca = marca;
        vm.Precio = precio;
        vm.GuardarCommand.Execute(null);
    }

    [AvaloniaFact]
    public void Alta_edicion_busqueda_y_baja_quedan_en_el_almacen()
    {
        Entorno.NuevaCarpeta();
        var vm = Pantalla();
        Assert.Equal("Producto", vm.TipoSeleccionado);
        Assert.Equal("Unidad", vm.UnidadSeleccionada);
        // The unit chosen here applies only to the first article. After that save the unit goes
        // back to "Unidad", as the later check on the service shows.
        vm.UnidadSeleccionada = "Metro";
        Alta(vm, "Producto", "Cable 2x2.5", "Pristis", "1500.50");
        // A comma is accepted as the decimal separator, and an empty brand is stored as null.
        Alta(vm, "Servicio", "Reparación", "", "20000,75");
        Assert.Equal("", vm.Nombre);
        var reparacion = vm.ArticulosFiltrados[1];
        Assert.Null(reparacion.Marca);
        Assert.Equal(20000.75m, reparacion.Precio);
        Assert.Equal("Unidad", reparacion.UnidadMedida);
        Assert.Equal("Metro", vm.ArticulosFiltrados[0].UnidadMedida);

        vm.ArticuloSeleccionado = reparacion;
        Assert.True(vm.IsEditando);
        // After loading, the price is shown with a point, whatever separator was typed.
        Assert.Equal("20000.75", vm.Precio);
        vm.Precio = "25000";
        // The search empties the list and its selection; Guardar still updates the article being edited.
        vm.TextoBusqueda = "repar";
        Assert.Null(vm.ArticuloSeleccionado);
        vm.GuardarCommand.Execute(null);
        Assert.Equal(25000m, Assert.Single(vm.ArticulosFiltrados).Precio);
        Assert.False(vm.IsEditando);

        vm.TextoBusqueda = "PRISTIS";
        Assert.Equal("Cable 2x2.5", Assert.Single(vm.ArticulosFiltrados).Nombre);
        vm.TextoBusqueda = "servicio";
        Assert.Equal("Reparación", Assert.Single(vm.ArticulosFiltrados).Nombre);
        vm.LimpiarBusquedaCommand.Execute(null);

        // After the search is cleared, index 0 is the cable article, so only the edited service
        // should remain.
        vm.EliminarArticuloCommand.Execute(vm.ArticulosFiltrados[0]);
        var otra = Pantalla();
        Assert.Equal(25000m, Assert.Single(otra.ArticulosFiltrados).Precio);
    }

    [AvaloniaFact]
    public void Sin_nombre_o_con_precio_invalido_no_guarda_y_cancelar_limpia()
    {
        Entorno.NuevaCarpeta();
        var vm = Pantalla();
        Alta(vm, "Producto", "", "", "10");
        Alta(vm, "Producto", "Tornillo", "", "abc");
        // A missing name, a non-numeric price and a negative price are each rejected.
        Alta(vm, "Producto", "Tornillo", "", "-1");
        Assert.Empty(vm.ArticulosFiltrados);

        // A price of zero is accepted.
        Alta(vm, "Producto", "Tornillo", "", "0");
        vm.ArticuloSeleccionado = vm.ArticulosFiltrados[0];
        vm.CancelarEdicionCommand.Execute(null);
        Assert.Null(vm.ArticuloSeleccionado);
        Assert.False(vm.IsEditando);
        Assert.Equal("", vm.Nombre);
    }
}
