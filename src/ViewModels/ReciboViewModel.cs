/*
 * The receipt screen: Emitir runs only with a client and an amount above 0; it saves the receipt,
 * writes its PDF and clears the form for the next one.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using QuickDocs.Core.Models;
using QuickDocs.UI.Services;

namespace QuickDocs.UI.ViewModels;

public partial class ReciboViewModel : ObservableObject, IEditorDocumento
{
    // In the order of the screen's payment method list.
    private static readonly string[] FormasPago = ["Efectivo", "Qr", "Transferencia", "Tarjeta Débito", "Tarjeta Crédito", "Cheque"];
    /// <summary>
    /// Null makes the next Emitir create a new receipt; Cargar sets it so that a stored receipt is
    /// updated instead.
    /// </summary>
    private Documento? _documento;

    [ObservableProperty, NotifyCanExecuteChangedFor(nameof(EmitirCommand))] private string _cliente = "";
    [ObservableProperty, NotifyCanExecuteChangedFor(nameof(EmitirCommand))] private string _monto = "";
    [ObservableProperty] private string _concepto = "";
    /// <summary>
    /// This is an index into FormasPago; the default of 0 selects "Efectivo".
    /// </summary>
    [ObservableProperty] private int _formaPagoIndex;

    public List<string> ClientesSugeridos { get; }

    public ReciboViewModel()
    {
        using var db = QuickDocsDbContext.Abrir();
        ClientesSugeridos = db.Clientes.Select(c => c.Nombre).AsEnumerable().Order().ToList();
    }

    [RelayCommand]
    private void VerHistorial() => NavegacionService.IrA("Historial");

    /// <summary>
    /// Only the client and the amount enable the button; Concepto and the payment method have no
    /// effect on it.
    /// </summary>
    private bool PuedeEmitir() => !string.IsNullOrWhiteSpace(Cliente) && Numeros.TryLeer(Monto, out var monto) && monto > 0;

    [RelayCommand(CanExecute = nameof(PuedeEmitir))]
    private void Emitir()
    {
        Numeros.TryLeer(Monto, out var monto);
        var doc = _documento ?? new Documento { Tipo = TipoComprobante.Recibo, Fecha = DateTime.Now };
        doc.ClienteNombre = Cliente.Trim();
        doc.Total = monto;
        doc.Observacion = Concepto.Trim();
        // The index is clamped so that -1, meaning no selection, or any value out of range still
        // picks an entry. For example, -1 gives "Efectivo".
        doc.FormaPago = FormasPago[Math.Clamp(FormaPagoIndex, 0, FormasPago.Length - 1)];
        using (var db = QuickDocsDbContext.Abrir())
        {
            db.GuardarDocumento(doc);
            PdfService.Abrir(PdfService.Escribir(db.LeerPerfil(), doc));
        }
        _documento = null;
        Cliente = Monto = Concepto = "";
        FormaPagoIndex = 0;
    }

    public void Cargar(Documento documento)
    {
        Cliente = documento.ClienteNombre;
        Monto = documento.Total is { } total ? Numeros.Escribir(total) : "";
        Concepto = documento.Observacion ?? "";
        // A payment method that is missing or not in the list gives -1 from IndexOf, which becomes
        // 0, so "Efectivo" is shown.
        FormaPagoIndex = Math.Max(0, Array.IndexOf(FormasPago, documento.FormaPago));
        _documento = documento;
    }
}
