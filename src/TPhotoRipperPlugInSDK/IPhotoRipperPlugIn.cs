namespace TPhotoRipperPlugInSDK
{
    /// <summary>
    /// One plug-in per photo site: it finds the photos on a gallery page of that site.
    /// </summary>
    public interface IPhotoRipperPlugIn
    {
        string PlugInName { get; }
        string Author { get; }
        string TargetSiteURL { get; }

        /// <summary>
        /// Returns the absolute addresses of the photos on the gallery page at pageURL, whose HTML
        /// is pageSource.
        /// </summary>
        string[] GetPhotoURLs(string pageURL, string pageSource);
    }
}
