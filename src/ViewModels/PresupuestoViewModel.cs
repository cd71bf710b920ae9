/*
 * The quote screen.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using QuickDocs.Core.Models;

namespace QuickDocs.UI.ViewModels;

public partial class PresupuestoViewModel : ObservableObject
{
    [ObservableProperty] private bool _hayErrores;
    [ObservableProperty] private bool _mostrarDatosCliente = true;
    [ObservableProperty] private string _nombreCliente = "";
    [ObservableProperty] private string _diasValidez = "30";
    [ObservableProperty] private string _cuitCliente = "";
    [ObservableProperty] private string _direccionCliente = "";
    [ObservableProperty] private string _nuevoArticuloDescripcion = "";
    [ObservableProperty] private string _nuevoArticuloMarca = "";
    [ObservableProperty] private string _nuevoArticuloCantidad = "";
    [ObservableProperty] private string _nuevoArticuloPrecio = "";
    [ObservableProperty] private DetallePresupuesto? _detalleSeleccionado;
    [ObservableProperty] private TipoDescuento _tipoDescuento;
    [ObservableProperty] private string _descuentoValor = "";
    [ObservableProperty] private string _descuentoMotivo = "";
    [ObservableProperty] private decimal? _montoDescuento;
    [ObservableProperty] private bool _puedeConvertir;
    [ObservableProperty] private decimal _subtotal;
    [ObservableProperty] private decimal _total;

    public ObservableCollection<string> ErroresValidacion { get; } = new();
    public List<string> ClientesSugeridos { get; } = new();
    public List<string> ArticulosSugeridos { get; } = new();
    public ObservableCollection<DetallePresupuesto> Detalles { get; } = new();
    public string ResumenCliente => NombreCliente;

    [RelayCommand] private void VerHistorial() { }
    [RelayCommand] private void AlternarDatosCliente() { }
    [RelayCommand] private void AgregarDetalle() { }
    [RelayCommand] private void EditarDetalle() { }
    [RelayCommand] private void QuitarDetalle() { }
    [RelayCommand] private void Emitir() { }
    [RelayCommand] private void Convertir() { }
}
