/*
 * Sends a form to a URL with Unity's WWW and, on completion, hands the callback either the error
 * string or the response text.
 */
using System;
using UnityEngine;

public class WWWRequestTask : ITask
{
    private WWW _www;
    private readonly string _url;
    private readonly WWWForm _form;
    private readonly Action<string> _onComplete;

    public WWWRequestTask(string url, WWWForm form, Action<string> onComplete = null)
    {
       Debug.Log("WWW request to url : " + url); 
        _url = url;
        _form = form;
        _onComplete = onComplete;
    }

    public void Start()
    {
        _www = new WWW(_url, _form);
    }

    public void Finished()
    {
        //Adding support for error
        if (_onComplete != null) _onComplete(_www.error ?? _www.text);
    }

    public void Update()
    {
    }

    public bool IsDone
    {
        // False until Start has created the request.
        get { return _www != null && _www.isDone; }
    }
}
