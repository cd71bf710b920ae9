/*
 * Code-behind for the delivery note screen. The constructor builds the layout and gives it a fresh
 * view model, and a pointer handler clears the selected item through that view model.
 */
using Avalonia.Controls;
using Avalonia.Input;
using QuickDocs.UI.ViewModels;

namespace QuickDocs.UI.Views
{
    public partial class RemitoView : UserControl
    {
        public RemitoView()
        {
            InitializeComponent();
            // Each view gets its own new view model, so form state is not shared between
            // instances.
            DataContext = new RemitoViewModel();
        }

        // Al presionar sobre la lista de detalles (fuera de un ítem) se quita la selección del detalle activo.
        private void DeseleccionarLista_OnPointerPressed(object? sender, PointerPressedEventArgs e)
        {
            // The type check skips the reset if DataContext was replaced by something else.
            if (DataContext is RemitoViewModel vm)
            {
                // Clearing the selection hides the edit and remove buttons, which are only visible
                // while an item is selected.
                vm.DetalleSeleccionado = null;
            }
        }
    }
}
