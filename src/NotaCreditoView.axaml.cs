/*
 * Loads the view's markup and gives it a new view model.
 */
using Avalonia.Controls;
using QuickDocs.UI.ViewModels;

namespace QuickDocs.UI.Views;

public partial class NotaCreditoView : UserControl
{
    public NotaCreditoView()
    {
        InitializeComponent();
        // Each view instance gets its own view model, sharing no state.
        DataContext = new NotaCreditoViewModel();
    }
}
