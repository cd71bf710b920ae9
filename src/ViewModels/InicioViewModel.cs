/*
 * The home dashboard, read from the data store each time the screen opens: counts, the last
 * documents and the documents that expire within a week.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using QuickDocs.Core.Models;
using QuickDocs.UI.Services;

namespace QuickDocs.UI.ViewModels;

public partial class InicioViewModel : ObservableObject
{
    [ObservableProperty] private int _totalClientes;
    [ObservableProperty] private int _documentosMes;
    [ObservableProperty] private int _presupuestosPendientes;

    public List<Documento> UltimosDocumentos { get; }
    public List<Documento> ProximosVencimientos { get; }

    public InicioViewModel()
    {
        var hoy = DateTime.Today;
        using var db = QuickDocsDbContext.Abrir();
        // All documents are read into memory once, so the counts and both lists below come from
        // this one list and not from separate queries.
        var documentos = db.Documentos.ToList();
        TotalClientes = db.Clientes.Count();
        DocumentosMes = documentos.Count(d => d.Fecha.Year == hoy.Year && d.Fecha.Month == hoy.Month);
        // A quote with no expiry counts as pending, because a lifted comparison with a null date
        // is false and its negation true. Expiries are stored at midnight, so a quote that expires
        // today is not before hoy and still counts.
        PresupuestosPendientes = documentos.Count(d => d.Tipo == TipoComprobante.Presupuesto && !d.Convertido
                                                       && !(d.FechaVencimiento < hoy));
        // Documents with the same Fecha are ordered by Id, higher first.
        UltimosDocumentos = documentos.OrderByDescending(d => d.Fecha).ThenByDescending(d => d.Id).Take(5).ToList();
        ProximosVencimientos = documentos
            .Where(d => (d.Tipo == TipoComprobante.Presupuesto && !d.Convertido) || d.Tipo == TipoComprobante.NotaCredito)
            .Where(d => d.FechaVencimiento is { } vence && vence.Date >= hoy && vence.Date <= hoy.AddDays(7))
            .OrderBy(d => d.FechaVencimiento).ToList();
    }

    [RelayCommand]
    private void VerHistorial() => NavegacionService.IrA("Historial");
}
