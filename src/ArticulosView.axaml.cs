/*
 * Loads the catalogue screen's markup, then gives it its own new view model for bindings.
 */
using Avalonia.Controls;
using QuickDocs.UI.ViewModels;

namespace QuickDocs.UI.Views;

public partial class ArticulosView : UserControl
{
    public ArticulosView()
    {
        InitializeComponent();
        // Each view instance gets a separate view model, so two views never share form or list
        // state.
        DataContext = new ArticulosViewModel();
    }
}
