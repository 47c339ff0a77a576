/*
 * Sends student or society records as GET requests to two web app endpoints and reports the
 * outcome through callbacks. Each public method starts a coroutine on this singleton. The
 * coroutine packs the fields into a dictionary, turns it into a query string with AddBodyInGetUrl,
 * waits for the request, and then routes the reply to the complete or failed callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class WebAPI : MonoSingleton<WebAPI>
{
    private static readonly string STUDENT_APP_URL = "https://script.google.com/macros/s/STUDENT_SCRIPT_ID/exec";
    private static readonly string SOCIETY_APP_URL = "https://script.google.com/macros/s/SOCIETY_SCRIPT_ID/exec";
    
    protected override void Initial()
    {

    }

    protected override void Destroy()
    {

    }

    public void AddOrUpdateStudentData
    (
        string id,
        string name,
        string city,
        string school,
        string school_class,
        string school_no,
        string parent_name,
        string phone,
        string email,
        string score,
        Action<string> completeCallback,
        Action<string> failedCallback
    )
    {
        // Returns at once; the coroutine lives on this object, so the request stops if its
        // GameObject is destroyed or deactivated.
        StartCoroutine(Do_AddOrUpdateStudentData(id, name, city, school, school_class, school_no, parent_name, phone, email, score, completeCallback, failedCallback));
    }

    private System.Collections.IEnumerator Do_AddOrUpdateStudentData
    (
        string id,
        string name,
        string city,
        string school,
        string school_class,
        string school_no,
        string parent_name,
        string phone,
        string email,
        string score,
        Action<string> completeCallback,
        Action<string> failedCallback
    )
    {
        // Every value, score included, is a string; AddBodyInGetUrl sends a null value as an empty
        // parameter.
        IDictionary<string, string> body = new Dictionary<string, string>();
        body["id"] = id;
        body["name"] = name;
        body["city"] = city;
        body["school"] = school;
        body["school_class"] = school_class;
        body["school_no"] = school_no;
        body["parent_name"] = parent_name;
        body["phone"] = phone;
        body["email"] = email;
        body["score"] = score;

        string url = AddBodyInGetUrl(body, STUDENT_APP_URL);

        // The request is disposed when the block ends, after whichever callback runs.
        using (UnityWebRequest request = UnityWebRequest.Get(url))
        {
            // Yields until the request finishes, so request.result is only read afterwards.
            yield return request.SendWebRequest();

            // Connection, data processing and HTTP protocol errors all pass request.error to
            // failedCallback; only Success goes on to inspect the reply body.
            switch (request.result)
            {
                case UnityWebRequest.Result.ConnectionError:
                case UnityWebRequest.Result.DataProcessingError:
                    failedCallback.TryInvoke(request.error);
                    break;
                case UnityWebRequest.Result.ProtocolError:
                    failedCallback.TryInvoke(request.error);
                    break;
                case UnityWebRequest.Result.Success:
                    string json = request.downloadHandler.text;

                    try
                    {
                        // Success needs the reply's result field to equal "success" ignoring case,
                        // so "SUCCESS" passes. Any other value sends the raw JSON to
                        // failedCallback.
                        if (string.Equals(json.GetCommonResultObject().result, "success", StringComparison.OrdinalIgnoreCase))
                        {
                            completeCallback.TryInvoke(json);
                        }
                        else
                        {
                            failedCallback.TryInvoke(json);
                        }
                    }
                    catch (Exception e)
                    {
                        // Parse errors, and anything else thrown inside the try, reach
                        // failedCallback as the JSON joined with the exception text.
                        failedCallback.TryInvoke(json + ", " + e);
                    }
                    break;
                // Covers any other result value, such as InProgress.
                default:
                    failedCallback.TryInvoke("Something unexpected happened.");
                    break;
            }
        }
    }

    public void AddOrUpdateSocietyData
    (
        string id,
        string name,
        string phone,
        string email,
        string score,
        Action<string> completeCallback,
        Action<string> failedCallback
    )
    {
        // Same flow as the student call, but with five fields and the society endpoint.
        StartCoroutine(Do_AddOrUpdateSocietyData(id, name, phone, email, score, completeCallback, failedCallback));
    }

    private System.Collections.IEnumerator Do_AddOrUpdateSocietyData
    (
        string id,
        string name,
        string phone,
        string email,
        string score,
        Action<string> completeCallback,
        Action<string> failedCallback
    )
    {
        IDictionary<string, string> body = new Dictionary<string, string>();
        body["id"] = id;
        body["name"] = name;
        body["phone"] = phone;
        body["email"] = email;
        body["score"] = score;

        string url = AddBodyInGetUrl(body, SOCIETY_APP_URL);

        using (UnityWebRequest request = UnityWebRequest.Get(url))
        {
            yield return request.SendWebRequest();

            switch (request.result)
            {
                case UnityWebRequest.Result.ConnectionError:
                case UnityWebRequest.Result.DataProcessingError:
                    failedCallback.TryInvoke(request.error);
                    break;
                case UnityWebRequest.Result.ProtocolError:
                    failedCallback.TryInvoke(request.error);
                    break;
                case UnityWebRequest.Result.Success:
                    // The society reply goes through the same checks as the student reply.
                    string json = request.downloadHandler.text;

                    try
                    {
                        if (string.Equals(json.GetCommonResultObject().result, "success", StringComparison.OrdinalIgnoreCase))
                        {
                            completeCallback.TryInvoke(json);
                        }
                        else
                        {
                            failedCallback.TryInvoke(json);
                        }
                    }
                    catch (Exception e)
                    {
                        failedCallback.TryInvoke(json + ", " + e);
                    }
                    break;
                default:
                    failedCallback.TryInvoke("Something unexpected happened.");
                    break;
            }
        }
    }

    /// <summary>
    /// Appends each pair as key=value, with '?' before the first pair and '&amp;' before the rest,
    /// in the dictionary's enumeration order. Values are escaped with Uri.EscapeDataString but keys
    /// are not, and a null value leaves just "key=". Example: {id:"A1", name:"x y"} gives
    /// base?id=A1&amp;name=x%20y, and an empty dictionary returns the base URL unchanged.
    /// </summary>
    private string AddBodyInGetUrl(IDictionary<string, string> body, string baseUrl)
    {
        string url = baseUrl;

        bool isFirstKeyValue = true;
        foreach (var pair in body)
        {
            string connector = isFirstKeyValue ? "?" : "&";
            string value = pair.Value == null ? null : Uri.EscapeDataString(pair.Value);
            url += connector + pair.Key + "=" + value;
            isFirstKeyValue = false;
        }

        return url;
    }

    /// <summary>
    /// Builds or finds the instance once the first scene has loaded.
    /// </summary>
    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.AfterSceneLoad)]
    static private void OnLoad()
    {
        Get();
    }
}
