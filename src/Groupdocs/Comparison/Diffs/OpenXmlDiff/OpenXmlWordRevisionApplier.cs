using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;

namespace Groupdocs.Comparison.Diffs.OpenXmlDiff
{
    /// <summary>
    /// Replaces comparison markup in a Word package with native tracked changes. Each marked
    /// paragraph, run, table row or cell becomes an insertion or deletion, and revision bookmarks
    /// are cleared.
    /// </summary>
    public class OpenXmlWordRevisionApplier
    {
        /// <summary>
        /// Process document stream.
        /// </summary>
        /// <param name="stream">document stream.</param>
        public static void Process(Stream stream)
        {
            // Opened for editing with AutoSave, so every edit below is written back into the
            // stream when the using block disposes the document. The stream must be writable.
            using (WordprocessingDocument wDoc = WordprocessingDocument.Open(stream, true, new OpenSettings() { AutoSave = true }))
            {
                //MainDocumentPart with text.
                OpenXmlCompositeElement part = wDoc.MainDocumentPart.Document.Body;

                RemoveBookmarks(part);
                ApplyRevisions(part);
               
                // Comments, footnotes, endnotes, footers and headers get the same two passes as
                // the body. Parts that are absent are skipped.
                if (wDoc.MainDocumentPart.WordprocessingCommentsPart != null)
                {
                    Comments comments = wDoc.MainDocumentPart.WordprocessingCommentsPart.Comments;
                    RemoveBookmarks(comments);
                    ApplyRevisions(comments);
                }
               
                if (wDoc.MainDocumentPart.FootnotesPart != null)
                {
                    Footnotes footnotes = wDoc.MainDocumentPart.FootnotesPart.Footnotes;
                    RemoveBookmarks(footnotes);
                    ApplyRevisions(footnotes);
                }

                if (wDoc.MainDocumentPart.EndnotesPart != null)
                {
                    Endnotes endnotes = wDoc.MainDocumentPart.EndnotesPart.Endnotes;
                    RemoveBookmarks(endnotes);
                    ApplyRevisions(endnotes);
                }

                if (wDoc.MainDocumentPart.FooterParts != null)
                {
                    foreach (var footerPart in wDoc.MainDocumentPart.FooterParts)
                    {
                        RemoveBookmarks(footerPart.Footer);
                        ApplyRevisions(footerPart.Footer);
                    }
                }

                if (wDoc.MainDocumentPart.HeaderParts != null)
                {
                    foreach (var headerPart in wDoc.MainDocumentPart.HeaderParts)
                    {
                        RemoveBookmarks(headerPart.Header);
                        ApplyRevisions(headerPart.Header);
                    }
                }
            }
        }

        /// <summary>
        /// Removes bookmarks from document part.
        /// </summary>
        /// <param name="part">Part of document.</param>
        private static void RemoveBookmarks(OpenXmlCompositeElement part)
        {
            var docBookmarks = part.Descendants<BookmarkStart>();

            //Collect ids of revision bookmarks
            var toRemove = new List<string>();
            // Only bookmarks whose name starts with GroupDocsRevision are matched. A null Name
            // throws here.
            docBookmarks.Where(a => a.Name.Value.StartsWith("GroupDocsRevision")).ToList().ForEach(b =>
            {
                toRemove.Add(b.Id.Value);
                b.Remove();
            });

            //Remove bookmarks end
            var toRemoveBookmark = part.Descendants<BookmarkEnd>().Where(k => toRemove.Contains(k.Id.Value)).ToList();
            // Removal works by Id: the matched starts are removed above, and the BookmarkEnd
            // elements sharing an Id with them here.
            toRemoveBookmark.ForEach(b2 => b2.Remove());

        }

        /// <summary>
        /// Apply revisions for CustomXmlElements.
        /// </summary>
        /// <param name="part">Part of document.</param>
        private static void ApplyRevisions(OpenXmlCompositeElement part)
        {
            // This first scan only finds the highest change index. Elements are queried again for
            // each index below.
            var diffNodes = part.Descendants<CustomXmlElement>().ToList();
            if (diffNodes.Count == 0)
            {
                return;
            }

            // Every marker must carry the change index property, or GetValueOfAttribute throws.
            var maxLevel = diffNodes.Max(a => Convert.ToInt32(GetValueOfAttribute(a, StringTable.asf(1286927129))));
            
            // Change indexes run from 0 upward and the tree is queried again on every pass.
            // Replacing an outer element inserts a clone of its content, so nested markers
            // collected earlier would be detached originals rather than the ones in the document.
            for (int level = 0; level <= maxLevel; level++)
            {
                var customXmlElements = part.Descendants<CustomXmlElement>()
                               .Where(a => Convert.ToInt32(GetValueOfAttribute(a, StringTable.asf(1286927129))) == level)
                               .ToList();

                foreach (var element in customXmlElements)
                {
                    // The revision Id written on the change is its change index, so markups that
                    // share an index share an Id.
                    var revisionId = GetValueOfAttribute(element, StringTable.asf(1286927129));
                    var opType = GetValueOfAttribute(element, StringTable.asf(1286927056));
                    var author = GetValueOfAttribute(element, StringTable.asf(1286927045));
                    var date = GetValueOfAttribute(element, StringTable.asf(1286927160));

                    var parent = element.Parent;

                    OpenXmlElement newRevision = null;
                    // The wrapped content is the last child. If that is the properties element,
                    // nothing is wrapped and the marker is only removed.
                    Type elementType = element.LastChild.GetType();
                    if (elementType != typeof(CustomXmlProperties))
                    {
                        // A clone is needed because the original is still attached, and the SDK
                        // refuses to insert an element that already belongs to a tree.
                        newRevision = element.LastChild.CloneNode(true);

                        if (elementType == typeof(Paragraph))
                        {
                            newRevision = ConvertParagraphToRevision(newRevision, opType, revisionId, author, date);
                        }
                        else if (elementType == typeof(Run))
                        {
                            newRevision = ConvertRunToRevision(newRevision, opType, revisionId, author, date);
                        }
                        else if (elementType == typeof(TableRow))
                        {
                            newRevision = ConvertTableRowToRevision(newRevision, opType, revisionId, author, date);
                        }
                        else if (elementType == typeof(TableCell))
                        {
                            newRevision = ConvertTableCellToRevision(newRevision,opType, revisionId, author, date);
                        }

                        // Content of any other type is inserted unchanged. Inserting before the
                        // marker and then removing it keeps the content in the same position.
                        parent.InsertBefore(newRevision, element);
                    }

                    element.Remove();
                }

            }

        }

        /// <summary>
        /// Replaces nested CustomXmlElements by their content.
        /// </summary>
        /// <param name="element">OpenXml element.</param>
        private static void UnwrapCustomXmlElements(OpenXmlElement element)
        {
            // Snapshot taken before the tree is changed. Each marker keeps only its last child, so
            // its properties are dropped.
            var customXmlElements = element.Descendants<CustomXmlElement>().ToList();
            customXmlElements.ForEach(customXml =>
            {
                var content = customXml.LastChild.CloneNode(true);
                var parent = customXml.Parent;
                parent.InsertBefore(content, customXml);
                customXml.Remove();
            });
        }

        /// <summary>
        /// Convert run to revision.
        /// </summary>
        /// <param name="element">OpenXml element.</param>
        /// <param name="type">Type of revision.</param>
        /// <param name="revisionId">Revisin Id.</param>
        /// <param name="author">Author name.</param>
        /// <param name="date">Date of revision.</param>
        /// <returns>Run object.</returns>
        private static OpenXmlElement ConvertRunToRevision(OpenXmlElement element, string type, string revisionId, string author, string date)
        {
            var run = (Run)element;

            // Matching ignores case. Any other type returns the element unchanged, and a null type
            // throws. The same holds in every converter.
            switch (type.ToLower())
            {
                case "inserted":
                    // DateTime.Parse uses the current culture and throws FormatException on an
                    // unparsable date.
                    return new InsertedRun(run)
                    {
                        Id = revisionId,
                        Author = author,
                        Date = DateTimeValue.FromDateTime(DateTime.Parse(date))
                    };
                case "deleted":
                    // ToList materialises the texts before ReplaceChild edits the run's children.
                    // Only direct Text children are converted; a deleted run must hold DeletedText
                    // instead.
                    var texts = run.Descendants<Text>().ToList().Where(a => a.Parent == run);
                    foreach (var text in texts)
                    {
                        run.ReplaceChild(new DeletedText(text.Text) { Space = SpaceProcessingModeValues.Preserve }, text);
                    }

                    // The run is a detached clone, so it can be taken as a child of the new
                    // DeletedRun.
                    return new DeletedRun(run) { Id = revisionId, Author = author, Date = DateTimeValue.FromDateTime(DateTime.Parse(date)) };
                default:
                    return run;
            }
        }

        /// <summary>
        /// Convert paragraph to revision.
        /// </summary>
        /// <param name="element">OpenXml element.</param>
        /// <param name="type">Type of revision.</param>
        /// <param name="revisionId">Revisin Id.</param>
        /// <param name="author">Author name.</param>
        /// <param name="date">Date of revision.</param>
        /// <returns>Paragraph object.</returns>
        private static OpenXmlElement ConvertParagraphToRevision(OpenXmlElement element, string type, string revisionId, string author, string date)
        {
            // Nested markers are flattened here without becoming revisions of their own.
            UnwrapCustomXmlElements(element);

            var paragraph = (Paragraph)element;

            switch (type.ToLower())
            {
                case "inserted":
                    Inserted insertedPara = new Inserted()
                    {
                        Id = revisionId,
                        Author = author,
                        Date = DateTimeValue.FromDateTime(DateTime.Parse(date))
                    };
                    if (paragraph.ParagraphProperties == null)
                    {
                        paragraph.ParagraphProperties = new ParagraphProperties();
                    }
                    if (paragraph.ParagraphProperties.ParagraphMarkRunProperties == null)
                    {
                        paragraph.ParagraphProperties.ParagraphMarkRunProperties = new ParagraphMarkRunProperties();
                    }
                    // Only the paragraph mark is flagged. The runs inside the paragraph are left
                    // as they are.
                    paragraph.ParagraphProperties.ParagraphMarkRunProperties.Inserted = insertedPara;
                    return paragraph;
                case "deleted":
                    Deleted deletedPara = new Deleted()
                    {
                        Id = revisionId,
                        Author = author,
                        Date = DateTimeValue.FromDateTime(DateTime.Parse(date))
                    };

                    if (paragraph.ParagraphProperties == null)
                    {
                        paragraph.ParagraphProperties = new ParagraphProperties();
                    }
                    if (paragraph.ParagraphProperties.ParagraphMarkRunProperties == null)
                    {
                        paragraph.ParagraphProperties.ParagraphMarkRunProperties = new ParagraphMarkRunProperties();
                    }
                    paragraph.ParagraphProperties.ParagraphMarkRunProperties.Deleted = deletedPara;
                    return paragraph;
                default:
                    return paragraph;
            }
        }

        /// <summary>
        /// Convert table cell to revision.
        /// </summary>
        /// <param name="element">OpenXml element.</param>
        /// <param name="type">Type of revision.</param>
        /// <param name="revisionId">Revisin Id.</param>
        /// <param name="author">Author name.</param>
        /// <param name="date">Date of revision.</param>
        /// <returns>TableCell object.</returns>
        private static OpenXmlElement ConvertTableCellToRevision(OpenXmlElement element, string type, string revisionId, string author, string date)
        {
            UnwrapCustomXmlElements(element);

            var tableCell = (TableCell)element;
            switch (type.ToLower())
            {
                case "inserted":
                    CellInsertion cellRevisionIns = new CellInsertion()
                    {
                        Id = revisionId,
                        Author = author,
                        Date = DateTimeValue.FromDateTime(DateTime.Parse(date))
                    };
                    if (tableCell.TableCellProperties == null)
                    {
                        tableCell.TableCellProperties = new TableCellProperties();
                    }
                    // Missing properties are created first, so the revision element always has a
                    // container.
                    tableCell.TableCellProperties.AppendChild(cellRevisionIns);
                    
                    return tableCell;
                case "deleted":
                    CellDeletion cellRevisionDel = new CellDeletion()
                    {
                        Id = revisionId,
                        Author = author,
                        Date = DateTimeValue.FromDateTime(DateTime.Parse(date))
                    };
                    if (tableCell.TableCellProperties == null)
                    {
                        tableCell.TableCellProperties = new TableCellProperties();
                    }
                    tableCell.TableCellProperties.AppendChild(cellRevisionDel);

                    return tableCell;
                default:
                    return tableCell;
            }
        }

        /// <summary>
        /// Convert table row to revision.
        /// </summary>
        /// <param name="element">OpenXml element.</param>
        /// <param name="type">Type of revision.</param>
        /// <param name="revisionId">Revisin Id.</param>
        /// <param name="author">Author name.</param>
        /// <param name="date">Date of revision.</param>
        /// <returns>TableRow object.</returns>
        private static OpenXmlElement ConvertTableRowToRevision(OpenXmlElement element, string type, string revisionId, string author, string date)
        {
            UnwrapCustomXmlElements(element);

            var tableRow = (TableRow)element;
            switch (type.ToLower())
            {
                case "inserted":
                    Inserted insertedRow = new Inserted()
                    {
                        Id = revisionId,
                        Author = author,
                        Date = DateTimeValue.FromDateTime(DateTime.Parse(date))
                    };
                    if (tableRow.TableRowProperties == null)
                    {
                        tableRow.TableRowProperties = new TableRowProperties();
                    }
                    // The insertion is recorded on the row properties, so the whole row is tracked
                    // as one change.
                    tableRow.TableRowProperties.AppendChild(insertedRow);

                    return tableRow;
                case "deleted":
                    Deleted deletedRow = new Deleted()
                    {
                        Id = revisionId,
                        Author = author,
                        Date = DateTimeValue.FromDateTime(DateTime.Parse(date))
                    };
                    if (tableRow.TableRowProperties == null)
                    {
                        tableRow.TableRowProperties = new TableRowProperties();
                    }
                    tableRow.TableRowProperties.AppendChild(deletedRow);

                    return tableRow;
                default:
                    return tableRow;
            }
        }

        /// <summary>
        /// Gets value of custom attribute.
        /// </summary>
        /// <param name="element">OpenXml element.</param>
        /// <param name="attribute">Attribute.</param>
        /// <returns>Value as string.</returns>
        private static string GetValueOfAttribute(CustomXmlElement element, string attribute)
        {
            // Returns the val attribute of the property child whose name attribute is the given
            // name; if there is none, First throws InvalidOperationException.
            return element.CustomXmlProperties.ChildElements.Select(a => a.GetAttributes()).Where(
                b => b.Any(c => c.LocalName == "name" && c.Value == attribute)
                ).Select(
                b => b.Where(c => c.LocalName == "val").Select(c => c.Value).First()
                ).First();
        }        
    }
}
