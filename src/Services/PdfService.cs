/*
 * Writes documents as PDF with SkiaSharp: every file starts with the business header from the
 * profile, then the document's own body. Files go to the data folder's PDF/.
 */
using System.Diagnostics;
using Avalonia.Platform;
using QuickDocs.Core.Models;
using SkiaSharp;

namespace QuickDocs.UI.Services;

public static class PdfService
{
    /// <summary>
    /// A4 in PDF points (595 × 842), with a 40-point margin used for the left, right, top and
    /// bottom limits.
    /// </summary>
    private const float Ancho = 595, Alto = 842, Margen = 40;

    /// <summary>
    /// Loads an Inter face from the Avalonia.Fonts.Inter assets; each Hoja loads its regular and
    /// bold faces once and disposes them in Cerrar.
    /// </summary>
    private static SKTypeface Fuente(string nombre) =>
        SKTypeface.FromStream(AssetLoader.Open(new Uri($"avares://Avalonia.Fonts.Inter/Assets/Inter-{nombre}.ttf")));

    // Writes the header alone (doc null) or a whole document, and returns the file's path.
    public static string Escribir(Perfil perfil, Documento? doc)
    {
        // The name comes from the enum name and the number, e.g. Presupuesto_0001-00000012.pdf;
        // File.Create truncates, so printing the same document again overwrites its earlier file.
        var nombre = doc is null ? "Cabecera" : $"{doc.Tipo}_{doc.Numero}";
        var ruta = Path.Combine(CarpetaDatos.Pdf, nombre + ".pdf");
        // Both usings close before the path is returned, so the stream is flushed when the caller
        // opens the file.
        using (var archivo = File.Create(ruta))
        using (var pdf = SKDocument.CreatePdf(archivo))
        {
            var hoja = new Hoja(pdf);
            // The header is always drawn first, so the body starts below the header's rule.
            Cabecera(hoja, perfil);
            if (doc is not null)
                Cuerpo(hoja, doc);
            // Cerrar ends the last page, and it must come before pdf.Close.
            hoja.Cerrar();
            pdf.Close();
        }
        return ruta;
    }

    // Opens the file with the system's viewer; a missing viewer is not an error.
    public static void Abrir(string ruta)
    {
        // A failure to start a viewer is only traced, so the written file and the caller's flow
        // are kept.
        try
        {
            Process.Start(new ProcessStartInfo(ruta) { UseShellExecute = true });
        }
        catch (Exception e)
        {
            Trace.WriteLine($"No se pudo abrir {ruta}: {e.Message}");
        }
    }

    private static void Cabecera(Hoja hoja, Perfil perfil)
    {
        var x = Margen;
        // File.Exists is false for a null path, and FromEncodedData gives null for a file it can't
        // decode, so both cases skip the logo.
        if (File.Exists(perfil.LogoPath))
        {
            using var logo = SKImage.FromEncodedData(perfil.LogoPath);
            if (logo is not null)
            {
                // The logo fits an 80 × 80 box keeping its proportions: 400 × 200 gives min(0.2,
                // 0.4) = 0.2, so 80 × 40.
                var escala = Math.Min(80f / logo.Width, 80f / logo.Height);
                hoja.Lienzo.DrawImage(logo, SKRect.Create(Margen, Margen, logo.Width * escala, logo.Height * escala));
                // The text column moves past the logo: 80 points of image plus a 15-point gap.
                x += 95;
            }
        }
        hoja.Texto(perfil.NombreComercial ?? "", 18, true, x);
        // Blank values become "" through Par or an empty Join and are skipped below; two phones
        // print as "Tel.: A / B", one prints alone.
        var lineas = new[]
        {
            Par("CUIT", perfil.Cuit), Par("IVA", perfil.CondicionIva),
            Par("Tel.", string.Join(" / ", new[] { perfil.Telefono, perfil.TelefonoSecundario }.Where(t => !string.IsNullOrWhiteSpace(t)))),
            Par("Email", perfil.Email),
            string.Join(", ", new[] { perfil.Direccion, perfil.Localidad }.Where(t => !string.IsNullOrWhiteSpace(t)))
        };
        foreach (var linea in lineas.Where(l => l.Length > 0))
            hoja.Texto(linea, 10, false, x);
        // Keeps the rule below the logo (at least 130) even when the profile has few text lines.
        hoja.Y = Math.Max(hoja.Y, Margen + 90);
        hoja.Linea();
    }

    private static string Par(string rotulo, string? valor) => string.IsNullOrWhiteSpace(valor) ? "" : $"{rotulo}: {valor}";

    private static void Cuerpo(Hoja hoja, Documento doc)
    {
        // The title reads, for example, "PRESUPUESTO N° 0001-00000012".
        hoja.Texto($"{doc.TipoDocumento.ToUpperInvariant()} N° {doc.Numero}", 16, true);
        hoja.Texto($"Fecha: {doc.Fecha:dd/MM/yyyy}", 10);
        hoja.Y += 8;
        // The default branch is the credit note, the one kind left.
        switch (doc.Tipo)
        {
            case TipoComprobante.Presupuesto:
                hoja.Texto($"Cliente: {doc.ClienteNombre}", 11, true);
                Opcional(hoja, "CUIT", doc.ClienteCuit);
                Opcional(hoja, "Dirección", doc.ClienteDireccion);
                Lineas(hoja, doc, true);
                // Totals are drawn in a column starting at 375 (Ancho − 220), under the price
                // columns.
                hoja.Texto($"Subtotal: {doc.Subtotal:C}", 11, false, Ancho - 220);
                // The discount line and its reason appear only when a discount amount is stored.
                if (doc.MontoDescuento is { } descuento)
                {
                    hoja.Texto($"Descuento: -{descuento:C}", 11, false, Ancho - 220);
                    Opcional(hoja, "Motivo del descuento", doc.DescuentoMotivo);
                }
                hoja.Texto($"TOTAL: {doc.Total:C}", 14, true, Ancho - 220);
                hoja.Y += 8;
                hoja.Texto($"Válido hasta: {doc.FechaVencimiento:dd/MM/yyyy}", 10);
                break;
            case TipoComprobante.Remito:
                hoja.Texto($"Destinatario: {doc.ClienteNombre}", 11, true);
                Opcional(hoja, "CUIT", doc.ClienteCuit);
                // An empty delivery address means the client picks the goods up at the shop.
                hoja.Texto("Entrega: " + (string.IsNullOrWhiteSpace(doc.ClienteDireccion) ? "Retira en el local" : doc.ClienteDireccion), 10);
                Opcional(hoja, "Observación", doc.Observacion);
                Lineas(hoja, doc, false);
                break;
            case TipoComprobante.Recibo:
                hoja.Texto($"Recibí de: {doc.ClienteNombre}", 11, true);
                hoja.Texto($"La suma de: {doc.Total:C}", 11);
                Opcional(hoja, "En concepto de", doc.Observacion);
                hoja.Texto($"Forma de pago: {doc.FormaPago}", 10);
                break;
            default:
                hoja.Texto($"A favor de: {doc.ClienteNombre}", 11, true);
                hoja.Texto($"Crédito: {doc.Total:C}", 11);
                Opcional(hoja, "Motivo", doc.Observacion);
                hoja.Texto($"Válida hasta: {doc.FechaVencimiento:dd/MM/yyyy}", 10);
                break;
        }
    }

    private static void Opcional(Hoja hoja, string rotulo, string? valor)
    {
        if (!string.IsNullOrWhiteSpace(valor))
            hoja.Texto($"{rotulo}: {valor}", 10);
    }

    private static void Lineas(Hoja hoja, Documento doc, bool conPrecios)
    {
        hoja.Y += 10;
        // Left edges of the columns: five with prices for a quote, three without for a remito.
        float[] columnas = conPrecios ? [Margen, 260, 370, 430, 500] : [Margen, 330, 480];
        string[] titulos = conPrecios ? ["Descripción", "Marca", "Cant.", "Unitario", "Subtotal"] : ["Descripción", "Marca", "Cant."];
        hoja.Fila(columnas, titulos, true);
        hoja.Linea();
        foreach (var d in doc.Detalles)
        {
            // G29 drops trailing zeros, so a quantity of 2.50 prints as 2,5 under es-AR.
            string[] celdas = conPrecios
                ? [d.Descripcion, d.Marca ?? "", d.Cantidad.ToString("G29"), d.PrecioUnitario.ToString("C"), d.Subtotal.ToString("C")]
                : [d.Descripcion, d.Marca ?? "", d.Cantidad.ToString("G29")];
            hoja.Fila(columnas, celdas, false);
        }
        hoja.Linea();
    }

    // The page being written, with the vertical position of the next line.
    private sealed class Hoja
    {
        private readonly SKDocument _pdf;
        private readonly SKTypeface _normal = Fuente("Regular"), _negrita = Fuente("Bold");
        private readonly SKPaint _tinta = new() { Color = SKColors.Black, IsAntialias = true };
        private readonly SKPaint _raya = new() { Color = SKColors.Gray, StrokeWidth = 1 };
        public SKCanvas Lienzo { get; private set; }
        /// <summary>
        /// Baseline of the last line drawn; it starts at the top margin and each line advances it
        /// before drawing.
        /// </summary>
        public float Y { get; set; } = Margen;

        public Hoja(SKDocument pdf)
        {
            _pdf = pdf;
            // The first page is begun here, so text can be drawn as soon as the Hoja exists.
            Lienzo = pdf.BeginPage(Ancho, Alto);
        }

        public void Texto(string texto, float tamaño, bool negrita = false, float x = Margen)
        {
            using var fuente = new SKFont(negrita ? _negrita : _normal, tamaño);
            // Text is wrapped to the width from x to the right margin.
            foreach (var linea in Partir(texto, fuente, Ancho - Margen - x))
            {
                // The page check runs before Y advances, so a line that would cross the bottom
                // margin goes to a new page; each line takes its size plus 6, e.g. 16 for 10-point
                // text.
                Saltar(tamaño + 6);
                Y += tamaño + 6;
                Lienzo.DrawText(linea, x, Y, fuente, _tinta);
            }
        }

        // Each cell takes as many lines as it needs within its column; the last column may reach the paper's edge.
        public void Fila(float[] columnas, string[] celdas, bool negrita)
        {
            using var fuente = new SKFont(negrita ? _negrita : _normal, 10);
            // A cell may fill up to 6 points short of the next column's edge, the last one up to
            // Ancho: in a quote the description spans 40 to 254, 214 points.
            var lineas = celdas.Select((c, i) => Partir(c, fuente, (i + 1 < columnas.Length ? columnas[i + 1] - 6 : Ancho) - columnas[i])).ToList();
            // The row is as tall as its cell with the most lines; shorter cells leave blank space
            // below.
            for (var l = 0; l < lineas.Max(c => c.Count); l++)
            {
                Saltar(16);
                Y += 16;
                for (var i = 0; i < celdas.Length; i++)
                    if (l < lineas[i].Count)
                        Lienzo.DrawText(lineas[i][l], columnas[i], Y, fuente, _tinta);
            }
        }

        // The text's own lines, each broken between words where it is wider than the width (a longer word stands alone).
        private static List<string> Partir(string texto, SKFont fuente, float ancho)
        {
            var lineas = new List<string>();
            // Split always gives at least one piece, so empty text still yields one empty line
            // that advances Y.
            foreach (var parrafo in texto.ReplaceLineEndings("\n").Split('\n'))
            {
                var linea = "";
                foreach (var palabra in parrafo.Split(' '))
                {
                    // The check runs only once the line has text, so a word wider than the width
                    // is placed alone and overflows.
                    if (linea.Length > 0 && fuente.MeasureText(linea + " " + palabra) > ancho)
                    {
                        lineas.Add(linea);
                        linea = palabra;
                    }
                    else
                        linea = linea.Length > 0 ? linea + " " + palabra : palabra;
                }
                lineas.Add(linea);
            }
            return lineas;
        }

        public void Linea()
        {
            Y += 8;
            Lienzo.DrawLine(Margen, Y, Ancho - Margen, Y, _raya);
        }

        private void Saltar(float alto)
        {
            // A new page starts when the next line would go below 802 (Alto − Margen).
            if (Y + alto <= Alto - Margen) return;
            _pdf.EndPage();
            Lienzo = _pdf.BeginPage(Ancho, Alto);
            // The new page starts at the top margin without repeating the header.
            Y = Margen;
        }

        public void Cerrar()
        {
            // The paints and typefaces are freed here, while the SKDocument itself stays with
            // Escribir's using.
            _pdf.EndPage();
            foreach (var recurso in new IDisposable[] { _tinta, _raya, _normal, _negrita })
                recurso.Dispose();
        }
    }
}
