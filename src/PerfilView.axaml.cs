/*
 * Builds the profile settings view and gives it a new PerfilViewModel to bind to.
 */
using Avalonia.Controls;
using QuickDocs.UI.ViewModels;

namespace QuickDocs.UI.Views
{
    public partial class PerfilView : UserControl
    {
        public PerfilView()
        {
            InitializeComponent();
            // The XAML's compiled bindings are typed to PerfilViewModel, so the DataContext must
            // be one.
            DataContext = new PerfilViewModel();
        }
    }
}
