/*
 * Loads the receipt form's layout, then binds it to its own new ReciboViewModel.
 */
using Avalonia.Controls;
using QuickDocs.UI.ViewModels;

namespace QuickDocs.UI.Views;

public partial class ReciboView : UserControl
{
    public ReciboView()
    {
        InitializeComponent();
        this.DataContext = new ReciboViewModel();
    }
}
