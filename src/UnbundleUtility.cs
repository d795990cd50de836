/*
 * Copies the resource at one URL or path into a file and reports null or an error string through a
 * callback. It can run as a coroutine or block the calling thread.
 */
using System.Collections;
using System.IO;
using System.Threading;
using UnityEngine;

public static class UnbundleUtility {
    public delegate void UnbundleCallback(string error);

    public static IEnumerator UnbundleCoroutine(string from, string to, UnbundleCallback cb) {
        WWW download = new WWW(from);
        yield return download;
        if (download.error != null) {
            cb(download.error);
            yield break;
        }
        try {
            File.WriteAllBytes(to, download.bytes);
        }
        catch (System.Exception e) {
            cb("Exception: " + e.ToString());
            yield break;
        }
        cb(null);
    }

    public static string UnbundleBlocking(string from, string to) {
        string error = null;

        var e = UnbundleCoroutine(from, to, delegate(string err) {
            error = err;
        });

        // The first MoveNext runs up to yield download and exposes the WWW; the second runs the
        // rest, which calls the callback and sets error.
        e.MoveNext();
        WWW w = e.Current as WWW;

        while (!w.isDone) {
            Thread.Sleep(1);
        }

        e.MoveNext();

        return error;
    }
}
