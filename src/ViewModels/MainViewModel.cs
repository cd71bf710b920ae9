/*
 * Owns the shown screen: the menu and every screen's navigation requests come here.
 */
using Avalonia.Controls;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using QuickDocs.Core.Models;
using QuickDocs.UI.Services;
using QuickDocs.UI.Views;

namespace QuickDocs.UI.ViewModels;

public partial class MainViewModel : ObservableObject
{
    [ObservableProperty]
    private Control? _vistaActual;

    public MainViewModel()
    {
        NavegacionService.Destino = Mostrar;
        Mostrar("Inicio", null);
    }

    [RelayCommand]
    private void Navegar(string pantalla) => NavegacionService.IrA(pantalla);

    private void Mostrar(string pantalla, Documento? documento)
    {
        Control vista = pantalla switch
        {
            "Presupuesto" => new PresupuestoView(),
            "Remito" => new RemitoView(),
            "Recibo" => new ReciboView(),
            "NotaCredito" => new NotaCreditoView(),
            "Clientes" => new ClientesView(),
            "Articulos" => new ArticulosView(),
            "Historial" => new HistorialView(),
            "Perfil" => new PerfilView(),
            _ => new InicioView { DataContext = new InicioViewModel() }
        };
        if (documento is not null)
            (vista.DataContext as IEditorDocumento)?.Cargar(documento);
        VistaActual = vista;
    }
}

// A document screen that can be filled with a stored document (or one converted from a quote).
public interface IEditorDocumento
{
    void Cargar(Documento documento);
}
