<%@ Application Language="C#" %>
<script runat="server">
    // The library registers its routes and bundles itself (PreApplicationStartMethod).
    void Application_Start(object sender, EventArgs e)
    {
        // The platform stand-ins over the storage folder, with a user owning the sample documents.
        string storage = Server.MapPath("~/storage");
        var store = Groupdocs.Data.PlatformStore.Register(storage);
        var user = store.AddUser();
        var documents = new System.Collections.Generic.Dictionary<string, string>();
        foreach (string file in System.IO.Directory.GetFiles(storage))
        {
            if (!System.IO.Path.GetFileName(file).StartsWith("."))
            {
                documents[System.IO.Path.GetFileName(file)] = store.AddDocument(user, file).Guid;
            }
        }

        // A persisted comparison of the two text samples, for the service's changes and update_changes.
        var context = Groupdocs.Comparison.ComparisonContextFactory.Create(new Groupdocs.Storage.LocalFileStorage(storage, user.Id.ToString()),
            "sample", user.Id, documents["source.txt"], documents["target.txt"]);
        Groupdocs.Comparison.ComparisonApiFacade.Compare(context);
        Groupdocs.Comparison.ComparisonApiFacade.PersistComparisonResult(context);
    }
</script>
