/*
 * The catalogue of articles and services: the form adds or edits an item, the list shows them
 * narrowed by the search box.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.EntityFrameworkCore;
using QuickDocs.Core.Models;
using QuickDocs.UI.Services;

namespace QuickDocs.UI.ViewModels;

public partial class ArticulosViewModel : ObservableObject
{
    /// <summary>
    /// All articles as last loaded and sorted; Filtrar rebuilds the shown list from it without
    /// querying the database again.
    /// </summary>
    private List<Articulo> _todos = new();
    private int? _idEditado; // the article in the form, kept while the list reloads and loses its selection

    public string[] Tipos { get; } = ["Producto", "Servicio"];
    public string[] Unidades { get; } = ["Unidad", "Metro", "Kilogramo", "Litro", "Hora", "Caja"];

    [ObservableProperty] private string _tipoSeleccionado = "Producto";
    [ObservableProperty] private string _nombre = "";
    [ObservableProperty] private string _marca = "";
    [ObservableProperty] private string _precio = "";
    [ObservableProperty] private string _unidadSeleccionada = "Unidad";
    [ObservableProperty] private bool _isEditando;
    [ObservableProperty] private string _textoBusqueda = "";
    [ObservableProperty] private Articulo? _articuloSeleccionado;

    public ObservableCollection<Articulo> ArticulosFiltrados { get; } = new();

    public ArticulosViewModel() => Cargar();

    private void Cargar()
    {
        using var db = QuickDocsDbContext.Abrir();
        // Sorting happens in memory with the current culture, case-insensitive, so the order
        // follows es-AR rules rather than the database's.
        _todos = db.Articulos.AsEnumerable().OrderBy(a => a.Nombre, StringComparer.CurrentCultureIgnoreCase).ToList();
        Filtrar();
    }

    private void Filtrar()
    {
        var texto = TextoBusqueda.Trim();
        ArticulosFiltrados.Clear();
        // An empty search shows every article; otherwise the text must appear, ignoring case, in
        // the name, brand or type, so "serv" matches every Servicio.
        foreach (var a in _todos.Where(a => texto.Length == 0
                     || new[] { a.Nombre, a.Marca ?? "", a.Tipo }.Any(c => c.Contains(texto, StringComparison.CurrentCultureIgnoreCase))))
            ArticulosFiltrados.Add(a);
    }

    partial void OnTextoBusquedaChanged(string value) => Filtrar();

    /// <summary>
    /// A null selection, as CancelarEdicion sets, leaves the form as it is.
    /// </summary>
    partial void OnArticuloSeleccionadoChanged(Articulo? value)
    {
        if (value is null) return;
        TipoSeleccionado = value.Tipo;
        Nombre = value.Nombre;
        Marca = value.Marca ?? "";
        // Written with a dot and two decimals, the form that TryLeer reads back, e.g. 12.5 becomes
        // "12.50".
        Precio = Numeros.Escribir(value.Precio);
        UnidadSeleccionada = value.UnidadMedida;
        _idEditado = value.Id;
        IsEditando = true;
    }

    [RelayCommand]
    private void Guardar()
    {
        // A save without a name, with an unreadable price or with a negative price is ignored
        // without a message; "12,5" is read as 12.5.
        if (string.IsNullOrWhiteSpace(Nombre) || !Numeros.TryLeer(Precio, out var precio) || precio < 0) return;
        using (var db = QuickDocsDbContext.Abrir())
        {
            // If the edited article was deleted in the meantime, Find gives null and the form is
            // saved as a new article.
            var articulo = _idEditado is { } id ? db.Articulos.Find(id) : null;
            if (articulo is null)
                db.Articulos.Add(articulo = new Articulo());
            articulo.Tipo = TipoSeleccionado;
            articulo.Nombre = Nombre.Trim();
            articulo.Marca = string.IsNullOrWhiteSpace(Marca) ? null : Marca.Trim();
            articulo.Precio = precio;
            articulo.UnidadMedida = UnidadSeleccionada;
            db.SaveChanges();
        }
        // The form is reset before the reload, which clears the collection and with it the
        // selection.
        CancelarEdicion();
        Cargar();
    }

    [RelayCommand]
    private void CancelarEdicion()
    {
        ArticuloSeleccionado = null;
        _idEditado = null;
        IsEditando = false;
        Nombre = Marca = Precio = "";
        TipoSeleccionado = Tipos[0];
        UnidadSeleccionada = Unidades[0];
    }

    [RelayCommand]
    private void LimpiarBusqueda() => TextoBusqueda = "";

    [RelayCommand]
    private void EliminarArticulo(Articulo articulo)
    {
        using (var db = QuickDocsDbContext.Abrir())
        {
            // Deletes by id straight in the database, without loading the row.
            db.Articulos.Where(a => a.Id == articulo.Id).ExecuteDelete();
        }
        // Clears the form when it held the deleted article.
        if (_idEditado == articulo.Id)
            CancelarEdicion();
        Cargar();
    }
}
