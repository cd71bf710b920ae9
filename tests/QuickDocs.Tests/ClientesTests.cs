/*
 * Exercises the client screen through its view model, hosted in a headless window so that the
 * list's selection binding behaves as it does at run time. Each test starts from a fresh data
 * folder. It adds clients through the same Nombre, Cuit and Guardar path the form uses. It then
 * checks the list, the editing state and, by opening a second screen, what was actually stored.
 */
using Avalonia.Controls;
using Avalonia.Headless.XUnit;
using QuickDocs.UI.ViewModels;
using QuickDocs.UI.Views;

namespace QuickDocs.Tests;

public class ClientesTests
{
    // The screen shown in a window, so that its list's selection is bound as in the program.
    private static ClientesViewModel Pantalla()
    {
        var vista = new ClientesView();
        new Window { Content = vista }.Show();
        return (ClientesViewModel)vista.DataContext!;
    }

    /// <summary>
    /// Fills in only the name and CUIT, then runs Guardar. That adds a client, or updates the one
    /// being edited.
    /// </summary>
    private static void Alta(ClientesViewModel vm, string nombre, string cuit)
    {
        vm.Nombre = nombre;
        vm.Cuit = cuit;
        vm.GuardarCommand.Execute(null);
    }

    [AvaloniaFact]
    public void Alta_edicion_busqueda_y_baja_quedan_en_el_almacen()
    {
        Entorno.NuevaCarpeta();
        var vm = Pantalla();
        Alta(vm, "Zapata Hnos", "30-11111111-1");
        Alta(vm, "Acme SA", "20-22222222-2");
        // Zapata is added first but is expected second, so the list is kept in name order. The
        // form is also expected to be empty after each save.
        Assert.Equal(["Acme SA", "Zapata Hnos"], vm.Clientes.Select(c => c.Nombre));
        Assert.Equal("", vm.Nombre);

        // Given that order, index 1 is Zapata. Selecting it loads its fields into the form and
        // switches to editing.
        vm.ClienteSeleccionado = vm.Clientes[1];
        Assert.True(vm.IsEditing);
        Assert.Equal("30-11111111-1", vm.Cuit);
        vm.Localidad = "La Plata";
        // The search empties the list and its selection; Guardar still updates the client being edited.
        vm.TextoBusqueda = "zap";
        Assert.Null(vm.ClienteSeleccionado);
        vm.GuardarCommand.Execute(null);
        Assert.Equal("La Plata", Assert.Single(vm.Clientes).Localidad);
        Assert.False(vm.IsEditing);

        // The search matches CUIT digits as well as names, and "zap" above matched regardless of
        // case.
        vm.TextoBusqueda = "2222";
        Assert.Equal("Acme SA", Assert.Single(vm.Clientes).Nombre);
        vm.LimpiarBusquedaCommand.Execute(null);
        Assert.Equal(2, vm.Clientes.Count);

        // Acme is deleted. A second screen reads the store again, so only Zapata, with its edited
        // locality, should remain.
        vm.BorrarClienteCommand.Execute(vm.Clientes[0]);
        var otra = Pantalla();
        Assert.Equal("La Plata", Assert.Single(otra.Clientes).Localidad);
    }

    [AvaloniaFact]
    public void Sin_nombre_no_guarda_y_cancelar_deja_el_formulario_vacio()
    {
        Entorno.NuevaCarpeta();
        var vm = Pantalla();
        // A name made only of spaces counts as missing, so nothing is stored.
        Alta(vm, "  ", "20-1");
        Assert.Empty(vm.Clientes);

        Alta(vm, "Pérez Juan", "20-1");
        vm.ClienteSeleccionado = vm.Clientes[0];
        vm.CancelarCommand.Execute(null);
        Assert.Null(vm.ClienteSeleccionado);
        Assert.False(vm.IsEditing);
        Assert.Equal("", vm.Nombre);
        // After Cancelar, Guardar adds a new client instead of editing the one that was selected.
        Alta(vm, "Gómez Ana", "");
        Assert.Equal(2, vm.Clientes.Count);

        // The search ignores case with accented letters too: "pérez" finds "Pérez Juan" and not
        // "Gómez Ana".
        vm.TextoBusqueda = "pérez";
        Assert.Single(vm.Clientes);
    }
}
