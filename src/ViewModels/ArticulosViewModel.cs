/*
 * The catalogue of articles and services: form, list, search.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using QuickDocs.Core.Models;

namespace QuickDocs.UI.ViewModels;

public partial class ArticulosViewModel : ObservableObject
{
    public string[] Tipos { get; } = ["Producto", "Servicio"];
    public string[] Unidades { get; } = ["Unidad", "Metro", "Kilogramo", "Litro", "Hora", "Caja"];

    [ObservableProperty] private string _tipoSeleccionado = "Producto";
    [ObservableProperty] private string _nombre = "";
    [ObservableProperty] private string _marca = "";
    [ObservableProperty] private string _precio = "";
    [ObservableProperty] private string _unidadSeleccionada = "Unidad";
    [ObservableProperty] private bool _isEditando;
    [ObservableProperty] private string _textoBusqueda = "";
    [ObservableProperty] private Articulo? _articuloSeleccionado;

    public ObservableCollection<Articulo> ArticulosFiltrados { get; } = new();

    [RelayCommand] private void Guardar() { }
    [RelayCommand] private void CancelarEdicion() { }
    [RelayCommand] private void LimpiarBusqueda() { }
    [RelayCommand] private void EliminarArticulo(Articulo articulo) { }
}
