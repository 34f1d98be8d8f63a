<%@ Application Language="C#" %>
<script runat="server">
    // The library registers its routes and bundles itself (PreApplicationStartMethod).
    void Application_Start(object sender, EventArgs e)
    {
        // The platform stand-ins over the storage folder, with a user owning the sample documents.
        string storage = Server.MapPath("~/storage");
        var store = Groupdocs.Data.PlatformStore.Register(storage);
        var user = store.AddUser();
        foreach (string file in System.IO.Directory.GetFiles(storage))
        {
            if (!System.IO.Path.GetFileName(file).StartsWith("."))
            {
                store.AddDocument(user, file);
            }
        }
    }
</script>
