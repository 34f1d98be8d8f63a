<%@ Application Language="C#" %>
<script runat="server">
    // The library registers its routes and bundles itself (PreApplicationStartMethod).
    void Application_Start(object sender, EventArgs e)
    {
        // PLATFORM STAND-INS: their registration (a static call in stubs/) goes here.
    }
</script>
