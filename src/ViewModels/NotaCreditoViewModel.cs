/*
 * The credit note screen: Emitir runs only with a client, an amount above 0 and a validity of at
 * least one day; it saves the note, writes its PDF and clears the form for the next one.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using QuickDocs.Core.Models;
using QuickDocs.UI.Services;

namespace QuickDocs.UI.ViewModels;

public partial class NotaCreditoViewModel : ObservableObject, IEditorDocumento
{
    private Documento? _documento;

    [ObservableProperty, NotifyCanExecuteChangedFor(nameof(EmitirCommand))] private string _clienteBusqueda = "";
    [ObservableProperty, NotifyCanExecuteChangedFor(nameof(EmitirCommand))] private string _monto = "";
    [ObservableProperty, NotifyCanExecuteChangedFor(nameof(EmitirCommand))] private string _diasValidez = "30";
    [ObservableProperty] private string _motivo = "";

    public List<string> NombresClientes { get; }

    public NotaCreditoViewModel()
    {
        using var db = QuickDocsDbContext.Abrir();
        // AsEnumerable moves the sort into memory, so names are ordered with the process's
        // current-culture string comparison and not by the database.
        NombresClientes = db.Clientes.Select(c => c.Nombre).AsEnumerable().Order().ToList();
    }

    [RelayCommand]
    private void VerHistorial() => NavegacionService.IrA("Historial");

    /// <summary>
    /// This is EmitirCommand's gate. It is re-evaluated only when one of the three fields marked
    /// NotifyCanExecuteChangedFor changes, so Motivo never affects it. Days must parse as a whole
    /// number: "1.5" or "0" keeps the command disabled.
    /// </summary>
    private bool PuedeEmitir() => !string.IsNullOrWhiteSpace(ClienteBusqueda)
        && Numeros.TryLeer(Monto, out var monto) && monto > 0
        && int.TryParse(DiasValidez.Trim(), out var dias) && dias >= 1;

    [RelayCommand(CanExecute = nameof(PuedeEmitir))]
    private void Emitir()
    {
        // The amount is parsed again because PuedeEmitir does not keep the value it read.
        Numeros.TryLeer(Monto, out var monto);
        // An edited note keeps its original Fecha, so the expiry counts from the issue date. A
        // note issued on the 1st with 30 days expires on the 31st even when it is saved again
        // later.
        var doc = _documento ?? new Documento { Tipo = TipoComprobante.NotaCredito, Fecha = DateTime.Now };
        doc.ClienteNombre = ClienteBusqueda.Trim();
        doc.Total = monto;
        doc.Observacion = Motivo.Trim();
        doc.FechaVencimiento = doc.Fecha.Date.AddDays(int.Parse(DiasValidez.Trim()));
        using (var db = QuickDocsDbContext.Abrir())
        {
            db.GuardarDocumento(doc);
            PdfService.Abrir(PdfService.Escribir(db.LeerPerfil(), doc));
        }
        // With _documento cleared, the next Emitir builds a new note and does not overwrite the
        // one just saved.
        _documento = null;
        ClienteBusqueda = Monto = Motivo = "";
        DiasValidez = "30";
    }

    public void Cargar(Documento documento)
    {
        ClienteBusqueda = documento.ClienteNombre;
        Monto = documento.Total is { } total ? Numeros.Escribir(total) : "";
        Motivo = documento.Observacion ?? "";
        if (documento.FechaVencimiento is { } vence)
            DiasValidez = (vence.Date - documento.Fecha.Date).Days.ToString();
        _documento = documento;
    }
}
