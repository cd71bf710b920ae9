/*
 * The client register: the form adds or edits a client, the list shows every saved client by
 * name, narrowed by the search box.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.EntityFrameworkCore;
using QuickDocs.Core.Models;
using QuickDocs.UI.Services;

namespace QuickDocs.UI.ViewModels;

public partial class ClientesViewModel : ObservableObject
{
    /// <summary>
    /// All clients as last loaded and sorted; Filtrar rebuilds the shown list from it.
    /// </summary>
    private List<Cliente> _todos = new();
    private int? _idEditado; // the client in the form, kept while the list reloads and loses its selection

    [ObservableProperty] private string _nombre = "";
    [ObservableProperty] private string _cuit = "";
    [ObservableProperty] private string _email = "";
    [ObservableProperty] private string _telefono = "";
    [ObservableProperty] private string _direccion = "";
    [ObservableProperty] private string _localidad = "";
    [ObservableProperty] private bool _isEditing;
    [ObservableProperty] private string _textoBusqueda = "";
    [ObservableProperty] private Cliente? _clienteSeleccionado;

    public ObservableCollection<Cliente> Clientes { get; } = new();

    public ClientesViewModel() => Cargar();

    private void Cargar()
    {
        using var db = QuickDocsDbContext.Abrir();
        // Sorted in memory with the current culture, ignoring case.
        _todos = db.Clientes.AsEnumerable().OrderBy(c => c.Nombre, StringComparer.CurrentCultureIgnoreCase).ToList();
        Filtrar();
    }

    private void Filtrar()
    {
        var texto = TextoBusqueda.Trim();
        Clientes.Clear();
        // An empty search shows every client; otherwise it matches, ignoring case, the name or the
        // CUIT, a null CUIT counting as empty.
        foreach (var c in _todos.Where(c => texto.Length == 0
                     || c.Nombre.Contains(texto, StringComparison.CurrentCultureIgnoreCase)
                     || (c.Cuit ?? "").Contains(texto, StringComparison.CurrentCultureIgnoreCase)))
            Clientes.Add(c);
    }

    partial void OnTextoBusquedaChanged(string value) => Filtrar();

    partial void OnClienteSeleccionadoChanged(Cliente? value)
    {
        // A null selection, as Cancelar sets, leaves the form as it is.
        if (value is null) return;
        Nombre = value.Nombre;
        Cuit = value.Cuit ?? "";
        Email = value.Email ?? "";
        Telefono = value.Telefono ?? "";
        Direccion = value.Direccion ?? "";
        Localidad = value.Localidad ?? "";
        _idEditado = value.Id;
        IsEditing = true;
    }

    [RelayCommand]
    private void Guardar()
    {
        // Only the name is required; every other field may be blank.
        if (string.IsNullOrWhiteSpace(Nombre)) return;
        using (var db = QuickDocsDbContext.Abrir())
        {
            // If the edited client was deleted in the meantime, Find gives null and the form is
            // saved as a new client.
            var cliente = _idEditado is { } id ? db.Clientes.Find(id) : null;
            if (cliente is null)
                db.Clientes.Add(cliente = new Cliente());
            cliente.Nombre = Nombre.Trim();
            // Optional fields are stored trimmed, as empty strings rather than null.
            cliente.Cuit = Cuit.Trim();
            cliente.Email = Email.Trim();
            cliente.Telefono = Telefono.Trim();
            cliente.Direccion = Direccion.Trim();
            cliente.Localidad = Localidad.Trim();
            db.SaveChanges();
        }
        // The form is reset before the reload, which clears the list and its selection.
        Cancelar();
        Cargar();
    }

    [RelayCommand]
    private void Cancelar()
    {
        ClienteSeleccionado = null;
        _idEditado = null;
        IsEditing = false;
        Nombre = Cuit = Email = Telefono = Direccion = Localidad = "";
    }

    [RelayCommand]
    private void LimpiarBusqueda() => TextoBusqueda = "";

    [RelayCommand]
    private void BorrarCliente(Cliente cliente)
    {
        using (var db = QuickDocsDbContext.Abrir())
        {
            // Deletes by id straight in the database, without loading the row.
            db.Clientes.Where(c => c.Id == cliente.Id).ExecuteDelete();
        }
        // Clears the form when it held the deleted client.
        if (_idEditado == cliente.Id)
            Cancelar();
        Cargar();
    }
}
