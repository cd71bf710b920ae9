/*
 * Code-behind whose constructor only loads the window's markup-defined layout.
 */
#pragma warning disable CA1416

using Avalonia.Controls;

namespace QuickDocs.UI.Views
{
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            // Builds the controls declared in markup, including the hosted main view.
            InitializeComponent();
        }
    }
}
