/*
 * Template for signed server calls. Execute builds a RequestParams form, lets the subclass add its
 * own fields, signs the result and queues a web task whose response goes to the subclass's
 * OnComplete.
 */
using System;
using UnityEngine;

/// <summary> базовый класс для работы с сервером, реализует общую структуру посылаемых запросов. 
/// Методы Sycn'а наследников реализуются через MakeRequest </summary>
public abstract class BaseRemoteRequest : IRemoteRequest
{
    protected abstract string ServerUrl { get; }
    protected abstract string Controller { get; }
    protected abstract string Method { get; }
    protected abstract void MakeRequest(RequestParams form);
    protected abstract void OnComplete(string result);
    
    public virtual void Execute()
    {
        var form = new RequestParams();
        // Order matters because the signature covers only fields already present. A MakeRequest
        // that re-adds "c", "a" or any other existing key throws, since RequestParams rejects
        // duplicate keys.
        PostRequestBuilder.AddGeneralParamsToForm(form, Controller, Method);
        MakeRequest(form);
        PostRequestBuilder.AddSigKeyToForm(form);

        var task = new WWWRequestTask(ServerUrl, form, OnComplete);

        TaskManager.Instance.AddTask(task);
    }

    protected bool CheckResponseIsError(string result, Action errorCallback)
    {
        // This is the same test as RequestHelper.IsErrorResponse, plus a warning log and the
        // optional callback. A true result tells the caller to stop.
        if (string.IsNullOrEmpty(result) || result.Contains("error") || !result.StartsWith("{"))
        {
            Debug.LogWarning("Synchroinisation error: " + result);

            if (errorCallback != null)
            {
                errorCallback();
            }
            return true;
        }

        return false;
    }
}
