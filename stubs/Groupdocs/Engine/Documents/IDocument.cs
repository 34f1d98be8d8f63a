// Stand-in for the platform's Groupdocs.Engine.Documents document engine: conversion through the
// Aspose stand-ins.
using System;
using System.IO;
using System.Linq;
using System.Text;
using Groupdocs.Common;

namespace Groupdocs.Engine.Documents
{
    /// <summary>
    /// A loaded document that can be saved in another format.
    /// </summary>
    public interface IDocument : IProgressNotifier
    {
        /// <summary>
        /// Saves the document into a stream.
        /// </summary>
        void SaveAs(Stream stream, FileType type, object options);

        /// <summary>
        /// Saves the document to a file.
        /// </summary>
        void SaveAs(string path, FileType type, object options);
    }

    /// <summary>
    /// Loads documents.
    /// </summary>
    public static class DocumentsFactory
    {
        /// <summary>
        /// Loads a document, finding its format from the content.
        /// </summary>
        public static IDocument CreateDocument(Stream stream)
        {
            byte[] content = ReadAll(stream);
            string text = Encoding.ASCII.GetString(content, 0, Math.Min(content.Length, 4096));
            FileType type = text.StartsWith("%PDF") ? FileType.PDF
                : !text.StartsWith("PK") ? (text.TrimStart('\uFEFF', '?', ' ', '\r', '\n', '\t').StartsWith("<") ? FileType.HTML : FileType.TXT)
                : text.Contains("word/") ? FileType.DOCX : text.Contains("ppt/") ? FileType.PPTX : FileType.XLSX;
            return new ConvertibleDocument(content, type);
        }

        /// <summary>
        /// Loads a document of a known format; the stream is read completely.
        /// </summary>
        public static IDocument CreateDocument(Stream stream, string path, FileType type)
        {
            return new ConvertibleDocument(ReadAll(stream), type);
        }

        private static byte[] ReadAll(Stream stream)
        {
            var memory = new MemoryStream();
            stream.CopyTo(memory);
            return memory.ToArray();
        }

        /// <summary>
        /// A document held as its bytes, converted step by step when saved: Word documents, text and
        /// HTML to DOCX or PDF, presentations to PDF, PDF to HTML or DOCX.
        /// </summary>
        private sealed class ConvertibleDocument : IDocument
        {
            private static readonly FileType[] s_words =
            {
                FileType.DOC, FileType.DOCM, FileType.DOCX, FileType.DOT, FileType.DOTM, FileType.DOTX, FileType.RTF,
                FileType.ODT, FileType.OTT, FileType.TXT, FileType.WPD, FileType.HTML
            };

            private readonly byte[] content;
            private readonly FileType type;

            public ConvertibleDocument(byte[] content, FileType type)
            {
                this.content = content;
                this.type = type;
            }

            public event ProgressDelegate Progress;

            public void SaveAs(Stream stream, FileType target, object options)
            {
                byte[] bytes = content;
                for (FileType current = type; current != target;)
                {
                    var input = new MemoryStream(bytes);
                    var output = new MemoryStream();
                    if (s_words.Contains(current))
                    {
                        current = target == FileType.DOCX ? FileType.DOCX : FileType.PDF;
                        var document = new Aspose.Words.Document(input);
                        if (current == FileType.DOCX)
                        {
                            document.Save(output, Aspose.Words.SaveFormat.Docx);
                        }
                        else
                        {
                            document.Save(output, new Aspose.Words.Saving.PdfSaveOptions());
                        }
                    }
                    else if (current == FileType.PDF && target == FileType.HTML)
                    {
                        current = target;
                        new Aspose.Pdf.Document(input).Save(output, Aspose.Pdf.SaveFormat.Html);
                    }
                    else if (current == FileType.PDF && target == FileType.DOCX)
                    {
                        current = target;
                        string file = Path.GetTempFileName();
                        new Aspose.Pdf.Document(input).Save(file, new Aspose.Pdf.DocSaveOptions { Format = Aspose.Pdf.DocSaveOptions.DocFormat.DocX });
                        byte[] docx = File.ReadAllBytes(file);
                        output.Write(docx, 0, docx.Length);
                        File.Delete(file);
                    }
                    else if (current == FileType.PPT || current == FileType.PPTX || current == FileType.ODP)
                    {
                        current = FileType.PDF;
                        new Aspose.Slides.Presentation(input).Save(output, Aspose.Slides.Export.SaveFormat.Pdf);
                    }
                    else
                    {
                        throw new NotSupportedException(string.Format("Cannot convert {0} to {1}", current, target));
                    }

                    bytes = output.ToArray();
                }

                stream.Write(bytes, 0, bytes.Length);
                if (Progress != null)
                {
                    Progress(100M);
                }
            }

            public void SaveAs(string path, FileType target, object options)
            {
                using (FileStream stream = File.Create(path))
                {
                    SaveAs(stream, target, options);
                }
            }
        }
    }
}
