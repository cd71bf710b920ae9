/*
 * The receipt screen.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using QuickDocs.Core.Models;

namespace QuickDocs.UI.ViewModels;

public partial class ReciboViewModel : ObservableObject
{
    [ObservableProperty] private string _cliente = "";
    [ObservableProperty] private string _monto = "";
    [ObservableProperty] private string _concepto = "";
    [ObservableProperty] private int _formaPagoIndex;

    public List<string> ClientesSugeridos { get; } = new();

    [RelayCommand] private void VerHistorial() { }
    [RelayCommand] private void Emitir() { }
}
