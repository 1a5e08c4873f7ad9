/*
 * Builds and signs the POST fields for server requests. Nested parameters use keys of the form
 * p[node]...[last], made by CreateDeepKey and used by the array, dictionary and single-value
 * helpers, while AddGeneralParamsToForm adds routing and identity fields. AddSigKeyToForm must run
 * after every other field is added: it sorts all keys, concatenates key fragments and values of
 * the signed fields, and adds a two-stage MD5 as sig_key.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

public static class PostRequestBuilder
{
    public const string OS = "android";
    /// <summary>
    /// These fields are left out of the signature string. They include the identity fields from
    /// AddGeneralParamsToForm and the concat and sig_key fields this class adds itself.
    /// </summary>
    private static string[] ExcludeParamsFromSign = new []
    {
        "concat",
        "concat_auth",
        "appid",
        "key",
        "sig_key",
        "uid",
        "platform"
    };

    private static MyStringComparer _comparer = new MyStringComparer();

    public static void AddArrayToForm<T>(RequestParams form, IEnumerable<T> array, params string[] nodes)
    {
        var i = 0;
        foreach (var item in array)
        {
            // Keys are numbered from 0 in enumeration order, e.g. nodes ("items") give
            // p[items][0], p[items][1] and so on. Ints keep their int type, and anything else is
            // sent as its ToString text.
            var key = CreateDeepKey(i.ToString(), nodes);
            i++;

            if (item is int)
            {
                form.AddField(key, (item as int?).Value);
            }
            else
            {
                form.AddField(key, item.ToString());
            }
        }
    }

    public static void AddDictionaryToForm(RequestParams form, Dictionary<string, int[]> dict, string node)
    {
        foreach (var resId in dict.Keys)
            {
            for (var i = 0; i < dict[resId].Length; i++)
                {
                // Each array element gets its own key, e.g. node "res" with {"gold": [5, 7]} gives
                // p[res][gold][0] = 5 and p[res][gold][1] = 7.
                var key = CreateDeepKey(i.ToString(), node, resId);
                form.AddField(key, dict[resId][i]);
                }
            }
    }

    public static string CreateDeepKey(string lastKey, params string[] nodes)
    {
        // Example: CreateDeepKey("2", "a", "b") returns p[a][b][2], and with no nodes
        // CreateDeepKey("x") returns p[x].
        var builder = new StringBuilder("p");
        foreach (var node in nodes)
        {
            builder.Append("[");
            builder.Append(node);
            builder.Append("]");
        }
        builder.Append("[");
        builder.Append(lastKey);
        builder.Append("]");
        return builder.ToString();
    }

    public static void AddParamToForm(RequestParams form, string key, string value)
    {
        form.AddField(CreateDeepKey(key), value);
    }

    public static void AddParamToForm(RequestParams form, string key, int value)
    {
        form.AddField(CreateDeepKey(key), value);
    }

    public static void AddGeneralParamsToForm(RequestParams form, string controller, string method)
    {
        // uid, platform, appid and key are excluded from the signature, while c and a are signed.
        form.AddField("uid", SocialNetwork.Get.UserId);
        form.AddField("platform", SocialNetwork.Get.Platform);
        form.AddField("appid", SocialNetwork.Get.AppId);
        form.AddField("c", controller);
        form.AddField("a", method);
        form.AddField("key", RemoteService.ServerAuthTocken);
    }

    public static void AddAppVersionToForm(RequestParams form)
    {
        form.AddField("client_version", TrackedBundleVersion.current.version);
        form.AddField("os", OS);
    }

    public static void AddSigKeyToForm(RequestParams form)
    {
        var fields = form.Fields;
        var keys = fields.Keys.ToList();
        // Sorting fixes the concatenation order no matter in which order the fields were added.
        keys.Sort(_comparer);

        var seenPrefixes = new List<string>();
        var concatBuilder = new StringBuilder();
        foreach (var key in keys)
        {
            if (!ExcludeParamsFromSign.Contains(key))
            {
                // A key is split into bracket segments, and only the part not shared with an
                // earlier key is written. Example: p[dailyBonus] writes pdailyBonus, then a later
                // p[x] finds prefix p already seen, resets, and writes just x before its value.
                var segments = key.Replace("]", string.Empty).Split('[');
                var prefix = string.Empty;
                var appendKey = string.Empty;
                for (var substringId = 0; substringId < segments.Length; substringId ++)
                {
                    prefix += segments[substringId];
                    appendKey += segments[substringId];
                    if (!seenPrefixes.Contains(prefix))
                    {
                        seenPrefixes.Add(prefix);
                    }
                    else
                    {
                        appendKey = string.Empty;
                    }

                    if (substringId == segments.Length - 1)
                    {
                        concatBuilder.Append(appendKey);
                    }
                }

                concatBuilder.Append(fields[key]);
            }
        }

        if (Debug.isDebugBuild)
        {
            form.AddField("concat", concatBuilder.ToString());
        }
        // The signature is the MD5 of the concatenation, hashed again together with the stored
        // server auth token.
        var allMD5 = Md5Utils.GetMD5(concatBuilder.ToString());
        var fullKey = Md5Utils.GetMD5(allMD5 + RemoteService.ServerAuthTocken);

        form.AddField("sig_key", fullKey);
    }

    private class MyStringComparer: IComparer, IComparer<string>
    {
        /// <summary>
        /// Digit runs of 18 or more characters are compared as text, so long.Parse only sees at
        /// most 17 characters and stays within range.
        /// </summary>
        private const int MaxNumberChars = 18;

        int IComparer.Compare(object x, object y)
        {
            return Compare(x.ToString(), y.ToString());
        }

        /// <summary>
        /// Keys with different segment counts are compared as whole strings. Keys with equal counts
        /// are compared segment by segment, so p[list][2] sorts before p[list][10], and equal
        /// segments fall back to an ordinal comparison.
        /// </summary>
        public int Compare(string x, string y)
        {
            var xSegments = x.Replace("]", string.Empty).Split('[');
            var ySegments = y.Replace("]", string.Empty).Split('[');
            if (xSegments.Length != ySegments.Length)
            {
                return CompareString(x, y);
            }

            for (var i = 0; i < xSegments.Length; i++)
            {
                var result = CompareString(xSegments[i], ySegments[i]);
                if (result != 0)
                {
                    return result;
                }
            }

            return string.CompareOrdinal(x, y);
        }

        private int CompareString(string x, string y)
        {
            // зона ответственности private MyStringComparer
            // я постарался как мог обработать если строка начинается с минуса
            // но полноценного решения такой огерезанный компаратор, содержащий лишь необхомый для работы возможности
            // интерфейса IComparer, дать не может.
            var xNumericCount = GetNumericCharsCount(x);
            var yNumericCount = GetNumericCharsCount(y);

            // Numeric comparison applies only when both strings are made entirely of number
            // characters, e.g. "9" before "10" and "-3" before "2".
            if (xNumericCount > 0 &&
                xNumericCount == x.Length &&
                xNumericCount < MaxNumberChars &&
                yNumericCount > 0 &&
                yNumericCount == y.Length &&
                yNumericCount < MaxNumberChars)
            {
                return long.Parse(x).CompareTo(long.Parse(y));
            }
            else
            {
                return string.CompareOrdinal(x, y);
            }
        }

        private bool IsNumberChar(string str, int index)
        {
            // A leading + or - counts as numeric only when a digit follows it, so a lone "-" is
            // compared as text.
            return
                !string.IsNullOrEmpty(str) &&
                (Char.IsNumber(str[index]) ||
                index == 0 && str.Length > 1 &&
                (str[0] == '-' || str[0] == '+') && Char.IsNumber(str[1]));
        }

        private int GetNumericCharsCount(string str)
        {
            int numsCount = 0;
            for (int i = 0; i < str.Length; i++)
            {
                if (!IsNumberChar(str, i))
                {
                    break;
                }

                numsCount++;
            }

            return numsCount;
        }
    }
}
