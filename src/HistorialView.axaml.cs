/*
 * Loads the history screen's markup and attaches a new view model as its binding source.
 */
using Avalonia.Controls;
using Avalonia.Interactivity;
using QuickDocs.UI.Services;
using QuickDocs.UI.ViewModels;

namespace QuickDocs.UI.Views
{
    public partial class HistorialView : UserControl
    {
        public HistorialView()
        {
            InitializeComponent();
            // The row buttons find their commands through this DataContext.
            DataContext = new HistorialViewModel();
        }
    }
}
