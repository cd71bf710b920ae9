/*
 * The data store: one SQLite file in the data folder, created on first use.
 */
using Microsoft.EntityFrameworkCore;
using QuickDocs.Core.Models;

namespace QuickDocs.UI.Services;

public class QuickDocsDbContext : DbContext
{
    private static readonly HashSet<string> Creadas = new();
    private readonly string _archivo = Path.Combine(CarpetaDatos.Ruta, "quickdocs.db");

    public DbSet<Cliente> Clientes => Set<Cliente>();
    public DbSet<Articulo> Articulos => Set<Articulo>();
    public DbSet<Documento> Documentos => Set<Documento>();
    public DbSet<DetallePresupuesto> Detalles => Set<DetallePresupuesto>();
    public DbSet<Perfil> Perfiles => Set<Perfil>();

    // Opens the store, creating the database the first time this file is used.
    public static QuickDocsDbContext Abrir()
    {
        var db = new QuickDocsDbContext();
        lock (Creadas)
        {
            if (Creadas.Add(db._archivo))
                db.Database.EnsureCreated();
        }
        return db;
    }

    protected override void OnConfiguring(DbContextOptionsBuilder options) =>
        options.UseSqlite($"Data Source={_archivo}");

    protected override void OnModelCreating(ModelBuilder modelBuilder) =>
        modelBuilder.Entity<Documento>()
            .HasMany(d => d.Detalles)
            .WithOne()
            .HasForeignKey(d => d.DocumentoId)
            .OnDelete(DeleteBehavior.Cascade);

    // Next number of a kind's own sequence, as 0001-00000012.
    private string SiguienteNumero(TipoComprobante tipo)
    {
        var ultimo = Documentos.Where(d => d.Tipo == tipo).Select(d => d.Numero).AsEnumerable()
            .Select(n => int.TryParse(n.Split('-').Last(), out var v) ? v : 0)
            .DefaultIfEmpty(0).Max();
        return $"0001-{ultimo + 1:D8}";
    }

    // Adds a new document with its own number, or replaces a stored one's data and lines. The lines
    // are always written anew, so the ones a screen shows (stored or not) can be handed in as they are.
    public void GuardarDocumento(Documento doc)
    {
        foreach (var detalle in doc.Detalles)
            detalle.Id = 0;
        if (doc.Id == 0)
        {
            doc.Numero = SiguienteNumero(doc.Tipo);
            Documentos.Add(doc);
        }
        else
        {
            Detalles.RemoveRange(Detalles.Where(d => d.DocumentoId == doc.Id));
            Documentos.Update(doc);
        }
        SaveChanges();
    }

    public Perfil LeerPerfil() => Perfiles.AsNoTracking().FirstOrDefault() ?? new Perfil();
}
