/*
 * The client register: form, list, search.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using QuickDocs.Core.Models;

namespace QuickDocs.UI.ViewModels;

public partial class ClientesViewModel : ObservableObject
{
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

    [RelayCommand] private void Guardar() { }
    [RelayCommand] private void Cancelar() { }
    [RelayCommand] private void LimpiarBusqueda() { }
    [RelayCommand] private void BorrarCliente(Cliente cliente) { }
}
