/*
 * Collects POST fields as a key-to-object dictionary that PostRequestBuilder fills and signs, then
 * turns them into a WWWForm, either explicitly or through the implicit conversion operator.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class RequestParams
{
    private readonly Dictionary<string, object> _params = new Dictionary<string, object>();

    public RequestParams()
    {
    }

    public void AddField(string key, string value)
    {
        // Dictionary.Add throws on a duplicate key, so each field can be added only once.
        _params.Add(key, value);
    }

    public void AddField(string key, int value)
    {
        _params.Add(key, value);
    }

    public Dictionary<string, object> Fields
    {
        get
        {
            // Returns the live dictionary, not a copy, and AddSigKeyToForm reads it to build the
            // signature.
            return _params;
        }
    }

    public override string ToString()
    {
        var builder = new StringBuilder();
        foreach (var param in _params)
        {
            builder.Append(param.Key);
            builder.Append(":");
            builder.Append(param.Value);
            builder.Append("\n");
        }

        return builder.ToString();
    }

    public WWWForm ToWWWForm()
    {
        var form = new WWWForm();
        foreach (var param in _params)
        {
            // Ints keep their int type, and other values are sent as their ToString text.
            if (param.Value is int)
            {
                form.AddField(param.Key, (int) param.Value);
            }
            else
            {
                form.AddField(param.Key, param.Value.ToString());
            }
        }

        return form;
    }

    public static implicit operator WWWForm(RequestParams p)
    {
        return p.ToWWWForm();
    }
}
