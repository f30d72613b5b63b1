/*
 * Hosts the rip: at start it loads every plug-in from the PlugIns folder. Rip fetches the gallery
 * page in textURL to a temp file while a modal progress dialog is up, and the page downloader's
 * handlers drive that dialog and close it on complete, cancel or error. On complete, the chosen
 * plug-in turns the page into photo addresses. Each address is queued with the shared download
 * manager and shown as its own row of listDownload.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using DownloadUtils;
using TPhotoRipperPlugInSDK;

namespace TPhotoRipper
{
    public partial class FormMain : Form
    {
        private List<TPhotoRipperPlugInLoader> _plugIns;
        private TFileDownloadManager _downloadManager;
        private TFileDownloader _pageDownloader;
        private FormProcessing _formProcessing;

        public FormMain()
        {
            InitializeComponent();

            // Every DLL in PlugIns is tried; only the ready ones can be chosen, but About is given
            // them all.
            _plugIns = new List<TPhotoRipperPlugInLoader>();
            string plugInFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PlugIns");
            // Without the folder the combo stays empty, and every Rip stops at the plug-in check.
            if (Directory.Exists(plugInFolder))
            {
                foreach (string fileName in Directory.GetFiles(plugInFolder, "*.dll"))
                {
                    TPhotoRipperPlugInLoader loader = new TPhotoRipperPlugInLoader(fileName);
                    _plugIns.Add(loader);
                    if (loader.isReady)
                        comboPlugIn.Items.Add(loader.plugIn);
                }
            }

            textDestFolder.Text = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Download");

            // Four clients, so up to four photos download at once and the rest wait for a free
            // one.
            _downloadManager = new TFileDownloadManager(4);
            _formProcessing = new FormProcessing();

            _pageDownloader = new TFileDownloader();
            // These handlers are attached once here, and the same downloader and handlers serve
            // every Rip.
            _pageDownloader.OnDownloadStart += new DownloadStartDelegate(PageDownloadStart);
            _pageDownloader.OnProgressChanged += new DownloadPorgressChangedDelegate(PageProgressChanged);
            _pageDownloader.OnDownloadComplete += new DownloadCompletetDelegate(PageDownloadComplete);
            _pageDownloader.OnDownloadCanceled += new DownloadCanceledDelegate(PageDownloadCanceled);
            _pageDownloader.OnDownloadError += new DownloadErrorDelegate(PageDownloadError);
        }

        private void buttonRip_Click(object sender, EventArgs e)
        {
            if (comboPlugIn.SelectedItem == null)
            {
                MessageBox.Show("Choose a plug-in.");
                return;
            }
            if (Uri.IsWellFormedUriString(textURL.Text, UriKind.Absolute) == false)
            {
                MessageBox.Show("Enter the address of a gallery page.");
                return;
            }

            // Path.GetTempFileName makes a new empty file for the page, and PageDownloadComplete
            // reads and then deletes it.
            _pageDownloader.StartDownload(textURL.Text, Path.GetTempFileName(), string.Empty, string.Empty);
            // ShowDialog blocks while pumping messages, so the handlers below run during it and
            // one of them must close it; the download is started first so that they get the
            // chance.
            _formProcessing.ShowDialog(this);
        }

        private void buttonClearFailed_Click(object sender, EventArgs e)
        {
            _downloadManager.ClearFailedTask();
        }

        private void buttonAbout_Click(object sender, EventArgs e)
        {
            using (FormAbout about = new FormAbout())
            {
                foreach (TPhotoRipperPlugInLoader loader in _plugIns)
                    about.AddPlugInData(loader);

                about.ShowDialog(this);
            }
        }

        #region Page Downloader Event Handler

        void PageDownloadStart(TFileDownloader sender)
        {
            // The bar stays a marquee until the first progress report gives a percentage.
            _formProcessing.barStyle = ProgressBarStyle.Marquee;
        }

        void PageProgressChanged(TFileDownloader sender)
        {
            _formProcessing.barStyle = ProgressBarStyle.Continuous;
            _formProcessing.barValue = sender.ProgressPercentage;
        }

        /// <summary>
        /// Each photo the plug-in finds in the page becomes a row and a task of the download
        /// manager, saved under its own file name in the destination folder.
        /// </summary>
        void PageDownloadComplete(TFileDownloader sender)
        {
            _formProcessing.Close();

            string pageSource = File.ReadAllText(sender.DestPath);
            File.Delete(sender.DestPath);

            // The modal dialog kept the combo from changing, so this is still the plug-in chosen
            // at Rip.
            IPhotoRipperPlugIn plugIn = (IPhotoRipperPlugIn)comboPlugIn.SelectedItem;
            foreach (string photoURL in plugIn.GetPhotoURLs(sender.SourceURL, pageSource))
            {
                // Only the last segment of the path is kept, so .../photos/sky.jpg?x=1 is saved as
                // sky.jpg, and photos sharing a file name get the same destination.
                string destPath = Path.Combine(textDestFolder.Text, Path.GetFileName(new Uri(photoURL).LocalPath));
                // No cookie is sent, and the gallery page is the referer, in the argument order
                // the manager tests use.
                DownloadListViewItem item = new DownloadListViewItem(photoURL, destPath, string.Empty, sender.SourceURL);

                // The row goes into the list before the manager gets it, because the manager
                // removes a finished task's row from its list.
                listDownload.Items.Add(item);
                _downloadManager.Add(item);
            }
        }

        void PageDownloadCanceled(TFileDownloader sender)
        {
            _formProcessing.Close();
        }

        void PageDownloadError(TFileDownloader sender, string errMsg)
        {
            _formProcessing.Close();
            MessageBox.Show(errMsg);
        }

        #endregion
    }
}
