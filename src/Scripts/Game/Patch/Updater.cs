// Updater: 补丁下载器, 在后台线程里依次下载排队的文件 (先写 "文件名.DL", 下完再改名), 进度、单个完成、全部结束都在后台线程回调 (PatchChecker 的 bg_ 方法)
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;

/// <summary>
/// Each DLStart runs one worker thread. That thread copies the queue when it starts, so files
/// enqueued afterwards wait for the next DLStart.
/// </summary>
public class Updater
{
    // 进度: 第 nCurr 个 (从 1 起) / 共 nTotal 个文件, 当前文件已下 current / 共 total 字节
    public delegate void DelegateProgress(int nCurr, int nTotal, long current, long total);
    // 一个文件下完 (e 为 null) 或失败 (e 为原因; 写本地文件出错时是 IOException)
    public delegate void DelegateDone(string path, Exception e);
    // 全部结束, bSuc 为全部成功
    public delegate void DelegateFinish(bool bSuc);

    private const string TMP_EXT = ".DL";
    private const int BUFFER_SIZE = 8192;

    private class DLTask
    {
        public string path;
        public string url;
    }

    private List<DLTask> m_listTask = new List<DLTask>();
    private Thread m_thread = null;
    /// <summary>
    /// These are volatile so that DLStop, on another thread, sees the request in flight to abort
    /// it, and the worker sees the stop flag promptly.
    /// </summary>
    private volatile WebRequest m_request = null;
    private volatile bool m_bStop = false;

    private DelegateProgress m_onProgress;
    private DelegateDone m_onDone;
    private DelegateFinish m_onFinish;

    // 清空下载队列 (正在下载的停下)
    public void DLReset()
    {
        // The queue is cleared only after the worker has been stopped and joined.
        DLStop();
        lock (m_listTask)
        {
            m_listTask.Clear();
        }
    }

    // 排队: 从 url 下载到本地 path
    public void DLEnqueue(string path, string url)
    {
        DLTask task = new DLTask();
        task.path = path;
        task.url = url;
        lock (m_listTask)
        {
            m_listTask.Add(task);
        }
    }

    // 开始下载队列里的文件
    public void DLStart(DelegateProgress onProgress, DelegateDone onDone, DelegateFinish onFinish)
    {
        m_onProgress = onProgress;
        m_onDone = onDone;
        m_onFinish = onFinish;
        // The flag is cleared before the new thread starts, so a previous DLStop does not end this
        // run at once.
        m_bStop = false;

        m_thread = new Thread(DLThread);
        m_thread.IsBackground = true;
        m_thread.Start();
    }

    // 停止下载 (之后不再回调)
    public void DLStop()
    {
        m_bStop = true;
        WebRequest request = m_request;
        if (request != null)
        {
            // Aborting makes a blocked GetResponse or Read throw, so the worker reaches its
            // m_bStop check without waiting on the network.
            request.Abort();
        }
        if (m_thread != null)
        {
            // Join blocks the caller until the worker exits. After that, no callback from this run
            // can fire.
            m_thread.Join();
        }
        m_thread = null;
    }

    private void DLThread()
    {
        DLTask[] tasks;
        lock (m_listTask)
        {
            // The snapshot is taken under the same lock DLEnqueue and DLReset use, so the worker
            // never iterates the live list.
            tasks = m_listTask.ToArray();
        }

        bool bSuc = true;
        for (int i = 0; i < tasks.Length; i++)
        {
            Exception error = null;
            try
            {
                Download(tasks[i], i + 1, tasks.Length);
            }
            catch (Exception e)
            {
                error = e;
            }

            // Stop is checked before any callback. A download that was cancelled, including the
            // exception the abort caused, is never reported.
            if (m_bStop)
            {
                return;
            }
            m_onDone(tasks[i].path, error);
            if (error != null)
            {
                bSuc = false;
                // The first failure ends the run. The remaining files are skipped and onFinish
                // receives false.
                break;
            }
        }

        m_onFinish(bSuc);
    }

    private void Download(DLTask task, int nCurr, int nTotal)
    {
        string tmpPath = task.path + TMP_EXT;
        // The request is published before GetResponse so that DLStop can abort it during the
        // connect.
        m_request = WebRequest.Create(task.url);
        try
        {
            using (WebResponse response = m_request.GetResponse())
            using (Stream input = response.GetResponseStream())
            using (FileStream output = new FileStream(tmpPath, FileMode.Create, FileAccess.Write))
            {
                // ContentLength is -1 when the server sends no length, and progress then reports
                // total as -1.
                long total = response.ContentLength;
                long current = 0;
                byte[] buffer = new byte[BUFFER_SIZE];
                // The stop flag is checked once per chunk of up to BUFFER_SIZE bytes.
                while (!m_bStop)
                {
                    int n = Read(input, buffer);
                    if (n <= 0)
                    {
                        break;
                    }
                    output.Write(buffer, 0, n);
                    current += n;
                    if (m_onProgress != null)
                    {
                        m_onProgress(nCurr, nTotal, current, total);
                    }
                }
            }
        }
        finally
        {
            m_request = null;
        }

        // On cancel the partial ".DL" file is left behind and the real file is untouched.
        if (m_bStop)
        {
            return;
        }
        // The old file is replaced only after the whole download has succeeded. File.Delete
        // ignores a missing file, and File.Move needs the target gone.
        File.Delete(task.path);
        File.Move(tmpPath, task.path);
    }

    // 读网络数据: 网络出错算下载失败 (WebException), 只有写本地文件出错才是 IOException
    private static int Read(Stream input, byte[] buffer)
    {
        try
        {
            return input.Read(buffer, 0, buffer.Length);
        }
        catch (IOException e)
        {
            throw new WebException(e.Message, e);
        }
    }
}
