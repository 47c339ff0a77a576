/*
 * Caches downloaded textures by URL and batches requests for uncached images into
 * MultiImageDownloader. A caller polls TryGetImageTexture: a miss returns null and queues the URL,
 * and LateUpdate hands that frame's queue to the downloader in a single call. When the downloader
 * reports a finished request, the handler stores the texture and raises the complete event, or
 * raises the failed event. Listeners can then call TryGetImageTexture again to get the cached
 * texture.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class ImageLoader : MonoSingleton<ImageLoader>
{
    public Action<string> OnDownloadImageUnitCompleteEvent;
    public Action<string> OnDownloadImageUnitFailedEvent;

    /// <summary>
    /// Keyed by request.url. It only holds textures whose download succeeded, so failed URLs are
    /// requested again on the next miss.
    /// </summary>
    private IDictionary<string, Texture> _cachedImages = new Dictionary<string, Texture>();

    private Queue<string> _downloadQueue = new Queue<string>();

    protected override void Initial()
    {
        // Subscribing here ties this cache to the shared downloader, so every finished request
        // from it arrives in OnDownloadImageUnitCompleteHandler.
        MultiImageDownloader.Get().OnDownloadImageUnitCompleteEvent += OnDownloadImageUnitCompleteHandler;
    }

    protected override void Destroy()
    {
        MultiImageDownloader.Get().OnDownloadImageUnitCompleteEvent -= OnDownloadImageUnitCompleteHandler;
    }

    private void LateUpdate()
    {
        // Misses from the whole frame go out in one batch. A URL asked for several times in a
        // frame is enqueued several times, and Download drops the repeats.
        if (_downloadQueue.Count > 0)
        {
            MultiImageDownloader.Get().Download(_downloadQueue);
            _downloadQueue.Clear();
        }
    }

    /// <summary>
    /// Destroys every cached texture and empties the cache, so later lookups download the images
    /// again.
    /// </summary>
    public void ReleaseAllTexture()
    {
        foreach (var item in _cachedImages)
        {
            if (item.Value != null)
            {
                Destroy(item.Value);
            }
        }

        _cachedImages.Clear();
    }

    private void OnDownloadImageUnitCompleteHandler(UnityWebRequest request)
    {
        // A URL can finish twice if it was queued again after the earlier request had already been
        // handed out. The second result is dropped, so the cached texture is kept.
        if (_cachedImages.ContainsKey(request.url))
        {
            Debug.Log("Why? we already have: " + request.url);
            request.Dispose();
            return;
        }

        if (request.result != UnityWebRequest.Result.Success)
        {
            Debug.LogError("Download Failed: " + request.url);
            OnDownloadImageUnitFailedEvent?.TryInvoke(request.url);
        }
        else
        {
            Texture texture = ((DownloadHandlerTexture)request.downloadHandler).texture;

            if (texture == null)
            {
                Debug.LogError("Can't download: " + request.url);
                OnDownloadImageUnitFailedEvent?.TryInvoke(request.url);
            }
            else
            {
                _cachedImages.Add(request.url, texture);

                OnDownloadImageUnitCompleteEvent?.TryInvoke(request.url);
            }
        }

        request.Dispose();
    }

    /// <summary>
    /// Returns null on a miss and also queues the URL. A caller that keeps polling every frame
    /// queues it every frame until the download finishes, and Download skips URLs that are already
    /// pending or in flight.
    /// </summary>
    public Texture TryGetImageTexture(string urlKey)
    {
        if (!_cachedImages.ContainsKey(urlKey))
        {
            _downloadQueue.Enqueue(urlKey);

            return null;
        }

        return _cachedImages[urlKey];
    }
}
