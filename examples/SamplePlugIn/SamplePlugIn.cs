/*
 * Finds photo links in a gallery page's HTML and returns them as absolute addresses, in page
 * order, with duplicates kept.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using TPhotoRipperPlugInSDK;

namespace SamplePlugIn
{
    /// <summary>
    /// The SDK's example: rips the stand-in photo site in stubs/site, where each photo is a link.
    /// </summary>
    public class TSamplePlugIn : IPhotoRipperPlugIn
    {
        public string PlugInName
        {
            get { return "Sample"; }
        }

        public string Author
        {
            get { return "TPhotoRipper"; }
        }

        public string TargetSiteURL
        {
            get { return "http://127.0.0.1:8000/"; }
        }

        public string[] GetPhotoURLs(string pageURL, string pageSource)
        {
            List<string> photoURLs = new List<string>();
            Uri page = new Uri(pageURL);

            // The match ignores case, and the quoted href value must end in .jpg, .jpeg, .png or
            // .gif just before its closing quote, so a link with a query after the extension is
            // skipped.
            foreach (Match link in Regex.Matches(pageSource, "href\\s*=\\s*[\"']([^\"']+\\.(jpg|jpeg|png|gif))[\"']", RegexOptions.IgnoreCase))
            {
                photoURLs.Add(new Uri(page, link.Groups[1].Value).AbsoluteUri);
            }

            return photoURLs.ToArray();
        }
    }
}
