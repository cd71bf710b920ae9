/*
 * The document history.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using QuickDocs.Core.Models;

namespace QuickDocs.UI.ViewModels;

public partial class HistorialViewModel : ObservableObject
{
    [ObservableProperty] private int _tipoSeleccionadoIndex;
    [ObservableProperty] private string _filtroCliente = "";
    [ObservableProperty] private int _periodoSeleccionadoIndex;
    [ObservableProperty] private string _estadoTexto = "";

    public ObservableCollection<Documento> Documentos { get; } = new();

    [RelayCommand] private void LimpiarFiltros() { }
    [RelayCommand] private void Refrescar() { }
    [RelayCommand] private void EditarDocumento(Documento documento) { }
    [RelayCommand] private void ReimprimirPdf(Documento documento) { }
    [RelayCommand] private void EliminarDocumento(Documento documento) { }
}
