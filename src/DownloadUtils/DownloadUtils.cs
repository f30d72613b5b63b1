/*
 * Queues file downloads and runs them over a fixed set of WebClient instances. It also offers a
 * single-client downloader and a list-view row that serves as a queued task. TFileDownloadManager
 * keeps tasks in insertion order and gives each WAITING task to the first idle client. A
 * client-to-task table routes that client's progress and completion events back to the task's On*
 * hooks. Tasks report their own status, so scheduling depends on each hook moving that status.
 * Completed tasks leave the pool at once, while errored and canceled ones stay until
 * ClearFailedTask or ClearCanceledTask removes them.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Net;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace DownloadUtils
{
    /// <summary>
    /// Lifecycle of a TFileDownloader; NONE means no download was ever started, and RestartDownload
    /// refuses it just as it refuses RUNNING.
    /// </summary>
    public enum E_FILEDOWNLOADER_STATUS { NONE, RUNNING, DONE, CANCELED, ERROR };
    /// <summary>
    /// Per-task states the manager schedules by: only WAITING tasks are started, DONE tasks are
    /// removed on completion, and ERROR and CANCELED tasks wait for the Clear methods.
    /// </summary>
    public enum E_FILEDOWNLOADER_TASK_STATUS { WAITING, RUNNING, DONE, ERROR, CANCELED };

    /// <summary>
    /// Contract a queued download must meet: the manager reads source, destination, headers and
    /// credentials when it starts the task, calls the On* hooks as the download advances, and
    /// relies on DownloaderStatus reflecting what those hooks did.
    /// </summary>
    public interface IFileDownloadTask
    {
        void OnDownloadStart();
        void OnDownloadProgressChanged(DownloadProgressChangedEventArgs e);
        void OnDownloadComplete();
        void OnDownloadCanceled();
        void OnDownloadError(string errMsg);
        void OnTaskRemoved();

        string SrcURL { get; }
        string DestPath { get; }
        string Cookie { get; }
        string Referer { get; }
        string Username { get; }
        string Password { get; }
        long ByteToReceive { get; }
        long ByteReceived { get; }
        int ProgressPercentage { get; }
        int StartTick { get;  }
        int ElapsedTick { get; }
        int RemainTick { get; }
        E_FILEDOWNLOADER_TASK_STATUS DownloaderStatus { get; }
    }
}

namespace DownloadUtils
{
    /// <summary>
    /// Task queue kept in insertion order; each Next* property scans from the front and returns the
    /// first task in the named state, or null when there is none, so waiting tasks start first-in,
    /// first-out.
    /// </summary>
    public class TFileDownloadTaskList : Collection<IFileDownloadTask>
    {        
        public IFileDownloadTask NextWaitingTask
        {
            get
            {
                foreach (IFileDownloadTask item in this.Items)
                {
                    if (item.DownloaderStatus == E_FILEDOWNLOADER_TASK_STATUS.WAITING)
                        return item;
                }

                return null;
            }
        }

        public IFileDownloadTask NextErrorTask
        {
            get
            {
                foreach (IFileDownloadTask item in this.Items)
                {
                    if (item.DownloaderStatus == E_FILEDOWNLOADER_TASK_STATUS.ERROR)
                        return item;
                }

                return null;
            }
        }

        public IFileDownloadTask NextCompleteTask
        {
            get
            {
                foreach (IFileDownloadTask item in this.Items)
                {
                    if (item.DownloaderStatus == E_FILEDOWNLOADER_TASK_STATUS.DONE)
                        return item;
                }

                return null;
            }
        }

        public IFileDownloadTask NextRunningTask
        {
            get
            {
                foreach (IFileDownloadTask item in this.Items)
                {
                    if (item.DownloaderStatus == E_FILEDOWNLOADER_TASK_STATUS.RUNNING)
                        return item;
                }

                return null;
            }
        }

        public IFileDownloadTask NextCanceledTask
        {
            get
            {
                foreach (IFileDownloadTask item in this.Items)
                {
                    if (item.DownloaderStatus == E_FILEDOWNLOADER_TASK_STATUS.CANCELED)
                        return item;
                }

                return null;
            }
        }
    }

    public class WebClientList : Collection<WebClient>
    {
        /// <summary>
        /// First client whose IsBusy is false, or null when every client is busy or the list is
        /// empty.
        /// </summary>
        public WebClient NextIdleClient
        {
            get
            {
                foreach (WebClient item in this.Items)
                {
                    if (item.IsBusy == false)
                        return item;
                }

                return null;
            }
        }
    }

    /// <summary>
    /// Schedules tasks onto a fixed set of WebClients; _runningTask maps each client with a
    /// download in flight to its task, is filled by AssignTask and is emptied by the completion
    /// handler.
    /// </summary>
    public class TFileDownloadManager
    {
        private TFileDownloadTaskList _taskPool;
        private WebClientList _clientPool;
        
        private Dictionary<WebClient, IFileDownloadTask> _runningTask;

        private object _sync;
        
        /// <summary>
        /// Builds exactly aMaxClient clients sharing the same two handlers; a negative value
        /// never matches Count and the loop does not end.
        /// </summary>
        public TFileDownloadManager(int aMaxClient)
        {
            _sync = new object();
            
            _taskPool = new TFileDownloadTaskList();
            _clientPool = new WebClientList();
            _runningTask = new Dictionary<WebClient, IFileDownloadTask>();

            while (_clientPool.Count != aMaxClient)
            {
                WebClient newClient = new WebClient();
                // All clients share these two handlers; the sender tells which client fired, and
                // _runningTask turns that into the task.
                newClient.DownloadFileCompleted += new AsyncCompletedEventHandler(DownloadFileCompleted);
                newClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(DownloadProgressChanged);

                _clientPool.Add(newClient);
            }
        }
                
        /// <summary>
        /// Forwards the client's progress report to the task that owns the client; a client missing
        /// from _runningTask throws instead of dropping the report.
        /// </summary>
        private void DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            WebClient downloader = (WebClient)sender;

            IFileDownloadTask task;
            if (_runningTask.TryGetValue(downloader, out task) == false)
                throw new Exception("Corrupt running task table!");
            
            task.OnDownloadProgressChanged(e);
        }

        /// <summary>
        /// Cancellation is tested before error, so a canceled download never reaches
        /// OnDownloadError. Only a successful task is removed from _taskPool and told so through
        /// OnTaskRemoved, after its OnDownloadComplete has run.
        /// </summary>
        private void DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            WebClient downloader = (WebClient)sender;

            IFileDownloadTask task;
            if (_runningTask.TryGetValue(downloader, out task) == false)
                throw new Exception("Corrupt running task table!");

            if (e.Cancelled)
            {
                task.OnDownloadCanceled();
            }
            else if (e.Error != null)
            {
                task.OnDownloadError(e.Error.Message);
            }
            else
            {
                task.OnDownloadComplete();

                _taskPool.Remove(task);
                task.OnTaskRemoved();
            }

            // The entry is dropped before AssignTask, so the freed client no longer counts as
            // running and can take the next WAITING task.
            _runningTask.Remove(downloader);
            AssignTask();
        }

        /// <summary>
        /// Queues the task and at once tries to start it, along with any other waiting tasks, on
        /// idle clients.
        /// </summary>
        public void Add(IFileDownloadTask aTask)
        {
            _taskPool.Add(aTask);
            AssignTask();
        }

        /// <summary>
        /// The index advances only when nothing was removed, because a removal shifts later items
        /// down; for [ERROR, ERROR, DONE] i stays 0 twice, then moves past DONE, leaving one task.
        /// </summary>
        public void ClearFailedTask()
        {
            for (int i=0 ; i<_taskPool.Count ; )
            {
                IFileDownloadTask task = _taskPool[i];
                if (task.DownloaderStatus == E_FILEDOWNLOADER_TASK_STATUS.ERROR)
                {
                    _taskPool.Remove(task);
                    task.OnTaskRemoved();
                }
                else
                {
                    i++;
                }
            }
        }

        /// <summary>
        /// Same remove-in-place walk as ClearFailedTask, applied to CANCELED tasks.
        /// </summary>
        public void ClearCanceledTask()
        {
            for (int i = 0; i < _taskPool.Count; )
            {
                IFileDownloadTask task = _taskPool[i];
                if (task.DownloaderStatus == E_FILEDOWNLOADER_TASK_STATUS.CANCELED)
                {
                    _taskPool.Remove(task);
                    task.OnTaskRemoved();
                }
                else
                {
                    i++;
                }
            }
        }

        /// <summary>
        /// Pairs idle clients with waiting tasks until either runs out and returns how many
        /// downloads this call started; for example, 2 idle clients and 3 waiting tasks give 2. It
        /// also stops when the idle client still has a table entry.
        /// </summary>
        public int AssignTask()
        {
            int count = 0;

            while (true)
            {
                WebClient newClient = _clientPool.NextIdleClient;
                if (newClient == null)
                    break;
                if (_runningTask.ContainsKey(newClient))
                    break;

                IFileDownloadTask task = _taskPool.NextWaitingTask;
                if (task == null)
                    break;

                // The destination folder is created on demand; if creating it throws, the task is
                // marked as errored and the loop moves on.
                if (Directory.Exists(Path.GetDirectoryName(task.DestPath)) == false)
                {
                    try
                    {
                        Directory.CreateDirectory(Path.GetDirectoryName(task.DestPath));
                    }
                    catch (Exception e)
                    {
                        task.OnDownloadError(e.Message);
                        // This continue makes progress only if OnDownloadError takes the task out
                        // of WAITING; otherwise NextWaitingTask would return the same task again.
                        continue;
                    }
                }

                // Headers are set on every assignment because the client is reused and still
                // carries the previous task's values.
                newClient.Headers.Set("user-agent", "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.2; .NET CLR 1.0.3705;)");
                newClient.Headers.Set("referer", task.Referer);
                newClient.Headers.Set("Cookie", task.Cookie);

                // Both a user name and a password are needed for explicit credentials; otherwise
                // none are sent, neither the Windows logon's nor those of the client's last task.
                if (task.Username != string.Empty && task.Password != string.Empty)
                {
                    newClient.Credentials = new NetworkCredential(task.Username, task.Password);
                }
                else
                {
                    newClient.Credentials = null;
                }
                
                // The download is started before the task is recorded in _runningTask, so the
                // table entry must exist by the time a progress or completion event fires on this
                // thread. A source that is no absolute URL fails its task like a folder that cannot
                // be created.
                try
                {
                    newClient.DownloadFileAsync(new Uri(task.SrcURL), task.DestPath);
                }
                catch (Exception e)
                {
                    task.OnDownloadError(e.Message);
                    continue;
                }

                // A failure to record the entry is only shown in a message box; the task is still
                // reported as started and counted.
                try
                {
                    _runningTask.Add(newClient, task);
                }
                catch (Exception e)
                {
                    MessageBox.Show(e.Message);
                }

                // OnDownloadStart runs after the download was launched, so the task's start tick
                // is taken when the transfer is already under way.
                task.OnDownloadStart();

                count++;
            }

            return count;
        }
    }
}

namespace DownloadUtils
{
    /// <summary>
    /// Event signatures for TFileDownloader; handlers receive the downloader itself and read
    /// progress and paths from its properties, and only the error event carries extra data.
    /// </summary>
    public delegate void DownloadStartDelegate(TFileDownloader sender);
    public delegate void DownloadPorgressChangedDelegate(TFileDownloader sender);
    public delegate void DownloadCompletetDelegate(TFileDownloader sender);
    public delegate void DownloadCanceledDelegate(TFileDownloader sender);
    public delegate void DownloadErrorDelegate(TFileDownloader sender, string errMsg);

    /// <summary>
    /// Downloads one file at a time on its own WebClient, keeping the last request so it can be
    /// repeated and the last progress figures so they can be polled.
    /// </summary>
    public class TFileDownloader
    {
        public event DownloadStartDelegate      OnDownloadStart;
        public event DownloadPorgressChangedDelegate OnProgressChanged;
        public event DownloadCompletetDelegate  OnDownloadComplete;
        public event DownloadCanceledDelegate   OnDownloadCanceled;
        public event DownloadErrorDelegate      OnDownloadError;

        public TFileDownloader()
        {
            _status = E_FILEDOWNLOADER_STATUS.NONE;
            
            _client = new WebClient();
            _client.DownloadProgressChanged += new DownloadProgressChangedEventHandler(DownloadProgressChanged);
            _client.DownloadFileCompleted += new AsyncCompletedEventHandler(DownloadFileCompleted); 
        }

        #region Class Method

        /// <summary>
        /// Returns false while a download is in progress; the start event is raised synchronously
        /// before returning. An event without a handler is not raised.
        /// </summary>
        public bool StartDownload(string srcURL, string destPath, string cookie, string referer)
        {
            if (IsBusy == true)
                return false;

            // Stored so RestartDownload can replay the same request.
            _src = srcURL;
            _dest = destPath;
            _cookie = cookie;
            _referer = referer;

            // Replaced on every start because the same client is reused for each download.
            _client.Headers.Set("user-agent", "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.2; .NET CLR 1.0.3705;)");
            _client.Headers.Set("Cookie", _cookie);
            _client.Headers.Set("referer", _referer);
            
            _startTick = System.Environment.TickCount;
            // A URL that cannot be parsed makes the Uri constructor throw here, before the status
            // becomes RUNNING and before the start event.
            _client.DownloadFileAsync(new System.Uri(_src), _dest);

            _status = E_FILEDOWNLOADER_STATUS.RUNNING;
            if (OnDownloadStart != null)
                OnDownloadStart(this);
            return true;
        }

        /// <summary>
        /// Does nothing when idle; otherwise the cancellation is reported later through the
        /// completion event as CANCELED.
        /// </summary>
        public void CancelDownload()
        {
            if (IsBusy == false)
                return;

            _client.CancelAsync();
        }        

        /// <summary>
        /// Replays the stored URL, path, cookie and referer, so it works only after a download has
        /// finished, been canceled or failed; before any start or while running it returns false.
        /// </summary>
        public bool RestartDownload()
        {
            if (_status == E_FILEDOWNLOADER_STATUS.RUNNING)
                return false;
            if (_status == E_FILEDOWNLOADER_STATUS.NONE)
                return false;

            return StartDownload(
                _src,
                _dest,
                _cookie, 
                _referer);
        }

        #endregion

        #region Event Handler
        
        /// <summary>
        /// Status is set before each event is raised, so a handler reading status sees the outcome;
        /// cancellation is tested before error.
        /// </summary>
        void DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            if (e.Cancelled)
            {
                _status = E_FILEDOWNLOADER_STATUS.CANCELED;
                if (OnDownloadCanceled != null)
                    OnDownloadCanceled(this);
            }
            else if (e.Error != null)
            {
                _status = E_FILEDOWNLOADER_STATUS.ERROR;
                if (OnDownloadError != null)
                    OnDownloadError(this, e.Error.Message);
            }
            else
            {
                _status = E_FILEDOWNLOADER_STATUS.DONE;
                if (OnDownloadComplete != null)
                    OnDownloadComplete(this);
            }
        }

        /// <summary>
        /// Figures are cached before the event because handlers get no event args and read them
        /// through ByteReceived, ByteToReceive and ProgressPercentage.
        /// </summary>
        void DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            _byteReceived = e.BytesReceived;
            _totalBytesToReceive = e.TotalBytesToReceive;
            _progressPercentage = e.ProgressPercentage;

            if (OnProgressChanged != null)
                OnProgressChanged(this);
        }
        #endregion

        #region Member Varibles
    
        private WebClient _client;

        private long _byteReceived;
        private long _totalBytesToReceive;
        private int _progressPercentage;
        private int _startTick;
        private E_FILEDOWNLOADER_STATUS _status;
     
        private string _src;
        private string _dest;
        private string _cookie;
        private string _referer;
        #endregion

        #region Propertis

        /// <summary>
        /// Busy state comes from the WebClient, not from _status, so StartDownload and
        /// CancelDownload follow the client's own view.
        /// </summary>
        public bool IsBusy
        {
            get { return _client.IsBusy; }
        }

        public E_FILEDOWNLOADER_STATUS status
        {
            get { return _status; }
        }

        public long ByteReceived
        {
            get { return _byteReceived; }
        }

        public long ByteToReceive
        {
            get { return _totalBytesToReceive; }
        }

        public int ProgressPercentage
        {
            get { return _progressPercentage; }
        }

        public string SourceURL
        {
            get { return _src; }
        }

        public string DestPath
        {
            get { return _dest; }
        }

        public string Cookie
        {
            get { return _cookie; }
        }

        public string Referer
        {
            get { return _referer; }
        }
        #endregion
    }
}

namespace DownloadUtils
{
    /// <summary>
    /// List-view row that is itself a download task: source and destination live in its columns,
    /// and its state image index holds its status, so the row shows progress as the manager drives
    /// it.
    /// </summary>
    public class DownloadListViewItem : ListViewItem, IFileDownloadTask
    {
        /// <summary>
        /// Subitem column positions; the constructors' string arrays follow this order and put "-"
        /// in PROGRESS until the first report.
        /// </summary>
        private enum E_DOWNLOADLIST_ITEM_INDEX { STATUS, SRC, DEST, PROGRESS, REMAIN, MSG };

        private string _referer;
        private string _cookie;
        private string _username;
        private string _password;
        private int _startTick;
        private long _byteToReceive;
        private long _byteReceived;
        private int _progressPercentage;

        /// <summary>
        /// Every constructor calls this first, so a new row starts WAITING and the manager will
        /// pick it up; with an empty user name and password the manager sends no credentials.
        /// </summary>
        private void Init()
        {
            this.StateImageIndex = (int)E_FILEDOWNLOADER_TASK_STATUS.WAITING;

            _referer = string.Empty;
            _cookie = string.Empty;
            _username = string.Empty;
            _password = string.Empty;
        }

        public DownloadListViewItem(string aSrc, string aDest)
            :
            base(new string[] { string.Empty, aSrc, aDest, "-", string.Empty, string.Empty })
        {
            Init();
        }

        public DownloadListViewItem(string aSrc, string aDest, string aCookie, string aReferer)
            :
            base(new string[] { string.Empty, aSrc, aDest, "-", string.Empty, string.Empty })
        {
            Init();

            // The four- and six-argument constructors overwrite the empty defaults set by Init.
            _referer = aReferer;
            _cookie = aCookie;
        }

        public DownloadListViewItem(string aSrc, string aDest, string aCookie, string aReferer, string aUsername, string aPassword)
            :
            base(new string[] { string.Empty, aSrc, aDest, "-", string.Empty, string.Empty })
        {
            Init();

            _referer = aReferer;
            _cookie = aCookie;
            _username = aUsername;
            _password = aPassword;
        }

        /// <summary>
        /// Records the start tick for ElapsedTick and switches the row to RUNNING.
        /// </summary>
        public void OnDownloadStart()
        {
            _startTick = Environment.TickCount;
            this.StateImageIndex = (int)E_FILEDOWNLOADER_TASK_STATUS.RUNNING;
        }

        /// <summary>
        /// Caches the byte counts and writes the percentage into the PROGRESS column; 42 becomes
        /// "42%".
        /// </summary>
        public void OnDownloadProgressChanged(DownloadProgressChangedEventArgs e)
        {
            _byteToReceive = e.TotalBytesToReceive;
            _byteReceived = e.BytesReceived;

            _progressPercentage = e.ProgressPercentage;
            this.SubItems[(int)E_DOWNLOADLIST_ITEM_INDEX.PROGRESS].Text = string.Format("{0}%", _progressPercentage);
        }

        public void OnDownloadComplete()
        {
            this.StateImageIndex = (int)E_FILEDOWNLOADER_TASK_STATUS.DONE;
        }

        public void OnDownloadCanceled()
        {
            this.StateImageIndex = (int)E_FILEDOWNLOADER_TASK_STATUS.CANCELED;
        }

        /// <summary>
        /// The message goes into the MSG column and the row turns ERROR, which also takes it out of
        /// the waiting queue.
        /// </summary>
        public void OnDownloadError(string errMsg)
        {
            this.SubItems[(int)E_DOWNLOADLIST_ITEM_INDEX.MSG].Text = errMsg;
            this.StateImageIndex = (int)E_FILEDOWNLOADER_TASK_STATUS.ERROR;
        }

        /// <summary>
        /// Resets the state image, then takes the row out of whichever ListView holds it.
        /// </summary>
        public void OnTaskRemoved()
        {
            this.StateImageIndex = (int)E_FILEDOWNLOADER_TASK_STATUS.WAITING;
            this.Remove();
        }

        /// <summary>
        /// Read from the column text, so whatever the row shows is what gets downloaded.
        /// </summary>
        public string SrcURL
        {
            get { return this.SubItems[(int)E_DOWNLOADLIST_ITEM_INDEX.SRC].Text; }
        }

        public string DestPath
        {
            get { return this.SubItems[(int)E_DOWNLOADLIST_ITEM_INDEX.DEST].Text; }
        }

        public string Cookie
        {
            get { return _cookie; }
        }

        public string Referer
        {
            get { return _referer; }
        }

        public string Username
        {
            get { return _username; }
        }

        public string Password
        {
            get { return _password; }
        }

        public long ByteToReceive
        {
            get { return _byteToReceive; }
        }

        public long ByteReceived
        {
            get { return _byteReceived; }
        }

        public int ProgressPercentage
        {
            get { return _progressPercentage; }
        }

        public int StartTick
        {
            get { return _startTick; }
        }

        /// <summary>
        /// Milliseconds since OnDownloadStart, or 0 before the first start; a start at tick 1000
        /// read at tick 4500 gives 3500.
        /// </summary>
        public int ElapsedTick
        {
            get
            {
                return _startTick == 0 ? 0 : Environment.TickCount - _startTick;
            }
        }

        public int RemainTick
        {
            get
            {
                return 0;
            }
        }

        public E_FILEDOWNLOADER_TASK_STATUS DownloaderStatus
        {
            // StateImageIndex doubles as the task status: the On* handlers set it to the enum's
            // values, so the enum order is also the order of the state images.
            get { return (E_FILEDOWNLOADER_TASK_STATUS)this.StateImageIndex; }
        }
    }
}
