// Stand-in for the platform's viewer engine (Groupdocs.Engine.Viewing): a plain renderer. Each
// document is converted to PDF through the Aspose stand-ins into its folder of the cache; pages are
// read from that PDF (size and text); a page image is a blank PNG of the page's size, a page's HTML
// its text.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Aspose.Pdf.Text;
using Groupdocs.Common;
using Groupdocs.Engine.Documents;
using Groupdocs.Threading;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;

namespace Groupdocs.Engine.Viewing
{
    /// <summary>
    /// The viewer engine over the documents under a storage root, with its rendered files in a
    /// cache folder: per document a folder named by its path holding the PDF, the page order and
    /// rotations (one "source-page rotation" line per shown page), page HTML and page images.
    /// </summary>
    public class EditingService : IEditingService
    {
        private const string PdfName = "document.pdf";
        private const string MapName = "pages.txt";
        private static readonly string PrintableName = Path.Combine("resources", "printable.html");

        private readonly string rootStoragePath;
        private readonly string cachePath;

        #region Construction

        /// <summary>
        /// Initializes the engine with its cache in the storage root.
        /// </summary>
        /// <param name="rootStoragePath">The storage root.</param>
        public EditingService(string rootStoragePath)
            : this(rootStoragePath, rootStoragePath)
        {
        }

        /// <summary>
        /// Initializes the engine.
        /// </summary>
        /// <param name="rootStoragePath">The storage root.</param>
        /// <param name="cachePath">The folder of the rendered files.</param>
        public EditingService(string rootStoragePath, string cachePath)
        {
            this.rootStoragePath = rootStoragePath;
            this.cachePath = cachePath;
        }

        #endregion

        #region IEditingService

        /// <inheritdoc />
        public int GenerateHtmlViaPdf(string path, Func<string, int, int, string[]> createPngFilePaths, string pageImageUrl, string resourceUrl,
            int? firstPage, int? pageCount, bool usePngImages, bool convertWordDocumentsCompletely, bool ignoreDocumentAbsence, bool saveToCustomTempStorage)
        {
            Pages pages = Load(path, ignoreDocumentAbsence);
            if (pages == null)
            {
                return 0;
            }

            foreach (int index in Range(pages, firstPage, pageCount))
            {
                RenderHtml(pages, index);
            }

            WritePrintable(pages);
            return pages.Map.Count;
        }

        /// <inheritdoc />
        public int GeneratePageImages(string path, ViewingOptions options)
        {
            Pages pages = Load(path, options.IgnoreDocumentAbsence);
            if (pages == null)
            {
                return 0;
            }

            foreach (int index in Range(pages, options.FirstPage, options.PageCount))
            {
                RenderImage(pages, index, options.Width, false);
            }

            return pages.Map.Count;
        }

        /// <inheritdoc />
        public string GetPageHtml(string path, int pageIndex)
        {
            return RenderHtml(Load(path, false), pageIndex);
        }

        /// <inheritdoc />
        public string GetDocumentCss(string path)
        {
            return Css(Load(path, false));
        }

        /// <inheritdoc />
        public string GenerateJavaScriptDescription(string path, bool useHtmlBasedEngine, bool imagesWithoutPdf, bool saveToCustomTempStorage)
        {
            Pages pages = Load(path, false);
            IEnumerable<string> described = pages.Map.Select((entry, i) =>
            {
                SizeF size = PageSize(pages, i, true);
                return string.Format(CultureInfo.InvariantCulture, "{{\"number\":{0},\"width\":{1},\"height\":{2},\"rotation\":{3}}}",
                    i + 1, size.Width, size.Height, entry[1]);
            });
            return "{\"pageCount\":" + pages.Map.Count + ",\"pages\":[" + string.Join(",", described) + "]}";
        }

        /// <inheritdoc />
        public byte[] GetResourceForHtml(string documentPath, string resourcePath, bool relativeToOriginal)
        {
            string folder = relativeToOriginal ? Path.GetDirectoryName(SourcePath(documentPath)) : Folder(documentPath);
            string file = Path.GetFullPath(Path.Combine(folder, resourcePath));
            return Inside(file, folder) && File.Exists(file) ? File.ReadAllBytes(file) : null;
        }

        /// <inheritdoc />
        public string GetPathToPdfFile(string path)
        {
            string pdf = Path.Combine(Folder(path), PdfName);
            return File.Exists(pdf) ? pdf : null;
        }

        /// <inheritdoc />
        public string GetPdfWithPrintDialog(string path)
        {
            Pages pages = Load(path, false);
            string print = Path.Combine(pages.Folder, "print.pdf");
            using (new InterProcessLock(print))
            {
                if (!File.Exists(print))
                {
                    PdfDocument pdf = PdfReader.Open(Path.Combine(pages.Folder, PdfName), PdfDocumentOpenMode.Modify);
                    var action = new PdfDictionary(pdf);
                    action.Elements.SetName("/S", "/JavaScript");
                    action.Elements.SetString("/JS", "this.print({bUI:true});");
                    pdf.Internals.Catalog.Elements["/OpenAction"] = action;
                    pdf.Save(print);
                }
            }

            return print;
        }

        /// <inheritdoc />
        public void ReorderPage(string path, int oldPosition, int newPosition)
        {
            ChangeMap(path, pages =>
            {
                int[] entry = pages.Map[oldPosition];
                pages.Map.RemoveAt(oldPosition);
                pages.Map.Insert(newPosition, entry);
            });
        }

        /// <inheritdoc />
        public int RotatePage(string path, int pageIndex, int rotationAmount)
        {
            int rotation = 0;
            ChangeMap(path, pages => rotation = pages.Map[pageIndex][1] = ((pages.Map[pageIndex][1] + rotationAmount) % 360 + 360) % 360);
            return rotation;
        }

        /// <inheritdoc />
        public byte[] GetPageImage(string path, int pageIndex, int? width, bool rotate)
        {
            return File.ReadAllBytes(RenderImage(Load(path, false), pageIndex, width, rotate));
        }

        /// <inheritdoc />
        public string[] GetPageImageUrlsOnThirdPartyStorage(string path, int pageCount, int? quality, int? width, int? height, bool usePdf)
        {
            throw new NotSupportedException("This platform keeps documents in the file system only.");
        }

        #endregion

        #region Rendering

        private string RenderHtml(Pages pages, int index)
        {
            int source = pages.Map[index][0];
            string file = Path.Combine(pages.Folder, "page_" + source + ".html");
            if (!File.Exists(file))
            {
                var absorber = new TextFragmentAbsorber();
                pages.Pdf.Pages[source + 1].Accept(absorber);
                var html = new StringBuilder("<div class=\"page\" id=\"page-" + source + "\">");
                double? line = null;
                foreach (TextFragment fragment in absorber.TextFragments)
                {
                    // A fragment whose middle lies within half its height of the last one's continues its line.
                    double middle = fragment.Rectangle.URY - fragment.Rectangle.Height / 2;
                    html.Append(line == null ? "<p>" : Math.Abs(middle - line.Value) < fragment.Rectangle.Height / 2 ? " " : "</p><p>");
                    html.Append(WebUtility.HtmlEncode(fragment.Text));
                    line = middle;
                }

                File.WriteAllText(file, html.Append(line == null ? "</div>" : "</p></div>").ToString());
            }

            return File.ReadAllText(file);
        }

        private string RenderImage(Pages pages, int index, int? width, bool rotate)
        {
            SizeF size = PageSize(pages, index, rotate);
            int w = width ?? (int)Math.Round(size.Width);
            int h = Math.Max(1, (int)Math.Round(w * size.Height / size.Width));
            string file = Path.Combine(pages.Folder, string.Format("page_{0}_{1}x{2}.png", pages.Map[index][0], w, h));
            using (new InterProcessLock(file))
            {
                if (!File.Exists(file))
                {
                    using (var image = new Bitmap(w, h))
                    {
                        using (Graphics graphics = Graphics.FromImage(image))
                        {
                            graphics.Clear(Color.White);
                        }

                        image.Save(file, ImageFormat.Png);
                    }
                }
            }

            return file;
        }

        private static SizeF PageSize(Pages pages, int index, bool rotate)
        {
            Aspose.Pdf.Page page = pages.Pdf.Pages[pages.Map[index][0] + 1];
            bool turned = page.Rotate == Aspose.Pdf.Rotation.on90 || page.Rotate == Aspose.Pdf.Rotation.on270;
            turned ^= rotate && pages.Map[index][1] % 180 == 90;
            var size = new SizeF((float)page.MediaBox.Width, (float)page.MediaBox.Height);
            return turned ? new SizeF(size.Height, size.Width) : size;
        }

        private static string Css(Pages pages)
        {
            var css = new StringBuilder(".page{position:relative;overflow:hidden;margin:0 auto 10px;background:#fff}");
            for (int i = 0; i < pages.Map.Count; i++)
            {
                SizeF size = PageSize(pages, i, false);
                css.AppendFormat(CultureInfo.InvariantCulture, "#page-{0}{{width:{1}pt;height:{2}pt;transform:rotate({3}deg)}}",
                    pages.Map[i][0], size.Width, size.Height, pages.Map[i][1]);
            }

            return css.ToString();
        }

        private static void WritePrintable(Pages pages)
        {
            var html = new StringBuilder("<style>" + Css(pages) + "</style>");
            foreach (int[] entry in pages.Map)
            {
                string file = Path.Combine(pages.Folder, "page_" + entry[0] + ".html");
                if (File.Exists(file))
                {
                    html.Append(File.ReadAllText(file));
                }
            }

            string printable = Path.Combine(pages.Folder, PrintableName);
            Directory.CreateDirectory(Path.GetDirectoryName(printable));
            File.WriteAllText(printable, html.ToString());
        }

        #endregion

        #region Documents and their cache

        /// <summary>
        /// A document's PDF in the cache, its folder there and its shown pages (source page index
        /// and rotation in degrees).
        /// </summary>
        private sealed class Pages
        {
            public string Folder;
            public Aspose.Pdf.Document Pdf;
            public List<int[]> Map;
        }

        private Pages Load(string path, bool ignoreDocumentAbsence)
        {
            string source = SourcePath(path);
            if (!File.Exists(source))
            {
                if (ignoreDocumentAbsence)
                {
                    return null;
                }

                throw new ViewingException("The document " + path + " does not exist.");
            }

            var pages = new Pages { Folder = Folder(path) };
            string pdf = Path.Combine(pages.Folder, PdfName);
            try
            {
                using (new InterProcessLock(pdf))
                {
                    if (!File.Exists(pdf) || File.GetLastWriteTimeUtc(pdf) < File.GetLastWriteTimeUtc(source))
                    {
                        if (Directory.Exists(pages.Folder))
                        {
                            Directory.Delete(pages.Folder, true);
                        }

                        Directory.CreateDirectory(pages.Folder);
                        using (FileStream input = File.OpenRead(source))
                        {
                            DocumentsFactory.CreateDocument(input, source, TypesMapper.GetFileType(Path.GetExtension(source)))
                                .SaveAs(pdf + ".tmp", FileType.PDF, null);
                        }

                        File.Move(pdf + ".tmp", pdf);
                    }
                }

                pages.Pdf = new Aspose.Pdf.Document(pdf);
            }
            catch (Exception e) when (!(e is ViewingException))
            {
                throw new ViewingException("The document " + path + " cannot be rendered: " + e.Message);
            }

            string map = Path.Combine(pages.Folder, MapName);
            pages.Map = File.Exists(map)
                ? File.ReadAllLines(map).Select(line => line.Split(' ').Select(int.Parse).ToArray()).ToList()
                : Enumerable.Range(0, pages.Pdf.Pages.Count).Select(i => new[] { i, 0 }).ToList();
            return pages;
        }

        private void ChangeMap(string path, Action<Pages> change)
        {
            string map = Path.Combine(Folder(path), MapName);
            using (new InterProcessLock(map))
            {
                Pages pages = Load(path, false);
                change(pages);
                File.WriteAllLines(map, pages.Map.Select(entry => entry[0] + " " + entry[1]));
                WritePrintable(pages);
            }
        }

        private static IEnumerable<int> Range(Pages pages, int? firstPage, int? pageCount)
        {
            int first = firstPage ?? 0;
            return Enumerable.Range(first, Math.Max(0, Math.Min(pages.Map.Count, first + (pageCount ?? pages.Map.Count)) - first));
        }

        private string SourcePath(string path)
        {
            string root = Path.GetFullPath(rootStoragePath.Length == 0 ? "." : rootStoragePath);
            string file = Path.GetFullPath(Path.Combine(root, path ?? string.Empty));
            if (!Inside(file, root))
            {
                throw new ViewingException("The path " + path + " is not a document of the storage.");
            }

            return file;
        }

        private string Folder(string path)
        {
            SourcePath(path);
            return Path.Combine(Path.GetFullPath(cachePath), path);
        }

        private static bool Inside(string file, string folder)
        {
            return file.StartsWith(Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar, StringComparison.Ordinal);
        }

        #endregion
    }
}
