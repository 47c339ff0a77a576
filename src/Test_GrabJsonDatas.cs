/*
 * Downloads a JSON list of cities, then downloads the JSON at each city's zipcodes_endpoint. Every
 * successful response is saved as name.json under Application.persistentDataPath. Start fetches
 * the list, and its callback deserializes the list into tempObj entries and starts one more
 * download for each entry.
 */
using System;
using System.Collections;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Networking;

[Serializable]
public class tempObj
{
    public string name;
    public string zipcodes_endpoint;
}

public class Test_GrabJsonDatas : MonoBehaviour
{
    private void Start()
    {
        DownloadJson("Taiwan_Cities", "https://demeter.5fpro.com/tw/zipcode/cities.json", result =>
        {
            var tempObjs = JsonConvert.DeserializeObject<System.Collections.Generic.List<tempObj>>(result);

            foreach (var item in tempObjs)
            {
                // The per-city downloads pass no callback, so their data is only written to disk.
                DownloadJson(item.name, item.zipcodes_endpoint, null);
            }
        });
    }

    private void DownloadJson(string name, string url, Action<string> completeCallback)
    {
        StartCoroutine(Do_DownloadJson(name, url, completeCallback));
    }

    private IEnumerator Do_DownloadJson(string name, string url, Action<string> completeCallback)
    {
        using (var request = UnityWebRequest.Get(url))
        {
            yield return request.SendWebRequest();

            // Only a successful result is handled. Any other result writes nothing and does not
            // invoke the callback.
            switch (request.result)
            {
                case UnityWebRequest.Result.Success:
                    string filePath = Application.persistentDataPath + "/" + name + ".json";
                    // The name comes from downloaded data. A name such as "../x" resolves outside
                    // the folder and is skipped.
                    if (IsInsideFolder(Application.persistentDataPath, filePath))
                    {
                        File.WriteAllBytes(filePath, request.downloadHandler.data);
                    }
                    else
                    {
                        Debug.LogWarning("Skip writing outside persistent data folder: " + name);
                    }
                    // The callback runs even when the write was skipped.
                    completeCallback?.TryInvoke(request.downloadHandler.text);
                    break;
            }
        }
    }

    private static bool IsInsideFolder(string basePath, string filePath)
    {
        // Adding the separator stops a sibling such as "/data2" from matching the base "/data".
        string baseFull = Path.GetFullPath(basePath).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
        string fileFull = Path.GetFullPath(filePath);
        return fileFull.StartsWith(baseFull, StringComparison.Ordinal);
    }
}
