/*
 * The delivery note screen.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using QuickDocs.Core.Models;

namespace QuickDocs.UI.ViewModels;

public partial class RemitoViewModel : ObservableObject
{
    [ObservableProperty] private bool _tieneErrores;
    [ObservableProperty] private bool _clienteExpandido = true;
    [ObservableProperty] private string _clienteNombre = "";
    [ObservableProperty] private string _clienteCuit = "";
    [ObservableProperty] private string _direccionEntrega = "";
    [ObservableProperty] private string _observacion = "";
    [ObservableProperty] private string _nuevoArticuloDescripcion = "";
    [ObservableProperty] private string _nuevoArticuloMarca = "";
    [ObservableProperty] private string _nuevoArticuloCantidad = "";
    [ObservableProperty] private DetallePresupuesto? _detalleSeleccionado;

    public ObservableCollection<string> ErroresValidacion { get; } = new();
    public List<string> ClientesSugeridos { get; } = new();
    public List<string> ArticulosSugeridos { get; } = new();
    public ObservableCollection<DetallePresupuesto> Detalles { get; } = new();
    public string ResumenCliente => ClienteNombre;

    [RelayCommand] private void VerHistorial() { }
    [RelayCommand] private void ToggleCliente() { }
    [RelayCommand] private void AgregarDetalle() { }
    [RelayCommand] private void EditarDetalle() { }
    [RelayCommand] private void QuitarDetalle() { }
    [RelayCommand] private void Emitir() { }
}
