/*
 * Downloads texture URLs in batches of limited size and reports each finished UnityWebRequest
 * through OnDownloadImageUnitCompleteEvent. Download removes duplicates and queues URLs, and
 * starts the Do_DownloadFiles coroutine unless one is already running. The coroutine starts up to
 * _maxConcurrentDownloads requests and waits until all of them are done.
 * HandleAllRequestsWhenFinished then reports and disposes them, and it either starts the next
 * batch or clears _isDownloading. _isDownloading and _requests are shared state between these
 * steps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;

public class MultiImageDownloader : MonoSingleton<MultiImageDownloader>
{
    public Action<UnityWebRequest> OnDownloadImageUnitCompleteEvent;
    [SerializeField]
    private int _maxConcurrentDownloads = 5;

    /// <summary>
    /// True from the start of a batch until a finished batch finds the queue empty. While it is
    /// true, Download only queues URLs, and the running chain of batches picks them up.
    /// </summary>
    private bool _isDownloading = false;

    private Queue<string> _urlsToDownload = new Queue<string>();

    private List<UnityWebRequestAsyncOperation> _requests = new List<UnityWebRequestAsyncOperation>();



    protected override void Initial()
    {
    }

    protected override void Destroy()
    {

    }

    public void Download(System.Collections.IEnumerable fileURLs)
    {
        // Skips a URL that is already waiting in the queue or belongs to an in-flight request. A
        // URL listed twice in one call is therefore queued once.
        foreach (string url in fileURLs)
        {
            if (_urlsToDownload.Contains(url))
            {
                continue;
            }

            bool isDownloading = false;
            foreach (UnityWebRequestAsyncOperation item in _requests)
            {
                if (item.webRequest.url == url)
                {
                    isDownloading = true;
                    break;
                }
            }
            if (isDownloading)
            {
                continue;
            }

            _urlsToDownload.Enqueue(url);
        }

        if (!_isDownloading)
        {
            StartCoroutine(Do_DownloadFiles());
        }
    }

    System.Collections.IEnumerator Do_DownloadFiles()
    {
        _isDownloading = true;

        // Only fills the free slots. With the limit at 5 and 12 URLs queued, the batches hold 5, 5
        // and 2 requests.
        for (int concurrentCounter = _requests.Count(); concurrentCounter < _maxConcurrentDownloads; concurrentCounter++)
        {
            if (_urlsToDownload.Count == 0)
            {
                break;
            }

            string url = _urlsToDownload.Dequeue();
            var uwr = UnityWebRequestTexture.GetTexture(url);

            _requests.Add(uwr.SendWebRequest());


        }

        // The whole batch waits for its slowest request before any result is reported or a new
        // request starts.
        yield return new UnityEngine.WaitUntil(() => IsAllRequestsDone(_requests));

        HandleAllRequestsWhenFinished(_requests);
    }

    private bool IsAllRequestsDone(IList<UnityWebRequestAsyncOperation> requests)
    {
        // All returns true for an empty list, so a coroutine that started nothing finishes at once
        // and clears _isDownloading.
        return requests.All(r => r.isDone);
    }

    private void HandleAllRequestsWhenFinished(IList<UnityWebRequestAsyncOperation> requests)
    {
        foreach (var item in requests)
        {
            // Every request is reported; a failed one is logged first, and the handler reads its result.
            RequestHasError(item);
            OnDownloadImageUnitCompleteEvent?.TryInvoke(item.webRequest);
        }

        // Disposal comes only after every subscriber has seen every request of the batch.
        foreach (UnityWebRequestAsyncOperation item in requests)
        {
            item.webRequest.Dispose();
        }
        requests.Clear();

        // Clearing first keeps the next batch's slot count starting from zero.
        if (_urlsToDownload.Count > 0)
        {
            StartCoroutine(Do_DownloadFiles());
        }
        else
        {
            _isDownloading = false;
        }

    }

    #region Utility
    private bool RequestHasError(UnityWebRequestAsyncOperation request)
    {
        string error = request.webRequest.error;

        if (string.IsNullOrEmpty(error))
        {
            return false;
        }

        UnityEngine.Debug.LogWarning(request.webRequest.url + " | " + error);

        return true;
    }
    #endregion
}
