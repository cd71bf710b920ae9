/*
 * The credit note screen.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using QuickDocs.Core.Models;

namespace QuickDocs.UI.ViewModels;

public partial class NotaCreditoViewModel : ObservableObject
{
    [ObservableProperty] private string _clienteBusqueda = "";
    [ObservableProperty] private string _monto = "";
    [ObservableProperty] private string _diasValidez = "30";
    [ObservableProperty] private string _motivo = "";

    public List<string> NombresClientes { get; } = new();

    [RelayCommand] private void VerHistorial() { }
    [RelayCommand] private void Emitir() { }
}
