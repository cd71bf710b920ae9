/*
 * The home dashboard.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using QuickDocs.Core.Models;

namespace QuickDocs.UI.ViewModels;

public partial class InicioViewModel : ObservableObject
{
    [ObservableProperty] private int _totalClientes;
    [ObservableProperty] private int _documentosMes;
    [ObservableProperty] private int _presupuestosPendientes;

    public List<Documento> UltimosDocumentos { get; private set; } = new();
    public List<Documento> ProximosVencimientos { get; private set; } = new();

    [RelayCommand] private void VerHistorial() { }
}
