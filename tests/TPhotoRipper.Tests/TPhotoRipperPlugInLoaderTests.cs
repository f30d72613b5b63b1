/*
 * Checks that the plug-in loader reports ready and exposes the sample plug-in's details, and that
 * it reports not ready both for a real assembly with no plug-in and for a file that is not an
 * assembly.
 */
using System;
using System.IO;
using TPhotoRipperPlugInSDK;
using Xunit;

namespace TPhotoRipper.Tests
{
    public class TPhotoRipperPlugInLoaderTests
    {
        [Fact]
        public void LoadsTheExamplePlugIn()
        {
            // SamplePlugIn.dll must sit in a PlugIns folder under the test run's base directory.
            TPhotoRipperPlugInLoader loader = new TPhotoRipperPlugInLoader(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PlugIns", "SamplePlugIn.dll"));

            Assert.True(loader.isReady);
            Assert.Equal("Sample", loader.plugIn.PlugInName);
            Assert.Equal("TPhotoRipper", loader.plugIn.Author);
            Assert.StartsWith("http://", loader.plugIn.TargetSiteURL);
        }

        [Fact]
        public void DllWithoutPlugInOrNoAssemblyIsNotReady()
        {
            string notAssembly = Path.GetTempFileName();
            // Plain text makes the file load fail as an assembly.
            File.WriteAllText(notAssembly, "not an assembly");

            // The DownloadUtils assembly is a loadable DLL that the test expects to hold no
            // plug-in.
            Assert.False(new TPhotoRipperPlugInLoader(typeof(DownloadUtils.TFileDownloader).Assembly.Location).isReady);
            Assert.False(new TPhotoRipperPlugInLoader(notAssembly).isReady);
        }
    }
}
