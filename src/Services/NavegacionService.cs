/*
 * The one way screens ask for another screen; the main view model shows it.
 */
using QuickDocs.Core.Models;

namespace QuickDocs.UI.Services;

public static class NavegacionService
{
    // Set by the main view model: shows a screen by name, filled with a document where one is given.
    public static Action<string, Documento?>? Destino { get; set; }

    public static void IrA(string pantalla, Documento? documento = null) => Destino?.Invoke(pantalla, documento);
}
