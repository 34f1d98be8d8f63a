using System;
using System.IO;
using Groupdocs.Comparison;
using Groupdocs.Comparison.Common;

/// <summary>
/// Compares the two files named on the command line, prints the progress and the changes, and
/// saves the result (beside the second file, or to the file named third).
/// </summary>
internal static class Program
{
    private static int Main(string[] args)
    {
        if (args.Length < 2)
        {
            Console.Error.WriteLine("usage: Example <source> <target> [result]");
            return 1;
        }
        Context context = ComparisonContextFactory.Create(Path.GetDirectoryName(Path.GetFullPath(args[1])), "example",
            new ComparingDocument(args[0]), new ComparingDocument(args[1]));
        IComparison comparison = ComparisonApiFacade.Compare(context, progress => Console.WriteLine("progress {0:0}%", progress));
        foreach (ChangeInfo change in ComparisonApiFacade.GetChanges(comparison))
        {
            Console.WriteLine("#{0} {1} \"{2}\" page {3} at ({4}, {5})", change.Id, change.Type, change.Text.Trim(),
                change.Page == null ? 0 : change.Page.Id, change.Box.X, change.Box.Y);
        }
        string result = args.Length > 2 ? args[2] : context.OutputFile;
        if (args.Length > 2)
        {
            using (FileStream file = File.Create(result))
            {
                comparison.Save(file);
            }
        }
        Console.WriteLine("result: {0}", result);
        return 0;
    }
}
