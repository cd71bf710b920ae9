/*
 * The delivery note screen: recipient, delivery address, note and lines. Emitir checks them,
 * saves the remito, writes its PDF and clears the form for the next one.
 */
using System.Collections.ObjectModel;
using System.Globalization;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using QuickDocs.Core.Models;
using QuickDocs.UI.Services;

namespace QuickDocs.UI.ViewModels;

public partial class RemitoViewModel : ObservableObject, IEditorDocumento
{
    /// <summary>
    /// Clients and articles are loaded once when the view model is built and are only used for
    /// autocompletion.
    /// </summary>
    private readonly List<Cliente> _clientes;
    private readonly List<Articulo> _articulos;
    /// <summary>
    /// Null makes Emitir create a new remito. Cargar sets it, including to the unsaved remito that
    /// a quote conversion builds.
    /// </summary>
    private Documento? _documento;
    /// <summary>
    /// AgregarDetalle replaces this line in place instead of appending.
    /// </summary>
    private DetallePresupuesto? _detalleEnEdicion;

    [ObservableProperty] private bool _tieneErrores;
    [ObservableProperty] private bool _clienteExpandido = true;
    [ObservableProperty, NotifyPropertyChangedFor(nameof(ResumenCliente))] private string _clienteNombre = "";
    [ObservableProperty, NotifyPropertyChangedFor(nameof(ResumenCliente))] private string _clienteCuit = "";
    [ObservableProperty, NotifyPropertyChangedFor(nameof(ResumenCliente))] private string _direccionEntrega = "";
    [ObservableProperty] private string _observacion = "";
    [ObservableProperty] private string _nuevoArticuloDescripcion = "";
    [ObservableProperty] private string _nuevoArticuloMarca = "";
    [ObservableProperty] private string _nuevoArticuloCantidad = "";
    [ObservableProperty] private DetallePresupuesto? _detalleSeleccionado;

    public ObservableCollection<string> ErroresValidacion { get; } = new();
    public List<string> ClientesSugeridos { get; }
    public List<string> ArticulosSugeridos { get; }
    public ObservableCollection<DetallePresupuesto> Detalles { get; } = new();

    /// <summary>
    /// An empty address shows "Retira en el local" in the summary, for example "Ana · Retira en el
    /// local".
    /// </summary>
    public string ResumenCliente => string.Join(" · ", new[]
    {
        ClienteNombre, ClienteCuit, string.IsNullOrWhiteSpace(DireccionEntrega) ? "Retira en el local" : DireccionEntrega
    }.Where(t => !string.IsNullOrWhiteSpace(t)));

    public RemitoViewModel()
    {
        using var db = QuickDocsDbContext.Abrir();
        _clientes = db.Clientes.ToList();
        _articulos = db.Articulos.ToList();
        ClientesSugeridos = _clientes.Select(c => c.Nombre).Order().ToList();
        ArticulosSugeridos = _articulos.Select(a => a.Nombre).Order().ToList();
    }

    partial void OnClienteNombreChanged(string value)
    {
        // The CUIT is always overwritten by the matched client. The address is replaced only when
        // the client has one, so an address that was typed survives a client that has none.
        if (_clientes.FirstOrDefault(c => c.Nombre.Equals(value.Trim(), StringComparison.CurrentCultureIgnoreCase)) is not { } cliente) return;
        ClienteCuit = cliente.Cuit ?? "";
        if (!string.IsNullOrWhiteSpace(cliente.Direccion))
            DireccionEntrega = cliente.Direccion;
    }

    partial void OnNuevoArticuloDescripcionChanged(string value)
    {
        // Only the brand is filled, since remito lines carry no price.
        if (_articulos.FirstOrDefault(a => a.Nombre.Equals(value.Trim(), StringComparison.CurrentCultureIgnoreCase)) is { } articulo)
            NuevoArticuloMarca = articulo.Marca ?? "";
    }

    private void MostrarErrores(List<string> errores)
    {
        ErroresValidacion.Clear();
        errores.ForEach(ErroresValidacion.Add);
        TieneErrores = errores.Count > 0;
    }

    [RelayCommand]
    private void VerHistorial() => NavegacionService.IrA("Historial");

    [RelayCommand]
    private void ToggleCliente() => ClienteExpandido = !ClienteExpandido;

    [RelayCommand]
    private void AgregarDetalle()
    {
        var errores = new List<string>();
        if (string.IsNullOrWhiteSpace(NuevoArticuloDescripcion)) errores.Add("Ingresá la descripción del artículo.");
        if (!Numeros.TryLeer(NuevoArticuloCantidad, out var cantidad) || cantidad <= 0) errores.Add("La cantidad debe ser un número mayor a 0.");
        MostrarErrores(errores);
        if (errores.Count > 0) return;

        var detalle = new DetallePresupuesto
        {
            Descripcion = NuevoArticuloDescripcion.Trim(),
            Marca = string.IsNullOrWhiteSpace(NuevoArticuloMarca) ? null : NuevoArticuloMarca.Trim(),
            Cantidad = cantidad
        };
        // If the edit target is no longer in the list, IndexOf gives -1 and the line is appended.
        var indice = _detalleEnEdicion is null ? -1 : Detalles.IndexOf(_detalleEnEdicion);
        if (indice >= 0)
            Detalles[indice] = detalle;
        else
            Detalles.Add(detalle);
        _detalleEnEdicion = null;
        // Remitos carry no totals, so nothing is recomputed after the list changes.
        NuevoArticuloDescripcion = NuevoArticuloMarca = NuevoArticuloCantidad = "";
    }

    [RelayCommand]
    private void EditarDetalle()
    {
        if (DetalleSeleccionado is not { } detalle) return;
        _detalleEnEdicion = detalle;
        NuevoArticuloDescripcion = detalle.Descripcion;
        NuevoArticuloMarca = detalle.Marca ?? "";
        NuevoArticuloCantidad = detalle.Cantidad.ToString(CultureInfo.InvariantCulture);
    }

    [RelayCommand]
    private void QuitarDetalle()
    {
        if (DetalleSeleccionado is not { } detalle) return;
        // The edit target is forgotten so that the entry fields no longer refer to a removed line.
        if (_detalleEnEdicion == detalle) _detalleEnEdicion = null;
        Detalles.Remove(detalle);
    }

    [RelayCommand]
    private void Emitir()
    {
        var errores = new List<string>();
        if (string.IsNullOrWhiteSpace(ClienteNombre)) errores.Add("Ingresá el destinatario.");
        if (Detalles.Count == 0) errores.Add("Agregá al menos un artículo.");
        // This uses the same CUIT rule as quotes: optional, and otherwise 11 digits with hyphens
        // and spaces ignored.
        if (!PresupuestoViewModel.CuitValido(ClienteCuit)) errores.Add("El CUIT debe tener 11 dígitos.");
        MostrarErrores(errores);
        if (errores.Count > 0) return;

        var doc = _documento ?? new Documento { Tipo = TipoComprobante.Remito };
        // Fecha is set only while Id is 0. A remito loaded from the store keeps its date, while
        // one built by a quote conversion gets the current time.
        if (doc.Id == 0) doc.Fecha = DateTime.Now;
        doc.ClienteNombre = ClienteNombre.Trim();
        doc.ClienteCuit = ClienteCuit.Trim();
        // An empty delivery address is stored as an empty string; the summary shows it as pickup
        // at the shop.
        doc.ClienteDireccion = DireccionEntrega.Trim();
        doc.Observacion = Observacion.Trim();
        doc.Detalles = Detalles.ToList();
        using (var db = QuickDocsDbContext.Abrir())
        {
            db.GuardarDocumento(doc);
            PdfService.Abrir(PdfService.Escribir(db.LeerPerfil(), doc));
        }
        // Unlike the quote screen, the form is cleared completely, and with _documento null the
        // next Emitir creates a new remito.
        _documento = null;
        _detalleEnEdicion = null;
        ClienteNombre = ClienteCuit = DireccionEntrega = Observacion = "";
        NuevoArticuloDescripcion = NuevoArticuloMarca = NuevoArticuloCantidad = "";
        Detalles.Clear();
    }

    public void Cargar(Documento documento)
    {
        // Setting the name first runs OnClienteNombreChanged, which may autofill the CUIT and
        // address; the next lines then overwrite them with the stored values.
        ClienteNombre = documento.ClienteNombre;
        ClienteCuit = documento.ClienteCuit ?? "";
        DireccionEntrega = documento.ClienteDireccion ?? "";
        Observacion = documento.Observacion ?? "";
        Detalles.Clear();
        // The document's line objects go straight into the collection; they are not copied.
        documento.Detalles.ForEach(Detalles.Add);
        _documento = documento;
    }
}
