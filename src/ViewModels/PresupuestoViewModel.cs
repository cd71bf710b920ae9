/*
 * The quote screen: client, validity, lines from the catalogue or typed, discount and totals.
 * Emitir checks everything, saves the quote and writes its PDF; Convertir turns it into a Remito.
 */
using System.Collections.ObjectModel;
using System.Globalization;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using QuickDocs.Core.Models;
using QuickDocs.UI.Services;

namespace QuickDocs.UI.ViewModels;

public partial class PresupuestoViewModel : ObservableObject, IEditorDocumento
{
    /// <summary>
    /// Clients and articles are loaded once when the view model is built. Autocompletion uses these
    /// lists, so records added elsewhere later are not seen until a new view model is created.
    /// </summary>
    private readonly List<Cliente> _clientes;
    private readonly List<Articulo> _articulos;
    /// <summary>
    /// This is the quote that was loaded or last emitted; null makes Emitir create a new one. It is
    /// kept after Emitir so that saving again updates the same quote and Convertir has a quote to
    /// work from.
    /// </summary>
    private Documento? _documento;
    /// <summary>
    /// EditarDetalle copies this line into the entry fields, and AgregarDetalle then replaces it in
    /// place instead of appending a new line.
    /// </summary>
    private DetallePresupuesto? _detalleEnEdicion;

    [ObservableProperty] private bool _hayErrores;
    [ObservableProperty] private bool _mostrarDatosCliente = true;
    [ObservableProperty, NotifyPropertyChangedFor(nameof(ResumenCliente))] private string _nombreCliente = "";
    [ObservableProperty] private string _diasValidez = "30";
    [ObservableProperty, NotifyPropertyChangedFor(nameof(ResumenCliente))] private string _cuitCliente = "";
    [ObservableProperty, NotifyPropertyChangedFor(nameof(ResumenCliente))] private string _direccionCliente = "";
    [ObservableProperty] private string _nuevoArticuloDescripcion = "";
    [ObservableProperty] private string _nuevoArticuloMarca = "";
    [ObservableProperty] private string _nuevoArticuloCantidad = "";
    [ObservableProperty] private string _nuevoArticuloPrecio = "";
    [ObservableProperty] private DetallePresupuesto? _detalleSeleccionado;
    [ObservableProperty] private TipoDescuento _tipoDescuento;
    [ObservableProperty] private string _descuentoValor = "";
    [ObservableProperty] private string _descuentoMotivo = "";
    [ObservableProperty] private decimal? _montoDescuento;
    [ObservableProperty] private bool _puedeConvertir;
    [ObservableProperty] private decimal _subtotal;
    [ObservableProperty] private decimal _total;

    public ObservableCollection<string> ErroresValidacion { get; } = new();
    public List<string> ClientesSugeridos { get; }
    public List<string> ArticulosSugeridos { get; }
    public ObservableCollection<DetallePresupuesto> Detalles { get; } = new();

    /// <summary>
    /// Blank parts are dropped: a name "Ana" and address "Calle 1" with no CUIT give "Ana · Calle
    /// 1".
    /// </summary>
    public string ResumenCliente =>
        string.Join(" · ", new[] { NombreCliente, CuitCliente, DireccionCliente }.Where(t => !string.IsNullOrWhiteSpace(t)));

    public PresupuestoViewModel()
    {
        using var db = QuickDocsDbContext.Abrir();
        _clientes = db.Clientes.ToList();
        _articulos = db.Articulos.ToList();
        ClientesSugeridos = _clientes.Select(c => c.Nombre).Order().ToList();
        ArticulosSugeridos = _articulos.Select(a => a.Nombre).Order().ToList();
    }

    partial void OnNombreClienteChanged(string value)
    {
        // Only an exact match, ignoring case and surrounding spaces, fills the CUIT and address,
        // and it overwrites whatever was typed there. A partial name changes nothing. When two
        // clients share a name, the first one loaded wins.
        if (_clientes.FirstOrDefault(c => c.Nombre.Equals(value.Trim(), StringComparison.CurrentCultureIgnoreCase)) is not { } cliente) return;
        CuitCliente = cliente.Cuit ?? "";
        DireccionCliente = cliente.Direccion ?? "";
    }

    partial void OnNuevoArticuloDescripcionChanged(string value)
    {
        if (_articulos.FirstOrDefault(a => a.Nombre.Equals(value.Trim(), StringComparison.CurrentCultureIgnoreCase)) is not { } articulo) return;
        NuevoArticuloMarca = articulo.Marca ?? "";
        // The catalogue brand and price fill their fields; quantity is left for the user to enter.
        NuevoArticuloPrecio = Numeros.Escribir(articulo.Precio);
    }

    /// <summary>
    /// Totals are recomputed when the discount type or value changes here, and after every change
    /// to the lines in AgregarDetalle, QuitarDetalle and Cargar.
    /// </summary>
    partial void OnTipoDescuentoChanged(TipoDescuento value) => Recalcular();
    partial void OnDescuentoValorChanged(string value) => Recalcular();

    private void MostrarErrores(List<string> errores)
    {
        ErroresValidacion.Clear();
        errores.ForEach(ErroresValidacion.Add);
        // The collection is refilled in place so that bound lists see the change, and HayErrores
        // records whether it has any items.
        HayErrores = errores.Count > 0;
    }

    // The discount's problem, or null when it is empty or in range.
    private string? ErrorDescuento(out decimal? monto)
    {
        monto = null;
        if (string.IsNullOrWhiteSpace(DescuentoValor)) return null;
        if (!Numeros.TryLeer(DescuentoValor, out var valor) || valor < 0) return "El valor del descuento debe ser un número de 0 o más.";
        if (TipoDescuento == TipoDescuento.Porcentaje && valor > 100) return "El descuento en porcentaje debe estar entre 0 y 100.";
        // An amount discount is checked against the current Subtotal, so Subtotal must already be
        // computed. Recalcular does that before calling this method.
        if (TipoDescuento == TipoDescuento.Monto && valor > Subtotal) return "El descuento no puede superar el subtotal.";
        // A zero discount passes validation but leaves the amount null, so no discount applies.
        if (valor > 0)
            monto = TipoDescuento == TipoDescuento.Porcentaje ? Math.Round(Subtotal * valor / 100, 2) : valor;
        return null;
    }

    private void Recalcular()
    {
        Subtotal = Detalles.Sum(d => d.Subtotal);
        // An invalid discount leaves the amount null, so Total equals Subtotal; the error itself
        // is only listed by Emitir. A Subtotal of 500 with an amount discount of 600 gives a Total
        // of 500.
        ErrorDescuento(out var monto);
        MontoDescuento = monto;
        Total = Subtotal - (monto ?? 0);
    }

    [RelayCommand]
    private void VerHistorial() => NavegacionService.IrA("Historial");

    [RelayCommand]
    private void AlternarDatosCliente() => MostrarDatosCliente = !MostrarDatosCliente;

    [RelayCommand]
    private void AgregarDetalle()
    {
        var errores = new List<string>();
        if (string.IsNullOrWhiteSpace(NuevoArticuloDescripcion)) errores.Add("Ingresá la descripción del artículo.");
        if (!Numeros.TryLeer(NuevoArticuloCantidad, out var cantidad) || cantidad <= 0) errores.Add("La cantidad debe ser un número mayor a 0.");
        if (!Numeros.TryLeer(NuevoArticuloPrecio, out var precio) || precio < 0) errores.Add("El precio unitario debe ser un número de 0 o más.");
        MostrarErrores(errores);
        if (errores.Count > 0) return;

        var detalle = new DetallePresupuesto
        {
            Descripcion = NuevoArticuloDescripcion.Trim(),
            Marca = string.IsNullOrWhiteSpace(NuevoArticuloMarca) ? null : NuevoArticuloMarca.Trim(),
            Cantidad = cantidad,
            PrecioUnitario = precio
        };
        // If the edit target is no longer in the list, IndexOf gives -1 and the new line is
        // appended.
        var indice = _detalleEnEdicion is null ? -1 : Detalles.IndexOf(_detalleEnEdicion);
        if (indice >= 0)
            Detalles[indice] = detalle;
        else
            Detalles.Add(detalle);
        _detalleEnEdicion = null;
        NuevoArticuloDescripcion = NuevoArticuloMarca = NuevoArticuloCantidad = NuevoArticuloPrecio = "";
        Recalcular();
    }

    [RelayCommand]
    private void EditarDetalle()
    {
        if (DetalleSeleccionado is not { } detalle) return;
        _detalleEnEdicion = detalle;
        NuevoArticuloDescripcion = detalle.Descripcion;
        NuevoArticuloMarca = detalle.Marca ?? "";
        // The quantity is written with the invariant culture, so 2.5 becomes "2.5", while the
        // price goes through Numeros.Escribir.
        NuevoArticuloCantidad = detalle.Cantidad.ToString(CultureInfo.InvariantCulture);
        NuevoArticuloPrecio = Numeros.Escribir(detalle.PrecioUnitario);
    }

    [RelayCommand]
    private void QuitarDetalle()
    {
        if (DetalleSeleccionado is not { } detalle) return;
        // The edit target is forgotten so that the entry fields no longer refer to a removed line.
        if (_detalleEnEdicion == detalle) _detalleEnEdicion = null;
        Detalles.Remove(detalle);
        Recalcular();
    }

    [RelayCommand]
    private void Emitir()
    {
        var errores = new List<string>();
        if (string.IsNullOrWhiteSpace(NombreCliente)) errores.Add("Ingresá el nombre del cliente.");
        if (Detalles.Count == 0) errores.Add("Agregá al menos un artículo.");
        // Quotes allow 1 to 99 days of validity, while the credit note only requires at least 1.
        if (!int.TryParse(DiasValidez.Trim(), out var dias) || dias is < 1 or > 99) errores.Add("Los días de validez deben ser un número entero entre 1 y 99.");
        if (!CuitValido(CuitCliente)) errores.Add("El CUIT debe tener 11 dígitos.");
        // The discount is checked again against the current Subtotal. Its computed amount is not
        // used here, because MontoDescuento already holds the one set by Recalcular.
        if (ErrorDescuento(out _) is { } errorDescuento) errores.Add(errorDescuento);
        MostrarErrores(errores);
        if (errores.Count > 0) return;

        // Reusing an existing quote keeps its original Fecha, so the expiry is counted from the
        // issue date.
        var doc = _documento ?? new Documento { Tipo = TipoComprobante.Presupuesto, Fecha = DateTime.Now };
        doc.FechaVencimiento = doc.Fecha.Date.AddDays(dias);
        doc.ClienteNombre = NombreCliente.Trim();
        doc.ClienteCuit = CuitCliente.Trim();
        doc.ClienteDireccion = DireccionCliente.Trim();
        // A new list is copied from the collection, but it holds the same line objects that
        // Detalles holds.
        doc.Detalles = Detalles.ToList();
        doc.TipoDescuento = TipoDescuento;
        // The typed value is stored only when a discount actually applies. An empty or zero value
        // leaves it null, while "10" with Porcentaje stores 10 next to the computed amount.
        doc.DescuentoValor = MontoDescuento is null ? null : Numeros.TryLeer(DescuentoValor, out var v) ? v : null;
        doc.DescuentoMotivo = DescuentoMotivo.Trim();
        doc.MontoDescuento = MontoDescuento;
        doc.Subtotal = Subtotal;
        doc.Total = Total;
        using (var db = QuickDocsDbContext.Abrir())
        {
            db.GuardarDocumento(doc);
            PdfService.Abrir(PdfService.Escribir(db.LeerPerfil(), doc));
        }
        _documento = doc;
        // PuedeConvertir becomes true only after a successful emit or a load.
        PuedeConvertir = true;
    }

    // A CUIT is optional; given, it has 11 digits (hyphens and spaces aside).
    public static bool CuitValido(string cuit)
    {
        // "20-12345678-9" reduces to 11 ASCII digits and passes, and an empty string passes too.
        // Dots, letters or any other length fail.
        var digitos = cuit.Replace("-", "").Replace(" ", "");
        return digitos.Length == 0 || (digitos.Length == 11 && digitos.All(char.IsAsciiDigit));
    }

    [RelayCommand]
    private void Convertir()
    {
        // Nothing happens until a quote has been emitted or loaded.
        if (_documento is not { } presupuesto) return;
        using (var db = QuickDocsDbContext.Abrir())
        {
            // The flag is set only when the stored row exists. The in-memory quote is marked as
            // well, so a later Emitir of that same object keeps Convertido true.
            if (db.Documentos.Find(presupuesto.Id) is { } guardado)
            {
                guardado.Convertido = presupuesto.Convertido = true;
                db.SaveChanges();
            }
        }
        // The remito copies the client data and the lines, without prices, into new line objects.
        // It has no Fecha or Id; RemitoViewModel.Emitir sets Fecha because Id is 0.
        NavegacionService.IrA("Remito", new Documento
        {
            Tipo = TipoComprobante.Remito,
            ClienteNombre = presupuesto.ClienteNombre,
            ClienteCuit = presupuesto.ClienteCuit,
            ClienteDireccion = presupuesto.ClienteDireccion,
            Detalles = presupuesto.Detalles.Select(d => new DetallePresupuesto { Descripcion = d.Descripcion, Marca = d.Marca, Cantidad = d.Cantidad }).ToList()
        });
    }

    public void Cargar(Documento documento)
    {
        // Setting the name first runs OnNombreClienteChanged, which can autofill the CUIT and
        // address from the client list; the next two lines then overwrite them with the stored
        // values.
        NombreCliente = documento.ClienteNombre;
        CuitCliente = documento.ClienteCuit ?? "";
        DireccionCliente = documento.ClienteDireccion ?? "";
        if (documento.FechaVencimiento is { } vence)
            DiasValidez = (vence.Date - documento.Fecha.Date).Days.ToString();
        Detalles.Clear();
        // The loaded document's line objects are placed into the collection itself; they are not
        // copied.
        documento.Detalles.ForEach(Detalles.Add);
        TipoDescuento = documento.TipoDescuento;
        DescuentoValor = documento.DescuentoValor is { } valor ? Numeros.Escribir(valor) : "";
        DescuentoMotivo = documento.DescuentoMotivo ?? "";
        // This call recomputes the totals even when the discount fields kept their old values and
        // so did not trigger a recalculation themselves.
        Recalcular();
        _documento = documento;
        PuedeConvertir = true;
    }
}
