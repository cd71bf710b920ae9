/*
 * Code-behind for the quote screen: it creates its own view model and clears the item selection
 * when the list is pressed.
 */
using Avalonia.Controls;
using QuickDocs.UI.ViewModels;

namespace QuickDocs.UI.Views;

public partial class PresupuestoView : UserControl
{
    public PresupuestoView()
    {
        InitializeComponent();

        DataContext = new PresupuestoViewModel();
    }
    
    private void DeseleccionarLista_OnPointerPressed(object? sender, Avalonia.Input.PointerPressedEventArgs e)
    {
        if (DataContext is PresupuestoViewModel vm)
        {
            // Null hides the Editar/Quitar buttons, whose visibility the view binds to a non-null
            // selection.
            vm.DetalleSeleccionado = null;
        }
    }
}
