using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Loads pictures (players' photos) by URL once and keeps them: later asks for a URL get the kept
/// texture at once, and asks while it loads wait for the same download. A failed or empty URL
/// gives null.
/// </summary>
public static class ImageCashService
{
    private static readonly Dictionary<string, Texture2D> _textures = new Dictionary<string, Texture2D>();
    private static readonly Dictionary<string, List<Action<Texture2D>>> _loading = new Dictionary<string, List<Action<Texture2D>>>();

    public static void GetTexture(string url, Action<Texture2D> onLoaded)
    {
        Texture2D texture;
        if (string.IsNullOrEmpty(url))
        {
            onLoaded(null);
            return;
        }
        if (_textures.TryGetValue(url, out texture))
        {
            onLoaded(texture);
            return;
        }
        List<Action<Texture2D>> waiting;
        if (_loading.TryGetValue(url, out waiting))
        {
            waiting.Add(onLoaded);
            return;
        }
        _loading[url] = new List<Action<Texture2D>> { onLoaded };
        TaskManager.Instance.AddTask(new ImageLoaderTask(url), 0f, OnLoaded);
    }

    /// <summary>Drops the downloads under way; their callers are not called.</summary>
    public static void StopAllLoading()
    {
        TaskManager.Instance.AbortAllTasksOfType(typeof(ImageLoaderTask));
        _loading.Clear();
    }

    private static void OnLoaded(ITask task)
    {
        var loader = ((ImageLoaderTask)task).Loader;
        var texture = loader.error == null ? loader.texture : null;
        if (texture != null)
        {
            _textures[loader.url] = texture;
        }
        List<Action<Texture2D>> waiting;
        if (!_loading.TryGetValue(loader.url, out waiting))
        {
            return;
        }
        _loading.Remove(loader.url);
        foreach (var onLoaded in waiting)
        {
            onLoaded(texture);
        }
    }

    private class ImageLoaderTask : WWWLoaderTask
    {
        public ImageLoaderTask(string url) : base(url)
        {
        }
    }
}
