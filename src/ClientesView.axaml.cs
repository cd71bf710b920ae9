/*
 * Builds the client register view and binds each new instance to a fresh ClientesViewModel.
 */
using Avalonia.Controls;

namespace QuickDocs.UI.Views;

public partial class ClientesView : UserControl
{
    public ClientesView()
    {
        InitializeComponent();
        
        // Conectamos el ViewModel
        DataContext = new QuickDocs.UI.ViewModels.ClientesViewModel();
    }
}
