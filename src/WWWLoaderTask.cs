using UnityEngine;
using IO = System.IO;

public class WWWLoaderTask : ITask
{
    private readonly string _cacheFileName;

    private WWW _www;
    private readonly string _url;

    public WWWLoaderTask(string url) : this(url, null)
    {
    }

    public WWWLoaderTask(string url, string cacheFileName)
    {
        _url = url;
        _cacheFileName = cacheFileName;
        DebugUtils.Log("...loading from WWW: " + url, DebugLevel.Debug);
    }

    /// <summary>
    /// Text, Loader and IsError read the request, so Start must have run first.
    /// </summary>
    public string Text
    {
        get { return _www.text; }
    }

    public WWW Loader
    {
        get { return _www; }
    }

    public bool IsError
    {
        get { return _www.error != null; }
    }

    public void Start()
    {
        _www = new WWW(_url);
    }

    public void Finished()
    {
    }

    public void Update()
    {
        if (_www == null) return;
        if (!_www.isDone) return;

        if (!IsError)
        {
            DebugUtils.Log("...WWW content loaded: " + _www.url, DebugLevel.Debug);

            // A null or empty cache name skips caching.
            if (!string.IsNullOrEmpty(_cacheFileName))
            {
                // File.Create replaces any existing file at the cache path.
                var file = IO.File.Create(_cacheFileName);
                try
                {
                    file.Write(_www.bytes, 0, _www.bytes.Length);
                }
                finally
                {
                    file.Close();
                }
                DebugUtils.Log("WWW content cached to: " + _cacheFileName, DebugLevel.Debug);
            }
        }
        else
        {
            DebugUtils.Log("...WWW content was not loaded: " + _www.url + " with error: " + _www.error, DebugLevel.Debug);
        }
    }

    public bool IsDone
    {
        get { return _www != null && _www.isDone; }
    }
}
