using System;
using System.IO;
using System.Linq;
using Groupdocs.Common;
using Groupdocs.Comparison.Operations;

namespace Groupdocs.Comparison.Comparisons
{
    /// <summary>
    /// Compares presentations as Word documents made from their PDF form; the rest is as for Word documents.
    /// </summary>
    internal sealed class SlidesComparison : WordsComparison
    {
        /// <summary>
        /// Creates the comparison of the documents of a context.
        /// </summary>
        public SlidesComparison(AsposeContext context) : base(context)
        {
        }

        /// <summary>
        /// The presentation formats the comparison reads.
        /// </summary>
        public override FileType[] SupportedFormats
        {
            get { return new[] { FileType.PPTX }; }
        }

        /// <summary>
        /// Turns both presentations into DOCX in place: to PDF, through files to DOCX, and back.
        /// </summary>
        protected override IOperation[] GetPreparationOperations()
        {
            return Convert(GetContext().SourcePrepared).Concat(Convert(GetContext().TargetPrepared)).ToArray();
        }

        /// <summary>
        /// The critical operations that turn a presentation's content into DOCX, through two temporary files.
        /// </summary>
        private static IOperation[] Convert(MemoryStream content)
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            PresentationConvertTask convert = new PresentationConvertTask();
            convert.SetContent(content);
            SaveStreamToFileTask save = new SaveStreamToFileTask();
            save.SetContentStream(content);
            save.SetDestinationPath(path + ".pdf");
            PdfToWordTask word = new PdfToWordTask();
            word.SetInputPath(path + ".pdf");
            word.SetOutputPath(path + ".docx");
            LoadFileTask load = new LoadFileTask(path, content);
            OperationBase[] operations = { convert, save, word, load };
            foreach (OperationBase operation in operations)
            {
                operation.SetCritical(true);
            }
            return operations;
        }

        /// <summary>
        /// Replaces a content with the DOCX file made from it and deletes the temporary files.
        /// </summary>
        private sealed class LoadFileTask : OperationBase
        {
            private readonly string _path;
            private readonly MemoryStream _content;

            public LoadFileTask(string path, MemoryStream content)
            {
                _path = path;
                _content = content;
            }

            public override void Execute()
            {
                byte[] docx = File.ReadAllBytes(_path + ".docx");
                _content.SetLength(0);
                _content.Write(docx, 0, docx.Length);
                File.Delete(_path + ".pdf");
                File.Delete(_path + ".docx");
                ReportProgress(100M);
            }
        }
    }
}
