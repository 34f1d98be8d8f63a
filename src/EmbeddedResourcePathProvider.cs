/*
 * Serves virtual paths under "/GroupdocsComparison/{version}" from this assembly's manifest
 * resources and passes every other path to the wrapped default provider. A virtual path becomes a
 * resource name by dropping the versioned prefix, turning slashes into dots and prepending the
 * assembly name plus ".GroupdocsComparison". GetFile opens one resource as a stream. GetDirectory
 * lists the resources whose names start with the mapped prefix. Existence checks report any path
 * under the prefix as present without looking for a matching resource.
 */
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using System.Web.Caching;
using System.Web.Hosting;
using Groupdocs.Web.UI.Comparison;
using Groupdocs.Web.UI.Comparison.InternalHttpHandlers;

sealed class EmbeddedResourcePathProvider : VirtualPathProvider
{
    readonly VirtualPathProvider defaultProvider;

    public EmbeddedResourcePathProvider(VirtualPathProvider defaultProvider)
    {
        this.defaultProvider = defaultProvider;
    }

    public override bool FileExists(string virtualPath)
    {
        // The default provider is consulted only when it is non-null; otherwise a path outside the
        // prefix reports false.
        return this.IsEmbeddedResource(virtualPath) || this.defaultProvider != null && this.defaultProvider.FileExists(virtualPath);
    }

    public override CacheDependency GetCacheDependency(string virtualPath, IEnumerable virtualPathDependencies, DateTime utcStart)
    {
        // Embedded paths return no dependency, so ASP.NET never invalidates cached results for
        // them.
        if (this.IsEmbeddedResource(virtualPath) == false)
        {
            if (this.defaultProvider != null)
            {
                return this.defaultProvider.GetCacheDependency(virtualPath, virtualPathDependencies, utcStart);
            }

            return null;
        }

        return null;
    }

    public override VirtualDirectory GetDirectory(string virtualDir)
    {
        if (this.IsEmbeddedResource(virtualDir) == false)
        {
            return this.defaultProvider.GetDirectory(virtualDir);
        }

        string assemblyName = this.GetCurrentAssemblyName();
        string resourceRootPath = assemblyName + ".GroupdocsComparison";
        string embeddedResourceRootPathWithVersion = string.Format("/GroupdocsComparison/{0}", GroupdocsComparisonSettings.GetVersionNumber());
        // Example: "/GroupdocsComparison/{v}/images" becomes "A.GroupdocsComparison/images" and
        // then "A.GroupdocsComparison.images" for an assembly named A.
        string namespacePath = virtualDir.Replace(embeddedResourceRootPathWithVersion, resourceRootPath).Replace('/', '.');
        var resources = typeof(EmbeddedResourcePathProvider).Assembly.GetManifestResourceNames().Where(t => t.StartsWith(namespacePath)).ToList();
        var filteredResources = resources.Where(t => !t.Contains("have_been_included_the_resource_module_but_not_in_c_project"));
        // Each listed file's virtual path is the resource name with the root swapped for the
        // versioned prefix. The dots after it are left as dots, and names containing the marker
        // substring are excluded.
        return new InMemoryVirtualDirectory(virtualDir, filteredResources.Select(t => new { virtualPath = t.Replace(resourceRootPath, embeddedResourceRootPathWithVersion), resourceName = t }).Select(t => this.GetVirtualFileFromResource(t.virtualPath, t.resourceName)).ToList());
    }

    public override bool DirectoryExists(string virtualPath)
    {
        return this.IsEmbeddedResource(virtualPath) || this.defaultProvider.DirectoryExists(virtualPath);
    }

    public override VirtualFile GetFile(string virtualPath)
    {
        if (this.IsEmbeddedResource(virtualPath) == false)
        {
            return this.defaultProvider.GetFile(virtualPath);
        }
        // With bundle optimizations on, the stripped folder is the version number; otherwise it is
        // the value from GetResourcePath.
        string folderForResources = System.Web.Optimization.BundleTable.EnableOptimizations ? GroupdocsComparisonSettings.GetVersionNumber() : GroupdocsComparison.GetResourcePath();
        string embeddedResourceRootPath = string.Format("/GroupdocsComparison/{0}", folderForResources);
        string resourceName = virtualPath.Replace(embeddedResourceRootPath, string.Empty).Replace('/', '.');
        string assemblyName = this.GetCurrentAssemblyName();
        // Example: "/GroupdocsComparison/{v}/scripts/app.js" yields ".scripts.app.js" and then
        // "A.GroupdocsComparison.scripts.app.js".
        string resourcePath = string.Format("{0}.GroupdocsComparison{1}", assemblyName, resourceName);

        return this.GetVirtualFileFromResource(virtualPath, resourcePath);
    }

    private string GetCurrentAssemblyName()
    {
        return typeof(EmbeddedResourceHttpHandler).Assembly.GetName().Name;
    }

    private EmbeddedVirtualFile GetVirtualFileFromResource(string virtualPath, string resourceName)
    {
        // GetManifestResourceStream returns null when no resource has that name, and the file then
        // wraps null.
        var stream = typeof(EmbeddedResourcePathProvider).Assembly.GetManifestResourceStream(resourceName);
        return new EmbeddedVirtualFile(virtualPath, stream);
    }

    private bool IsEmbeddedResource(string path)
    {
        // The version is read on each call, so the prefix follows the current setting.
        return path.StartsWith(string.Format("/GroupdocsComparison/{0}", GroupdocsComparisonSettings.GetVersionNumber()));
    }
}
