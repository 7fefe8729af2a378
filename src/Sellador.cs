/*
 * Stamps a PDF with a registry seal. The one static method reads the source with a PdfReader,
 * opens a PdfStamper over a new destination file, and draws on each page's over-content layer. For
 * every page it works out the visible size from the crop box and the rotation, places a scaled
 * seal image in the chosen corner, and writes the registry number, the date, an optional
 * prior-registration note and a page counter around it in semi-transparent text. When a legal
 * notice is given, it also draws a footer with an image, a date, verification text, a table of
 * signers and an address. On failure the partial output is deleted and the error is rethrown.
 */
using System;
using System.IO;
using iTextSharp.text.pdf;
using iTextSharp.text;

namespace Sellador
{
    public class Sellador
    {
        /// <summary>
        /// Corner of the visible page that the seal is anchored to; MargenX and MargenY are
        /// measured in from the two page edges that meet at that corner.
        /// </summary>
        public enum Esquinas
        {
            INFERIOR_IZQUIERDA,
            INFERIOR_DERECHA,
            SUPERIOR_IZQUIERDA,
            SUPERIOR_DERECHA
        }

        /// <summary>
        /// Writes a stamped copy of FicheroASellar to FicheroDestino and overwrites any existing
        /// file (FileMode.Create). The code relies on these preconditions: FechaRegistroOriginal
        /// must have a value whenever NumeroRegistroOriginal is non-empty, because .Value on an
        /// empty nullable throws; and when AvisoLegalPieFirma is non-empty, FirmantesPieFirma must
        /// be non-null and each entry must contain at least three '|'-separated parts. Any
        /// exception reaches the caller wrapped in a plain Exception.
        /// </summary>
        public static void SellaRegistro(bool SoloPrimeraPagina, string FicheroASellar, string FicheroDestino, string Tipo, string Organo, DateTime Fecha, string NumeroRegistro, DateTime? FechaRegistroOriginal, string NumeroRegistroOriginal, int MargenX, int MargenY, Esquinas Esquina, string AvisoLegalPieFirma = "", string FechaPieFirma = "", string[] FirmantesPieFirma = null, string Direccion = "", string TextoVerificacionFirma = "")
        {
            // Declared outside the try so that the catch block can close the reader and release
            // and delete the destination if anything fails partway through.
            PdfReader Lector = null;
            FileStream Destino = null;
            try
            {
                //Número de registro
                if (!string.IsNullOrEmpty(NumeroRegistroOriginal))
                    NumeroRegistroOriginal = "(Modifica a Nº " + NumeroRegistroOriginal + " Fecha: " + FechaRegistroOriginal.Value.ToString("dd/MM/yyyy") + ")";

                //obtenemos el objeto que nos maneja el pdf a sellar
                Lector = new PdfReader(FicheroASellar);

                // The seal picture depends on both Tipo and Organo. The Tipo test is exact and
                // case-sensitive, so any Tipo other than "ENTRADA" (including null or "entrada")
                // takes the output-seal branch below.
                byte[] img = null;
                if (Tipo == "ENTRADA")
                {
                    // Only "BELTERIA" and "CD" select an image. Any other Organo leaves img null.
                    switch (Organo)
                    {
                        case "BELTERIA":
                            img = My.Resources.Resources.SelloRegistroEntrada;
                            break;
                        case "CD":
                            img = My.Resources.Resources.SelloRegistroEntradaCDYR;
                            break;
                    }
                }
                else
                {
                    // The same Organo choice as above, but with the output-seal images.
                    switch (Organo)
                    {
                        case "BELTERIA":
                            img = My.Resources.Resources.SelloRegistroSalida;
                            break;
                        case "CD":
                            img = My.Resources.Resources.SelloRegistroSalidaCDYR;
                            break;
                    }
                }

                //número de páginas del documento ah sellar
                int Paginas = Lector.NumberOfPages;

                //obtenemos el objeto que realizará el sellado
                var Sellador =
                    new PdfStamper(Lector,
                                    Destino = new FileStream(FicheroDestino,
                                                     FileMode.Create), '\0', true);

                //fuente a utilizar para poner el texto del sello
                var FuenteNormal = BaseFont.CreateFont(
                                                        BaseFont.HELVETICA,
                                                        BaseFont.CP1252, false);

                // All four fonts are standard Helvetica faces and are not embedded (false). CP1252
                // encoding lets accented text such as "Página" and "Nº" display.
                // FuenteAvisoLegalPieFirma is the same face as FuenteNormal and is used only for
                // the signer rows.
                var FuenteNegrita = BaseFont.CreateFont(
                                                        BaseFont.HELVETICA_BOLD,
                                                        BaseFont.CP1252, false);

                var FuenteCursiva = BaseFont.CreateFont(
                                                        BaseFont.HELVETICA_OBLIQUE,
                                                        BaseFont.CP1252, false);

                var FuenteAvisoLegalPieFirma = BaseFont.CreateFont(
                                                        BaseFont.HELVETICA,
                                                        BaseFont.CP1252, false);

                //hacemos al texto semitransparente
                var transparencia = new PdfGState();
                // This state is applied only inside SaveState/RestoreState pairs, and both the
                // seal and the footer image are added before those pairs open. As a result, the
                // images are drawn fully opaque and only the text is translucent.
                transparencia.FillOpacity = 0.75f;
                transparencia.StrokeOpacity = 0.75f;

                //Fecha
                var fec = Fecha.ToString("dd/MM/yyyy");
                // Fill colour for all seal text; the footer uses black instead. In the date format
                // above, '/' is replaced by the current culture's date separator, so fec depends
                // on the culture the process runs under.
                var color = new BaseColor(0, 152, 70);

                //obtenemos la imagen del sello

                var sello =
                      Image.GetInstance(img);

                //calculamos tamaño
                float h;
                float w;
                // w and h are the size the seal will have once drawn. The divisors follow the
                // later ScalePercent calls: 25% is 1/4 and 34% is roughly 1/3. Example: a 400x200
                // image for BELTERIA gives w=100 and h=50. Any other Organo never gets here, as
                // Image.GetInstance has already failed on the null image.
                switch (Organo)
                {
                    case "BELTERIA":
                        h = sello.Height / 4;
                        w = sello.Width / 4;
                        break;
                    case "CD":
                        h = sello.Height / 3;
                        w = sello.Width / 3;
                        break;
                    default:
                        h = 0;
                        w = 0;
                        break;
                }

                // X and Y are the seal's lower-left corner in the visual, rotation-corrected
                // frame, measured from the crop box's lower-left corner. tX and tY then shift that
                // point by the box offsets for the page's rotation.
                float X;
                float Y;
                // PDF page numbers start at 1, so the loop runs from 1 to Paginas inclusive.
                for (int Pag = 1; Pag <= Paginas; Pag++)
                {
                    //sizes of mediabox, cropbox
                    var Mediabox = Lector.GetPageSize(Pag);

                    // Corner positions are computed against the crop box, which is the visible
                    // area. The media box is used only in the rotation offsets below.
                    var CropBox = Lector.GetCropBox(Pag);

                    //obtenemos el objeto que nos permite escribir sobre el texto actual
                    var Contenido =
                    Sellador.GetOverContent(Pag);

                    //establecemos el tipo de página (vertical, horizontal,...)

                    int Rotacion = Lector.GetPageRotation(Pag) % 360;

                    float PageHeight;
                    float PageWidth;
                    // For a page rotated 90 or 270 degrees the viewer shows the crop box sideways,
                    // so the visible width is the crop height. For example, a 595x842 crop box
                    // rotated 90 gives PageWidth 842 and PageHeight 595. The % 360 turns 360 into
                    // 0 and 450 into 90. Angles that are not multiples of 90 also fall to default
                    // here.
                    switch (Rotacion)
                    {
                        case 0:
                        case 180:
                            PageWidth = CropBox.Width;
                            PageHeight = CropBox.Height;
                            break;
                        default:
                            PageWidth = CropBox.Height;
                            PageHeight = CropBox.Width;
                            break;
                    }

                    //calculamos en qué posición ponemos la firma

                    switch (Esquina)
                    {
                        // Margins are converted from millimetres to points (1 mm is about 2.835
                        // pt). Example for INFERIOR_DERECHA on a 595-pt-wide page with w=100 and
                        // MargenX=10: X = 595 - 100 - 28.35 = 466.65 and Y = 28.35. Subtracting w
                        // or h for the right and top corners keeps the whole seal inside the
                        // margin.
                        case Esquinas.INFERIOR_IZQUIERDA:
                            X = Utilities.MillimetersToPoints(MargenX);
                            Y = Utilities.MillimetersToPoints(MargenY);
                            break;
                        case Esquinas.INFERIOR_DERECHA:
                            X = PageWidth - w - Utilities.MillimetersToPoints(MargenX);
                            Y = Utilities.MillimetersToPoints(MargenY);
                            break;
                        case Esquinas.SUPERIOR_IZQUIERDA:
                            X = Utilities.MillimetersToPoints(MargenX);
                            Y = PageHeight - h - Utilities.MillimetersToPoints(MargenY);
                            break;
                        case Esquinas.SUPERIOR_DERECHA:
                            X = PageWidth - w - Utilities.MillimetersToPoints(MargenX);
                            Y = PageHeight - h - Utilities.MillimetersToPoints(MargenY);
                            break;
                        // Reached only for a value outside the named corners (for example, a cast
                        // int). It puts the seal at the crop-box origin.
                        default:
                            X = 0;
                            Y = 0;
                            break;
                    }

                    //transform the matrix according to the page orientation
                    float tX;
                    float tY;
                    switch (Rotacion)
                    {
                        // An unrotated page adds the crop box's lower-left offset. For example, a
                        // crop box starting at (20,30) moves the seal 20 pt right and 30 pt up.
                        case 0:
                            //vertical
                            tX = X + CropBox.Left;
                            tY = Y + CropBox.Bottom;
                            break;
                        // For 90 degrees, tX is offset by CropBox.Bottom, and tY by the gap
                        // between the crop box's right edge and the media box width plus the media
                        // box bottom.
                        case 90:
                            //horizontal -90
                            tX = X + CropBox.Bottom;
                            tY = Y + (Mediabox.Width - CropBox.Right) + Mediabox.Bottom;
                            break;
                        // For 180 degrees, both offsets come from the media box minus the crop
                        // box's right and top edges, plus the media box's left and bottom.
                        case 180:
                            //vertical 180
                            tX = X + (Mediabox.Width - CropBox.Right) + Mediabox.Left;
                            tY = Y + (Mediabox.Height - CropBox.Top) + Mediabox.Bottom;
                            break;
                        case 270:
                            //horizontal 90
                            tX = X + (Mediabox.Height - CropBox.Top) + Mediabox.Left;
                            tY = Y + CropBox.Left;
                            break;
                        // Angles that are not multiples of 90 place the seal at the page origin
                        // and ignore X and Y entirely.
                        default:
                            tX = 0;
                            tY = 0;
                            break;
                    }

                    // The seal goes on every page unless SoloPrimeraPagina is set, in which case
                    // only page 1 gets it.
                    if (SoloPrimeraPagina == false || Pag == 1)
                    {
                        //establecemos la poisición y tamaño del sello
                        switch (Organo)
                        {
                            // ScalePercent sizes the image relative to its own dimensions, so
                            // calling it again on every page produces the same size each time.
                            case "BELTERIA":
                                //establecemos la poisición y tamaño del sello
                                sello.ScalePercent(25f);
                                break;
                            case "CD":
                                sello.ScalePercent(34f);
                                break;
                        }

                        // The seal's lower-left corner sits at (tX,tY), and every piece of seal
                        // text below is positioned relative to that point.
                        sello.SetAbsolutePosition(tX, tY);
                        //incorporamos la imagen a la superposición
                        Contenido.AddImage(sello);

                        //ponemos el texto
                        //guardamos el estado grafico
                        Contenido.SaveState();

                        // Each BeginText/EndText block sits inside its own SaveState/RestoreState
                        // pair. This way the opacity and fill colour revert before the next
                        // element, and the text object opens and closes at a single graphics-state
                        // level.
                        Contenido.SetGState(transparencia);

                        //establecemos el color del texto a escribir y la fuente
                        Contenido.SetColorFill(color);

                        //indicamos que se va a escribir el texto
                        Contenido.BeginText();

                        switch (Organo)
                        {
                            case "BELTERIA":
                                //número de registro de entrada
                                Contenido.SetFontAndSize(FuenteNegrita, 11);
                                // GetEffectiveStringWidth measures with the font and size just
                                // set, so it has to follow SetFontAndSize. (w - wp)/2 centres the
                                // number across the seal: with w=100 and a 60-pt-wide number, the
                                // text starts at tX+20 with its baseline 11 pt above the seal's
                                // bottom edge.
                                var wp = Contenido.GetEffectiveStringWidth(NumeroRegistro, true);
                                Contenido.ShowTextAligned(
                                 Element.ALIGN_LEFT,
                                 NumeroRegistro,
                                 tX + (w - wp) / 2,
                                 tY + 11, 0);
                                break;
                            case "CD":
                                //número de registro de entrada
                                Contenido.SetFontAndSize(FuenteNegrita, 9.5f);
                                // For CD the seal is treated as two halves, and the number is
                                // centred in the left half after a 2-pt shift. With w=120 and
                                // wp1=40, the text starts at tX+2+10 = tX+12, on a baseline at
                                // tY+7.
                                var wp1 = Contenido.GetEffectiveStringWidth(NumeroRegistro, true);
                                Contenido.ShowTextAligned(
                                 Element.ALIGN_LEFT,
                                 NumeroRegistro,
                                 tX + 2 + (w / 2 - wp1) / 2,
                                 tY + 7, 0);
                                break;
                        }


                        //escribimos el texto de finalizacion
                        Contenido.EndText();

                        //restauramos el estado grafico
                        Contenido.RestoreState();

                        //Si no es la primera vez se devolucionó anotamos el original
                        if (!string.IsNullOrEmpty(NumeroRegistroOriginal))
                        {
                            // NumeroRegistroOriginal now holds the text built at the start. For
                            // example, "123" becomes "(Modifica a Nº 123 Fecha: " followed by
                            // FechaRegistroOriginal as dd/MM/yyyy and ")". It is drawn in 7-pt
                            // oblique, 18 pt below the seal's bottom edge; for BELTERIA it starts
                            // 30 pt left of the seal, for CD flush with it.
                            Contenido.SaveState();

                            Contenido.SetGState(transparencia);

                            Contenido.SetColorFill(color);
                            Contenido.BeginText();
                            Contenido.SetFontAndSize(FuenteCursiva, 7);
                            switch (Organo)
                            {
                                case "BELTERIA":
                                    Contenido.SetFontAndSize(FuenteCursiva, 7);
                                    Contenido.ShowTextAligned(
                                          Element.ALIGN_LEFT,
                                          NumeroRegistroOriginal,
                                          tX - 30,
                                          tY - 18, 0);
                                    break;
                                case "CD":
                                    Contenido.SetFontAndSize(FuenteCursiva, 7);
                                    Contenido.ShowTextAligned(
                                          Element.ALIGN_LEFT,
                                          NumeroRegistroOriginal,
                                          tX,
                                          tY - 18, 0);
                                    break;
                            }

                            //escribimos el texto de finalizacion
                            Contenido.EndText();

                            //restauramos el estado grafico
                            Contenido.RestoreState();
                        }

                        Contenido.SaveState();

                        Contenido.SetGState(transparencia);

                        Contenido.SetColorFill(color);
                        Contenido.BeginText();


                        //fecha
                        switch (Organo)
                        {
                            case "BELTERIA":
                                Contenido.SetFontAndSize(FuenteNegrita, 11);
                                // The BELTERIA date is centred like the number but 45 pt above the
                                // seal's bottom edge, so the number and the date are stacked
                                // inside the seal.
                                var wp1 = Contenido.GetEffectiveStringWidth(fec, true);


                                Contenido.ShowTextAligned(
                                  Element.ALIGN_LEFT,
                                 fec,
                                 tX + (w - wp1) / 2,
                                 tY + 45, 0);
                                break;
                            case "CD":
                                Contenido.SetFontAndSize(FuenteNegrita, 9.5f);
                                var wp2 = Contenido.GetEffectiveStringWidth(fec, true);


                                // The CD date is centred in the right half. It starts at tX + w/2
                                // + 2 plus half the leftover space: with w=120 and a 50-pt-wide
                                // date, that is tX+62+5 = tX+67, on the same baseline as the
                                // number.
                                Contenido.ShowTextAligned(
                                  Element.ALIGN_LEFT,
                                 fec,
                                 tX + w / 2 + 2 + (w / 2 - wp2) / 2,
                                 tY + 7, 0);
                                break;
                        }


                        //escribimos el texto de finalizacion
                        Contenido.EndText();

                        //restauramos el estado grafico
                        Contenido.RestoreState();
                    }

                    // When every page is stamped, each page gets "Página n de N". When only the
                    // first page is stamped, page 1 gets "Nº Páginas Totales: N" instead, and the
                    // other pages get no counter.
                    if (SoloPrimeraPagina == false)
                    {
                        //ponemos el texto de la página actual y el total de páginas
                        //guardamos el estado grafico
                        Contenido.SaveState();

                        Contenido.SetGState(transparencia);
                        Contenido.SetColorFill(color);
                        Contenido.BeginText();
                        //número de peáginas;
                        var sno = "Página " + Pag.ToString() + " de " + Paginas.ToString();

                        switch (Organo)
                        {
                            case "BELTERIA":
                                Contenido.SetFontAndSize(FuenteNormal, 8);
                                var wp1 = Contenido.GetEffectiveStringWidth(sno, true);

                                // The counter is right-aligned by hand so that it ends at tX+100,
                                // whatever w is. For example, a 40-pt-wide string starts at tX+60.
                                // It sits 10 pt below the seal, above the prior-registration note
                                // at 18 pt below.
                                Contenido.ShowTextAligned(
                                    Element.ALIGN_LEFT,
                                    sno,
                                    tX + 100 - wp1,
                                    tY - 10, 0);
                                break;
                            case "CD":
                                Contenido.SetFontAndSize(FuenteNormal, 8);
                                // For CD the counter starts at the seal's left edge, and its width
                                // is not measured.
                                Contenido.ShowTextAligned(
                                    Element.ALIGN_LEFT,
                                    sno,
                                    tX,
                                    tY - 10, 0);
                                break;
                        }




                        //escribimos el texto de finalizacion
                        Contenido.EndText();

                        //restauramos el estado grafico
                        Contenido.RestoreState();
                    }
                    else
                    {
                        if (Pag == 1)
                        {
                            //ponemos el texto de la página actual y el total de páginas
                            //guardamos el estado grafico
                            Contenido.SaveState();

                            Contenido.SetGState(transparencia);
                            Contenido.SetColorFill(color);
                            Contenido.BeginText();
                            //número de peáginas;
                            var sno = "Nº Páginas Totales: " + Paginas.ToString();

                            // The total-pages line uses the same position rules as the per-page
                            // counter above.
                            switch (Organo)
                            {
                                case "BELTERIA":
                                    Contenido.SetFontAndSize(FuenteNormal, 8);
                                    var wp1 = Contenido.GetEffectiveStringWidth(sno, true);

                                    Contenido.ShowTextAligned(
                                        Element.ALIGN_LEFT,
                                        sno,
                                        tX + 100 - wp1,
                                        tY - 10, 0);
                                    break;
                                case "CD":
                                    Contenido.SetFontAndSize(FuenteNormal, 8);
                                    Contenido.ShowTextAligned(
                                        Element.ALIGN_LEFT,
                                        sno,
                                        tX,
                                        tY - 10, 0);
                                    break;
                            }



                            //escribimos el texto de finalizacion
                            Contenido.EndText();

                            //restauramos el estado grafico
                            Contenido.RestoreState();
                        }
                    }

                    // The footer is drawn on every page whenever AvisoLegalPieFirma is non-empty,
                    // regardless of SoloPrimeraPagina. Its coordinates are fixed page points, not
                    // shifted by the crop box or rotation as the seal is. From top to bottom:
                    // notice at y=70, date and verification text at y=60, signer header at y=50,
                    // one signer row every 10 pt below that, image at y=15, address at y=6.
                    if (!string.IsNullOrEmpty(AvisoLegalPieFirma))
                    {
                        //obtenemos la imagen de piers
                        Image piers = Image.GetInstance(My.Resources.Resources.piers);
                        // XIm centres the image at its 75% drawn size. On a 595-pt page a
                        // 600-pt-wide image is drawn 450 pt wide, so XIm = (595-450)/2 = 72.5. XIm
                        // also anchors the three signer columns at +5, +110 and +330. The image is
                        // loaded again from resources on every page.
                        double XIm = (PageWidth - (piers.Width * 0.75)) / 2;
                        var colorPie = BaseColor.Black;

                        //establecemos la poisición y tamaño de piers
                        piers.ScalePercent(75f);
                        piers.SetAbsolutePosition((float)XIm, 15f);
                        //incorporamos la imagen a la superposición
                        Contenido.AddImage(piers);

                        //ponemos el texto del aviso legal

                        Contenido.SaveState();
                        Contenido.SetGState(transparencia);
                        Contenido.SetColorFill(colorPie);
                        Contenido.BeginText();
                        Contenido.SetFontAndSize(FuenteCursiva, 7);
                        // The notice is centred across the visible width, using its width as
                        // measured in 7-pt oblique.
                        var wav1 = Contenido.GetEffectiveStringWidth(AvisoLegalPieFirma, true);
                        Contenido.ShowTextAligned(
                                Element.ALIGN_LEFT,
                                AvisoLegalPieFirma,
                                (PageWidth - wav1) / 2, 70, 0);
                        //escribimos el texto de finalizacion
                        Contenido.EndText();
                        //restauramos el estado grafico
                        Contenido.RestoreState();

                        //ponemos el texto del fecha

                        Contenido.SaveState();
                        Contenido.SetGState(transparencia);
                        Contenido.SetColorFill(colorPie);
                        Contenido.BeginText();
                        Contenido.SetFontAndSize(FuenteNormal, 7);
                        // The footer date and the verification text are drawn left-aligned at
                        // fixed x positions of 45 and 150 on a shared baseline, and neither is
                        // measured.
                        Contenido.ShowTextAligned(
                            Element.ALIGN_LEFT,
                            FechaPieFirma,
                            45, 60, 0);
                        //escribimos el texto de finalizacion
                        Contenido.EndText();
                        //restauramos el estado grafico
                        Contenido.RestoreState();

                        //ponemos el texto de verificación

                        Contenido.SaveState();
                        Contenido.SetGState(transparencia);
                        Contenido.SetColorFill(colorPie);
                        Contenido.BeginText();
                        Contenido.SetFontAndSize(FuenteCursiva, 7);
                        Contenido.ShowTextAligned(
                                Element.ALIGN_LEFT,
                                TextoVerificacionFirma,
                                150, 60, 0);
                        //escribimos el texto de finalizacion
                        Contenido.EndText();
                        //restauramos el estado grafico
                        Contenido.RestoreState();


                        //ponemos los firmantes

                        var cont = 0;

                        //Cabecera firmantes
                        Contenido.SaveState();

                        Contenido.SetGState(transparencia);
                        Contenido.SetColorFill(colorPie);
                        Contenido.BeginText();
                        Contenido.SetFontAndSize(FuenteNormal, 7);
                        // The column headers CARGO, NOMBRE and CERTID label the Role, Person and
                        // Cert parts of each signer entry.
                        Contenido.ShowTextAligned(
                                        Element.ALIGN_LEFT,
                                        "CARGO",
                                        (float)(XIm + 5),
                                        50, 0);
                        Contenido.ShowTextAligned(
                                        Element.ALIGN_LEFT,
                                        "NOMBRE",
                                        (float)(XIm + 110),
                                        50, 0);
                        Contenido.ShowTextAligned(
                                        Element.ALIGN_LEFT,
                                        "CERTID",
                                        (float)(XIm + 330),
                                        50, 0);

                        //escribimos el texto de finalizacion
                        Contenido.EndText();
                        //restauramos el estado grafico
                        Contenido.RestoreState();
                        // cont starts at 0 and is increased before each row is drawn, so the first
                        // signer's baseline is at y=40, the second at y=30 and the fifth at y=0.
                        foreach (string firmante in FirmantesPieFirma)
                        {
                            cont = cont + 1;

                            Contenido.SaveState();

                            Contenido.SetGState(transparencia);
                            Contenido.SetColorFill(colorPie);
                            Contenido.BeginText();
                            Contenido.SetFontAndSize(FuenteAvisoLegalPieFirma, 7);

                            // Each entry has the form "Person|Role|Cert". The first part goes
                            // under NOMBRE, the second under CARGO and the third under CERTID.
                            // Extra parts are ignored, and an entry with fewer than three parts
                            // throws IndexOutOfRangeException.
                            string Person = firmante.Split('|')[0];
                            string Role = firmante.Split('|')[1];
                            string Cert = firmante.Split('|')[2];

                            Contenido.ShowTextAligned(
                                           Element.ALIGN_LEFT,
                                           Role,
                                           (float)(XIm + 5),
                                           50 - (10 * cont), 0);
                            Contenido.ShowTextAligned(
                                            Element.ALIGN_LEFT,
                                            Person,
                                            (float)(XIm + 110),
                                            50 - (10 * cont), 0);

                            Contenido.ShowTextAligned(
                                            Element.ALIGN_LEFT,
                                            Cert,
                                            (float)(XIm + 330),
                                            50 - (10 * cont), 0);

                            //escribimos el texto de finalizacion
                            Contenido.EndText();
                            //restauramos el estado grafico
                            Contenido.RestoreState();
                        }

                        //ponemos la dirección
                        Contenido.SaveState();
                        Contenido.SetGState(transparencia);
                        Contenido.SetColorFill(colorPie);
                        Contenido.BeginText();
                        Contenido.SetFontAndSize(FuenteCursiva, 7);
                        // The address is centred on the visible width at y=6, the lowest footer
                        // line, below the image placed at y=15.
                        var wdir = Contenido.GetEffectiveStringWidth(Direccion, true);
                        Contenido.ShowTextAligned(
                                Element.ALIGN_LEFT,
                                Direccion,
                                (PageWidth - wdir) / 2, 6, 0);
                        //escribimos el texto de finalizacion
                        Contenido.EndText();
                        //restauramos el estado grafico
                        Contenido.RestoreState();
                    }
                }


                //cerramos el sellador y el lector
                Sellador.Close();
                // The stamper is closed first because closing it writes the output, and it still
                // reads from the reader while doing so. It was opened in append mode with '\0',
                // which keeps the source's PDF version. Closing the reader afterwards releases the
                // source file.
                Lector.Close();
                Lector.Dispose();
            }
            catch (Exception ex)
            {
                // On failure the reader and the destination are released, and the incomplete
                // destination file is deleted.
                Lector?.Close();
                // Destino is assigned while the stamper's arguments are evaluated, so it is
                // already set even if the stamper's constructor throws. It is disposed before
                // File.Delete so the file handle is released first. If the failure happened while
                // reading the source, Destino is still null and no file is deleted.
                if (Destino != null)
                {
                    Destino.Dispose();
                    File.Delete(FicheroDestino);
                }

                // Rethrows as a plain Exception whose message carries the original message and
                // stack trace, with the original kept as InnerException. Callers can therefore no
                // longer catch the error by its original type.
                throw new Exception(ex.Message + "\r\n" + ex.StackTrace, ex);
            }

        }
    }
}
