/*
 * The business profile.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using QuickDocs.Core.Models;

namespace QuickDocs.UI.ViewModels;

public partial class PerfilViewModel : ObservableObject
{
    [ObservableProperty] private string? _nombreComercial;
    [ObservableProperty] private string? _cuit;
    [ObservableProperty] private string? _condicionIva;
    [ObservableProperty] private string? _telefono;
    [ObservableProperty] private string? _telefonoSecundario;
    [ObservableProperty] private string? _email;
    [ObservableProperty] private string? _direccion;
    [ObservableProperty] private string? _localidad;
    [ObservableProperty] private string? _logoPath;
    [ObservableProperty] private string? _logoPreview;

    [RelayCommand] private Task SelectLogo() => Task.CompletedTask;
    [RelayCommand] private void PreviewHeader() { }
    [RelayCommand] private void SaveProfile() { }
}
