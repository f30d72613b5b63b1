/*
 * Tests TFileDownloader's status and events against TestServer. The path /slow.html is served half
 * at a time, so the downloader can be caught RUNNING, then released with Gate, cancelled or given
 * a 404. Handlers record each event with the status seen inside it, which shows the status is
 * already set when an event fires.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using DownloadUtils;
using Xunit;

namespace TPhotoRipper.Tests
{
    public class TFileDownloaderTests
    {
        /// <summary>
        /// At /slow.html the first 11 of these 22 bytes are sent before the gate.
        /// </summary>
        private static readonly byte[] Page = Encoding.ASCII.GetBytes("<html>a gallery</html>");

        /// <summary>
        /// Every event handler is attached; each appends its name and the status it saw.
        /// </summary>
        private static TFileDownloader NewDownloader(List<string> events)
        {
            TFileDownloader downloader = new TFileDownloader();
            downloader.OnDownloadStart += delegate (TFileDownloader sender) { events.Add("start " + sender.status); };
            downloader.OnProgressChanged += delegate (TFileDownloader sender) { events.Add("progress " + sender.status); };
            downloader.OnDownloadComplete += delegate (TFileDownloader sender) { events.Add("complete " + sender.status); };
            downloader.OnDownloadCanceled += delegate (TFileDownloader sender) { events.Add("canceled " + sender.status); };
            downloader.OnDownloadError += delegate (TFileDownloader sender, string errMsg) { events.Add("error " + sender.status + " " + errMsg); };
            return downloader;
        }

        [Fact]
        public void StartDownloadRunsToDoneAndRestartDownloadsAgain()
        {
            using (TestServer server = new TestServer())
            {
                server.Files["/slow.html"] = Page;
                UIThread.Run(delegate
                {
                    List<string> events = new List<string>();
                    TFileDownloader downloader = NewDownloader(events);
                    string dest = Path.GetTempFileName();
                    // Nothing has started yet, so there is nothing to restart.
                    Assert.False(downloader.RestartDownload());

                    Assert.True(downloader.StartDownload(server.Url + "slow.html", dest, "session=7", server.Url));
                    // This second start is refused while the first download is still held at the
                    // gate.
                    Assert.False(downloader.StartDownload(server.Url + "slow.html", dest, string.Empty, string.Empty));
                    server.Gate.Set();
                    // WaitFor pumps messages, since the events arrive through the UI thread's
                    // context.
                    Assert.True(UIThread.WaitFor(() => downloader.status == E_FILEDOWNLOADER_STATUS.DONE));
                    Assert.Equal("start RUNNING", events[0]);
                    // Progress events come while the status is RUNNING, between start and
                    // complete.
                    Assert.Contains("progress RUNNING", events);
                    Assert.Equal("complete DONE", events[events.Count - 1]);
                    Assert.Equal(Page, File.ReadAllBytes(dest));

                    // The file is deleted so the check after the restart proves it was written
                    // again.
                    File.Delete(dest);
                    events.Clear();
                    // Restart reuses the source and destination of the last StartDownload, and
                    // Gate is still set, so nothing holds it back.
                    Assert.True(downloader.RestartDownload());
                    Assert.True(UIThread.WaitFor(() => downloader.status == E_FILEDOWNLOADER_STATUS.DONE));
                    Assert.Equal("complete DONE", events[events.Count - 1]);
                    Assert.Equal(Page, File.ReadAllBytes(dest));
                });
            }
        }

        [Fact]
        public void MissingPageEndsInErrorAndCancelEndsInCanceled()
        {
            using (TestServer server = new TestServer())
            {
                UIThread.Run(delegate
                {
                    List<string> events = new List<string>();
                    TFileDownloader downloader = NewDownloader(events);
                    string dest = Path.GetTempFileName();

                    // Nothing is served at /slow.html yet, so the server answers 404.
                    downloader.StartDownload(server.Url + "slow.html", dest, string.Empty, string.Empty);
                    Assert.True(UIThread.WaitFor(() => downloader.status == E_FILEDOWNLOADER_STATUS.ERROR));
                    // The error handler sees status ERROR, and errMsg carries the 404.
                    Assert.Contains("error ERROR", events[events.Count - 1]);
                    Assert.Contains("404", events[events.Count - 1]);

                    // The file is now 65536 bytes, gated after the first 32768.
                    server.Files["/slow.html"] = new byte[65536];
                    // A restart is allowed after an error and requests the same URL again.
                    Assert.True(downloader.RestartDownload());
                    // A progress event means part of the first half has arrived, and the gate
                    // stays shut, so the download cannot end before the cancel.
                    Assert.True(UIThread.WaitFor(() => events.Contains("progress RUNNING")));
                    downloader.CancelDownload();
                    Assert.True(UIThread.WaitFor(() => downloader.status == E_FILEDOWNLOADER_STATUS.CANCELED));
                    Assert.Equal("canceled CANCELED", events[events.Count - 1]);
                });
            }
        }

        /// <summary>
        /// Off the UI thread xunit's own context takes the events; a throw in one fails the test,
        /// and the test ends only after the last event.
        /// </summary>
        [Fact]
        public void RaisesNoEventThatHasNoHandler()
        {
            using (TestServer server = new TestServer())
            {
                server.Files["/slow.html"] = new byte[65536];
                // No handlers are attached at all.
                TFileDownloader downloader = new TFileDownloader();
                string dest = Path.GetTempFileName();

                Assert.True(downloader.StartDownload(server.Url + "slow.html", dest, string.Empty, string.Empty));
                // A count above zero means the first half is arriving.
                Assert.True(SpinWait.SpinUntil(() => downloader.ByteReceived > 0, 15000));
                downloader.CancelDownload();
                Assert.True(SpinWait.SpinUntil(() => downloader.status == E_FILEDOWNLOADER_STATUS.CANCELED, 15000));

                // A restart is accepted after a cancel.
                Assert.True(downloader.RestartDownload());
                // Opening the gate lets the restarted download receive its second half and finish.
                server.Gate.Set();
                Assert.True(SpinWait.SpinUntil(() => downloader.status == E_FILEDOWNLOADER_STATUS.DONE, 15000));
                // The start is accepted after DONE, and missing.html has no file, so this run ends
                // in an error event that has no handler.
                Assert.True(downloader.StartDownload(server.Url + "missing.html", dest, string.Empty, string.Empty));
            }
        }
    }
}
