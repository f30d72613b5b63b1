/*
 * Drives TFileDownloadManager over real HTTP against TestServer on the UI thread. The gated
 * slow.jpg keeps one client busy, so tests can control when waiting tasks start. Rows are checked
 * through the ListView, where finished tasks disappear and failed or waiting ones stay. Each test
 * sets Gate so the slow download can end.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DownloadUtils;
using Xunit;

namespace TPhotoRipper.Tests
{
    public class TFileDownloadManagerTests
    {
        /// <summary>
        /// These are the sub-item indices of the Progress and Message columns, in FormMain's column
        /// order: Status 0, Source 1, Destination 2, Progress 3, Remain 4, Message 5.
        /// </summary>
        private const int PROGRESS = 3, MSG = 5;

        private static readonly byte[] Photo = Encoding.ASCII.GetBytes("a photo");
        /// <summary>
        /// The array holds 65536 zero bytes; served as slow.jpg, the first 32768 are sent and the
        /// rest is held until Gate is set.
        /// </summary>
        private static readonly byte[] BigPhoto = new byte[65536];

        private delegate void ManagerTest(TestServer server, ListView list, TFileDownloadManager manager, string folder);

        /// <summary>
        /// Serves a.jpg and the gated slow.jpg, and runs the test on the UI thread with a new
        /// manager of the given clients, its ListView and a folder that does not exist yet.
        /// </summary>
        private static void Run(int clients, ManagerTest test)
        {
            using (TestServer server = new TestServer())
            {
                server.Files["/a.jpg"] = Photo;
                server.Files["/slow.jpg"] = BigPhoto;
                // The ListView sits on no form, and the folder is only a path, so creating it is
                // left to the downloads.
                UIThread.Run(delegate { test(server, new ListView(), new TFileDownloadManager(clients), UIThread.NewFolder()); });
            }
        }

        private static DownloadListViewItem Add(ListView list, TFileDownloadManager manager, DownloadListViewItem item)
        {
            list.Items.Add(item);
            manager.Add(item);
            return item;
        }

        [Fact]
        public void DownloadsEachTaskAndDropsItsRowWhenDone()
        {
            Run(2, delegate (TestServer server, ListView list, TFileDownloadManager manager, string folder)
            {
                // With two clients, slow.jpg holds one while the other runs the three a.jpg tasks
                // in turn.
                DownloadListViewItem slow = Add(list, manager, new DownloadListViewItem(server.Url + "slow.jpg", Path.Combine(folder, "slow.jpg")));
                foreach (string name in new string[] { "1.jpg", "2.jpg", "3.jpg" })
                    Add(list, manager, new DownloadListViewItem(server.Url + "a.jpg", Path.Combine(folder, name)));

                // When only the slow row is left and it shows a percentage, the three small tasks
                // have finished and been removed while slow.jpg was still half-sent.
                Assert.True(UIThread.WaitFor(() => list.Items.Count == 1 && slow.SubItems[PROGRESS].Text.EndsWith("%")));
                Assert.Equal(E_FILEDOWNLOADER_TASK_STATUS.RUNNING, slow.DownloaderStatus);
                server.Gate.Set();

                Assert.True(UIThread.WaitFor(() => list.Items.Count == 0));
                Assert.Equal(BigPhoto, File.ReadAllBytes(Path.Combine(folder, "slow.jpg")));
                Assert.Equal(Photo, File.ReadAllBytes(Path.Combine(folder, "3.jpg")));
            });
        }

        [Fact]
        public void MissingPhotoStaysInErrorUntilClearFailedTask()
        {
            Run(2, delegate (TestServer server, ListView list, TFileDownloadManager manager, string folder)
            {
                DownloadListViewItem running = Add(list, manager, new DownloadListViewItem(server.Url + "slow.jpg", Path.Combine(folder, "slow.jpg")));
                // missing.jpg is not in Files, so the server answers 404.
                DownloadListViewItem missing = Add(list, manager, new DownloadListViewItem(server.Url + "missing.jpg", Path.Combine(folder, "missing.jpg")));

                Assert.True(UIThread.WaitFor(() => missing.DownloaderStatus == E_FILEDOWNLOADER_TASK_STATUS.ERROR));
                Assert.Contains("404", missing.SubItems[MSG].Text);

                // Only the ERROR row is removed; the running slow.jpg row keeps its place.
                manager.ClearFailedTask();
                Assert.Equal(new ListViewItem[] { running }, list.Items.Cast<ListViewItem>().ToArray());
                server.Gate.Set();
                Assert.True(UIThread.WaitFor(() => list.Items.Count == 0));
            });
        }

        [Fact]
        public void SendsRefererCookieAndBasicCredentials()
        {
            Run(1, delegate (TestServer server, ListView list, TFileDownloadManager manager, string folder)
            {
                // A request without Authorization gets 401 with a Basic challenge, so success
                // needs the credentials to be sent.
                server.RequireBasic = true;
                // The arguments after the destination are the cookie, the referer, the user name
                // and the password.
                Add(list, manager, new DownloadListViewItem(server.Url + "a.jpg", Path.Combine(folder, "a.jpg"), "session=7", server.Url + "gallery.html", "user", "secret"));

                Assert.True(UIThread.WaitFor(() => list.Items.Count == 0));
                Assert.Equal(Photo, File.ReadAllBytes(Path.Combine(folder, "a.jpg")));
                // The last request is the one that succeeded, after any 401 round.
                System.Collections.Specialized.NameValueCollection headers = server.Requests[server.Requests.Count - 1];
                Assert.Equal(server.Url + "gallery.html", headers["Referer"]);
                Assert.Equal("session=7", headers["Cookie"]);
                Assert.Equal("Basic " + Convert.ToBase64String(Encoding.ASCII.GetBytes("user:secret")), headers["Authorization"]);
            });
        }

        [Fact]
        public void TasksWhoseFolderCannotBeCreatedOrWhoseSourceIsNoURLFailAndTheNextStarts()
        {
            Run(1, delegate (TestServer server, ListView list, TFileDownloadManager manager, string folder)
            {
                Directory.CreateDirectory(folder);
                // This plain file stands where a folder is needed, so no path under it can be
                // created.
                string aFile = Path.Combine(folder, "file");
                File.WriteAllText(aFile, string.Empty);

                // The one client is busy, so all three tasks wait for the same AssignTask.
                Add(list, manager, new DownloadListViewItem(server.Url + "slow.jpg", Path.Combine(folder, "slow.jpg")));
                // Its folder lies under the plain file, so creating the folder fails.
                DownloadListViewItem blocked = Add(list, manager, new DownloadListViewItem(server.Url + "a.jpg", Path.Combine(aFile, "sub", "a.jpg")));
                // The source is not an absolute URL.
                DownloadListViewItem noURL = Add(list, manager, new DownloadListViewItem("a.jpg", Path.Combine(folder, "b.jpg")));
                Add(list, manager, new DownloadListViewItem(server.Url + "a.jpg", Path.Combine(folder, "a.jpg")));
                server.Gate.Set();

                // Two rows are left: both bad tasks failed and stayed, while slow.jpg and the last
                // a.jpg finished, which shows a failure does not stall the queue.
                Assert.True(UIThread.WaitFor(() => list.Items.Count == 2));
                Assert.Equal(new ListViewItem[] { blocked, noURL }, list.Items.Cast<ListViewItem>().ToArray());
                Assert.Equal(E_FILEDOWNLOADER_TASK_STATUS.ERROR, blocked.DownloaderStatus);
                Assert.NotEqual(string.Empty, blocked.SubItems[MSG].Text);
                Assert.Equal(E_FILEDOWNLOADER_TASK_STATUS.ERROR, noURL.DownloaderStatus);
                Assert.Equal(Photo, File.ReadAllBytes(Path.Combine(folder, "a.jpg")));
            });
        }

        [Fact]
        public void ClearCanceledTaskRemovesOnlyCanceledTasks()
        {
            Run(1, delegate (TestServer server, ListView list, TFileDownloadManager manager, string folder)
            {
                // The single client held by slow.jpg keeps the other three waiting, so their
                // status can be set by hand.
                DownloadListViewItem running = Add(list, manager, new DownloadListViewItem(server.Url + "slow.jpg", Path.Combine(folder, "slow.jpg")));
                DownloadListViewItem canceled = Add(list, manager, new DownloadListViewItem(server.Url + "a.jpg", Path.Combine(folder, "1.jpg")));
                DownloadListViewItem failed = Add(list, manager, new DownloadListViewItem(server.Url + "a.jpg", Path.Combine(folder, "2.jpg")));
                DownloadListViewItem waiting = Add(list, manager, new DownloadListViewItem(server.Url + "a.jpg", Path.Combine(folder, "3.jpg")));
                // Both events are raised directly on the items, making one CANCELED and one ERROR
                // without any download.
                canceled.OnDownloadCanceled();
                failed.OnDownloadError("failed");

                // Only the canceled row goes, and the failed and waiting rows keep their order.
                manager.ClearCanceledTask();
                Assert.Equal(new ListViewItem[] { running, failed, waiting }, list.Items.Cast<ListViewItem>().ToArray());
                server.Gate.Set();
                Assert.True(UIThread.WaitFor(() => list.Items.Count == 1));
            });
        }
    }
}
