/*
 * Checks the registry stamper end to end by stamping a generated three-page PDF into a temporary
 * file and reopening the result with PdfReader. Assertions read each page's raw content stream as
 * text, looking for "(text)Tj" operators and for the transformation matrix that places the seal
 * image. They also count the image XObjects in each page's resources. The cases cover stamping
 * every page or only the first, the modification note, seal placement in each corner on portrait
 * and landscape pages, the signature footer, and how failures are wrapped.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using iTextSharp.text;
using iTextSharp.text.pdf;
using Xunit;

namespace Sellador.Tests
{
    public class SelladorTests
    {
        /// <summary>
        /// Expected dates are built in this dd/MM/yyyy form, because the stamped text is compared
        /// literally.
        /// </summary>
        static readonly string Hoy = DateTime.Today.ToString("dd/MM/yyyy");

        static string Temporal()
        {
            // A GUID name gives every call its own path, so tests never reuse each other's files.
            return Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".pdf");
        }

        // Three pages: A4 portrait, A4 turned to landscape, A4 portrait.
        static string PdfDePrueba()
        {
            var ruta = Temporal();
            var doc = new Document(PageSize.A4);
            PdfWriter.GetInstance(doc, new FileStream(ruta, FileMode.Create));
            doc.Open();
            doc.Add(new Paragraph("uno"));
            // The new size only applies from the next page, so it must be set before NewPage; page
            // two becomes 842 x 595 pt.
            doc.SetPageSize(PageSize.A4.Rotate());
            doc.NewPage();
            doc.Add(new Paragraph("dos"));
            doc.SetPageSize(PageSize.A4);
            doc.NewPage();
            doc.Add(new Paragraph("tres"));
            doc.Close();
            return ruta;
        }

        /// <summary>
        /// Every stamp uses registration number 2026/000123 and 10 mm margins, and adds fixed
        /// footer texts; only the arguments tests vary are exposed.
        /// </summary>
        static PdfReader Sella(bool soloPrimera = false, string tipo = "ENTRADA", string organo = "BELTERIA",
            string numeroOriginal = "", DateTime? fechaOriginal = null,
            Sellador.Esquinas esquina = Sellador.Esquinas.SUPERIOR_DERECHA,
            string aviso = "", string[] firmantes = null)
        {
            var destino = Temporal();
            Sellador.SellaRegistro(soloPrimera, PdfDePrueba(), destino, tipo, organo, DateTime.Today, "2026/000123",
                fechaOriginal, numeroOriginal, 10, 10, esquina, aviso, "Firmado el " + Hoy, firmantes,
                "Calle Mayor 1", "Verificable en sede");
            return new PdfReader(destino);
        }

        static string Contenido(PdfReader lector, int pagina)
        {
            // Latin1 maps each byte to one char, so accented single-byte text such as "Página" can
            // be matched against C# literals.
            return Encoding.Latin1.GetString(lector.GetPageContent(pagina));
        }

        static int Imagenes(PdfReader lector, int pagina)
        {
            // The seal image adds one XObject, and the signature footer adds a second one.
            var xobjetos = lector.GetPageN(pagina).GetAsDict(PdfName.Resources).GetAsDict(PdfName.Xobject);
            return xobjetos == null ? 0 : xobjetos.Keys.Count;
        }

        [Fact]
        public void SellaTodasLasPaginas()
        {
            var lector = Sella();

            Assert.Equal(3, lector.NumberOfPages);
            for (int pag = 1; pag <= 3; pag++)
            {
                var contenido = Contenido(lector, pag);
                Assert.Contains("(2026/000123)Tj", contenido);
                Assert.Contains("(" + Hoy + ")Tj", contenido);
                Assert.Contains("(Página " + pag + " de 3)Tj", contenido);
                // All three pages carry the same number and date, and their own "n de 3" page
                // counter.
                Assert.Equal(1, Imagenes(lector, pag));
            }
        }

        [Fact]
        public void SoloPrimeraPaginaLlevaElSelloYElTotal()
        {
            var lector = Sella(soloPrimera: true);

            Assert.Contains("(2026/000123)Tj", Contenido(lector, 1));
            // When only the first page is stamped, it shows the document's total page count
            // instead of a per-page counter.
            Assert.Contains("(Nº Páginas Totales: 3)Tj", Contenido(lector, 1));
            Assert.Equal(1, Imagenes(lector, 1));
            for (int pag = 2; pag <= 3; pag++)
            {
                Assert.DoesNotContain("2026/000123", Contenido(lector, pag));
                Assert.DoesNotContain("Página", Contenido(lector, pag));
                Assert.Equal(0, Imagenes(lector, pag));
            }
        }

        [Fact]
        public void NotaDeModificacion()
        {
            Assert.Contains("Modifica a Nº 2025/000007 Fecha: 03/02/2025",
                Contenido(Sella(numeroOriginal: "2025/000007", fechaOriginal: new DateTime(2025, 2, 3)), 1));
            // A date with no original number produces no note at all.
            Assert.DoesNotContain("Modifica", Contenido(Sella(fechaOriginal: new DateTime(2025, 2, 3)), 1));

            // A number without its date fails before anything is written.
            var ex = Assert.Throws<Exception>(() => Sella(numeroOriginal: "2025/000007"));
            Assert.IsType<InvalidOperationException>(ex.InnerException);
        }

        // The seal's "w 0 0 h x y cm" before its Do.
        static float[] PosicionSello(PdfReader lector, int pagina)
        {
            // Group 0 is the whole match, so Skip(1) leaves width, height, x and y in that order.
            // InvariantCulture keeps '.' as the decimal separator on any machine.
            var m = Regex.Match(Contenido(lector, pagina), @"([-\d.]+) 0 0 ([-\d.]+) ([-\d.]+) ([-\d.]+) cm\s*/\w+ Do");
            return m.Groups.Values.Skip(1).Select(g => float.Parse(g.Value, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
        }

        [Theory]
        // BELTERIA: a 400 x 220 seal at 25 % is 100 x 55 pt; 10 mm is 28.35 pt.
        [InlineData(Sellador.Esquinas.INFERIOR_IZQUIERDA, "ENTRADA", "BELTERIA", 1, 28.35f, 28.35f)]
        [InlineData(Sellador.Esquinas.SUPERIOR_DERECHA, "ENTRADA", "BELTERIA", 1, 595 - 100 - 28.35f, 842 - 55 - 28.35f)]
        [InlineData(Sellador.Esquinas.SUPERIOR_DERECHA, "ENTRADA", "BELTERIA", 2, 842 - 100 - 28.35f, 595 - 55 - 28.35f)]
        // CD: a 600 x 90 seal taken as 200 x 30 pt.
        [InlineData(Sellador.Esquinas.INFERIOR_DERECHA, "SALIDA", "CD", 1, 595 - 200 - 28.35f, 28.35f)]
        [InlineData(Sellador.Esquinas.SUPERIOR_IZQUIERDA, "SALIDA", "CD", 2, 28.35f, 595 - 30 - 28.35f)]
        public void SelloEnLaEsquina(Sellador.Esquinas esquina, string tipo, string organo, int pagina, float x, float y)
        {
            var posicion = PosicionSello(Sella(tipo: tipo, organo: organo, esquina: esquina), pagina);

            // A precision of 1 decimal place absorbs the gap between 28.346 and 28.35.
            Assert.Equal(x, posicion[2], 1);
            Assert.Equal(y, posicion[3], 1);
        }

        [Fact]
        public void PieDeFirma()
        {
            var lector = Sella(aviso: "Documento firmado electrónicamente",
                firmantes: new[] { "Ana Pérez|Secretaria|CERT-42" });
            var contenido = Contenido(lector, 1);

            foreach (var texto in new[] { "Documento firmado electrónicamente", "Firmado el " + Hoy,
                "Verificable en sede", "Calle Mayor 1", "CARGO", "NOMBRE", "CERTID" })
                Assert.Contains("(" + texto + ")Tj", contenido);
            var rol = contenido.IndexOf("(Secretaria)Tj");
            var persona = contenido.IndexOf("(Ana Pérez)Tj");
            var certificado = contenido.IndexOf("(CERT-42)Tj");
            // A signer given as "Ana Pérez|Secretaria|CERT-42" is drawn role first, then name,
            // then certificate, in content-stream order.
            Assert.True(rol >= 0 && rol < persona && persona < certificado);
            Assert.Equal(2, Imagenes(lector, 1));

            // Without signers, no column headers are drawn.
            Assert.DoesNotContain("CARGO", Contenido(Sella(), 1));
        }

        [Fact]
        public void FicheroInexistenteSeEnvuelveEnException()
        {
            // Temporal only builds a path, so the input file does not exist.
            var ex = Assert.Throws<Exception>(() => Sellador.SellaRegistro(
                false, Temporal(), Temporal(),
                "ENTRADA", "BELTERIA", DateTime.Today, "1", null, "", 10, 10,
                Sellador.Esquinas.SUPERIOR_DERECHA));

            Assert.NotNull(ex.InnerException);
            // The outer message begins with the inner exception's message.
            Assert.StartsWith(ex.InnerException.Message, ex.Message);

            // A failure after the copy is opened leaves no partial copy behind.
            var destino = Temporal();
            // With organ "OTRO" the call throws, and the output path must not exist afterwards.
            Assert.Throws<Exception>(() => Sellador.SellaRegistro(false, PdfDePrueba(), destino,
                "ENTRADA", "OTRO", DateTime.Today, "1", null, "", 10, 10, Sellador.Esquinas.SUPERIOR_DERECHA));
            Assert.False(File.Exists(destino));
        }
    }
}
