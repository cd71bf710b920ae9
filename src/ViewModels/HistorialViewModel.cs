/*
 * The document history: every saved document, newest first, narrowed by type, client and period;
 * each row can be edited in its own screen, reprinted or deleted.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.EntityFrameworkCore;
using QuickDocs.Core.Models;
using QuickDocs.UI.Services;

namespace QuickDocs.UI.ViewModels;

public partial class HistorialViewModel : ObservableObject
{
    /// <summary>
    /// All documents with their lines, newest first; the filters work on this list in memory.
    /// </summary>
    private List<Documento> _todos = new();
    /// <summary>
    /// Message of the last action, added to the status text; it stays through filter changes until
    /// another action replaces it.
    /// </summary>
    private string _ultimaAccion = "";

    [ObservableProperty] private int _tipoSeleccionadoIndex;
    [ObservableProperty] private string _filtroCliente = "";
    [ObservableProperty] private int _periodoSeleccionadoIndex;
    [ObservableProperty] private string _estadoTexto = "";

    public ObservableCollection<Documento> Documentos { get; } = new();

    public HistorialViewModel() => Cargar();

    private void Cargar()
    {
        using var db = QuickDocsDbContext.Abrir();
        // Lines are included so reprinting and editing get them; rows with the same date put the
        // higher Id first.
        _todos = db.Documentos.Include(d => d.Detalles).AsNoTracking().AsEnumerable()
            .OrderByDescending(d => d.Fecha).ThenByDescending(d => d.Id).ToList();
        Filtrar();
    }

    partial void OnTipoSeleccionadoIndexChanged(int value) => Filtrar();
    partial void OnFiltroClienteChanged(string value) => Filtrar();
    partial void OnPeriodoSeleccionadoIndexChanged(int value) => Filtrar();

    private void Filtrar()
    {
        var hoy = DateTime.Today;
        var texto = (FiltroCliente ?? "").Trim();
        Documentos.Clear();
        // Type index 0 means every type and index n the enum value n−1 (4 is NotaCredito); an
        // empty client text matches every name; period 1 is today, 2 is today and the six days
        // before, 3 is the calendar month.
        foreach (var d in _todos.Where(d =>
                     (TipoSeleccionadoIndex <= 0 || d.Tipo == (TipoComprobante)(TipoSeleccionadoIndex - 1))
                     && d.ClienteNombre.Contains(texto, StringComparison.CurrentCultureIgnoreCase)
                     && PeriodoSeleccionadoIndex switch
                     {
                         1 => d.Fecha.Date == hoy,
                         2 => d.Fecha.Date > hoy.AddDays(-7),
                         3 => d.Fecha.Year == hoy.Year && d.Fecha.Month == hoy.Month,
                         _ => true
                     }))
            Documentos.Add(d);
        // Reads, for example, "3 documento(s) mostrados · Lista actualizada".
        EstadoTexto = $"{Documentos.Count} documento(s) mostrados" + (_ultimaAccion.Length > 0 ? $" · {_ultimaAccion}" : "");
    }

    [RelayCommand]
    private void LimpiarFiltros()
    {
        _ultimaAccion = "Filtros limpiados";
        // Each changed value already refilters through its change hook; the call below still runs
        // when nothing changed, so the status text shows the new message.
        TipoSeleccionadoIndex = PeriodoSeleccionadoIndex = 0;
        FiltroCliente = "";
        Filtrar();
    }

    [RelayCommand]
    private void Refrescar()
    {
        _ultimaAccion = "Lista actualizada";
        Cargar();
    }

    [RelayCommand]
    private void EditarDocumento(Documento documento) =>
        NavegacionService.IrA(documento.Tipo.ToString(), documento);

    [RelayCommand]
    private void ReimprimirPdf(Documento documento)
    {
        using var db = QuickDocsDbContext.Abrir();
        // The profile is read at print time, so the header shows the current business data.
        var ruta = PdfService.Escribir(db.LeerPerfil(), documento);
        PdfService.Abrir(ruta);
        _ultimaAccion = $"PDF de {documento.Titulo} generado en {ruta}";
        // Refilters only to show the new status message.
        Filtrar();
    }

    [RelayCommand]
    private void EliminarDocumento(Documento documento)
    {
        using (var db = QuickDocsDbContext.Abrir())
        {
            db.Documentos.Where(d => d.Id == documento.Id).ExecuteDelete();
        }
        _ultimaAccion = $"{documento.Titulo} eliminado";
        // Reloads from the database so the deleted document leaves the list.
        Cargar();
    }
}
