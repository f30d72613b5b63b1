/*
 * Runs an end-to-end rip: the site folder is served from a local server, and its index.html is
 * ripped through the real form and the first ready plug-in before the saved photos are checked.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace TPhotoRipper.Tests
{
    public class FormMainTests
    {
        [Fact]
        public void RipDownloadsThePhotosOfTheGalleryPage()
        {
            string site = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "site");
            using (TestServer server = new TestServer())
            {
                foreach (string file in Directory.GetFiles(site))
                    server.Files["/" + Path.GetFileName(file)] = File.ReadAllBytes(file);

                UIThread.Run(delegate
                {
                    using (FormMain form = new FormMain())
                    {
                        string folder = UIThread.NewFolder();
                        form.Show();
                        ((ComboBox)form.Controls.Find("comboPlugIn", true)[0]).SelectedIndex = 0;
                        form.Controls.Find("textURL", true)[0].Text = server.Url + "index.html";
                        form.Controls.Find("textDestFolder", true)[0].Text = folder;
                        ((Button)form.Controls.Find("buttonRip", true)[0]).PerformClick();

                        // Rip's modal dialog has closed by the time PerformClick returns, so the
                        // photo rows already exist and the manager is dropping the finished ones.
                        ListView list = (ListView)form.Controls.Find("listDownload", true)[0];
                        // The good photos are expected to be done and dropped, leaving a single
                        // row whose Message column (sub-item 5) is filled: the link the test
                        // expects to fail.
                        Assert.True(UIThread.WaitFor(() => list.Items.Count == 1 && list.Items[0].SubItems[5].Text != string.Empty));
                        Assert.Equal(server.Url + "missing.jpg", list.Items[0].SubItems[1].Text);
                        Assert.Contains("404", list.Items[0].SubItems[5].Text);
                        // Each saved photo must match the served file byte for byte.
                        foreach (string photo in new string[] { "sky.jpg", "flower.png", "stones.gif" })
                            Assert.Equal(File.ReadAllBytes(Path.Combine(site, photo)), File.ReadAllBytes(Path.Combine(folder, photo)));
                    }
                });
            }
        }
    }
}
