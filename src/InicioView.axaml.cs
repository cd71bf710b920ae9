/*
 * Code-behind for the home dashboard view, whose content and bindings are all declared in the
 * paired markup.
 */
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Markup.Xaml;
using CommunityToolkit.Mvvm.Input;
using QuickDocs.Core.Models;
using QuickDocs.UI.Converters;

namespace QuickDocs.UI.Views;

public partial class InicioView : UserControl
{
    public InicioView()
    {
        // Loads the paired markup; no child controls exist before this call.
        InitializeComponent();
    }
}
