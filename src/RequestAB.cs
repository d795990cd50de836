/*
 * Downloads or loads one asset bundle described by an AssetBundleDM and caches it on disk under
 * abCachePath. If a cached file exists, Load loads it or, when load is false, leaves it alone.
 * Otherwise it fetches the bundle with WWW, streams it to a _partial file in time-sliced chunks,
 * then moves that file into place and optionally loads it. Failed downloads clean up and retry
 * while retries remain, then readyCB and every registered callback receive the error, bundle and
 * data model.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

using ICSharpCode.SharpZipLib.GZip;

public class RequestAB {

    public AssetBundleDM abdm;

    public List<AssetBundleManager.GetAssetBundleCallback> callbacks = new List<AssetBundleManager.GetAssetBundleCallback>();

    public string error;

    public bool load;

    public bool loading;

    public Action readyCB;

    private WWW www;

    private AssetBundle ab;

    private bool canceled;

    /// <summary>
    /// Extra download attempts: the loop runs while this is at least zero and each retry decrements
    /// it, so a value of 2 allows three downloads.
    /// </summary>
    private int retries = AppConfig.networkRetries;

    public RequestAB(AssetBundleDM abdm, bool load, AssetBundleManager.GetAssetBundleCallback cb) {
        this.abdm = abdm;
        this.load = load;
        if (cb != null) {
            callbacks.Add(cb);
        }
    }

    /// <summary>
    /// Static, so one buffer pool is shared by every request.
    /// </summary>
    private static ByteArrayPool byteArrayPool = new ByteArrayPool();

    public IEnumerator Load() {
        loading = true;

        string url = abdm.CreateURL();
        string fileName = abdm.CreateFileName();

        string path = Path.Combine(AssetBundleManager.abCachePath, fileName);
        // The download is written to this side path and moved to path only after a complete write,
        // so an interrupted write does not leave a truncated file at path.
        string tempPath = path + "_partial";
        bool downloaded = false;

        AssetBundleManager.LogDebug("RequestAB.Load: load: {0}, url: {1}, path: {2}", load, url, path);

        while (retries >= 0) {
            if (File.Exists(path)) {
                if (load) {
                    AssetBundleManager.LogDebug("RequestAB.Load: About to load ab from disk: {0}", abdm.CreateFileName());
                    if (AppConfig.compressedAssetBundles)
                    {
                        var op = AssetBundle.LoadFromMemoryAsync(File.ReadAllBytes(path));
                        yield return op;
                        ab = op.assetBundle;
                    }
                    else
                        ab = AssetBundle.LoadFromFile(path);

                    if (canceled)
                        error = "The loading was canceled. AB: " + fileName;
                    // A canceled load keeps its cancel message; otherwise a null bundle gets a
                    // generic error.
                    if (ab == null && error == null)
                        error = "Can't load AssetBundle because of unknown reason. Unity prints on the log what happened. AB: " + fileName;
                }
                else {
                    break;
                }
            }
            else {
                var headers = new Dictionary<string, string>();
                if (!AppConfig.compressedAssetBundles)
                    headers.Add("Accept-Encoding", "gzip");

                www = new WWW(url, null, headers);
                downloaded = true;

                yield return www;
                if (canceled)
                    error = "The download was canceled.";
                else
                    error = www.error;
            }

            if (downloaded && error == null) {

                var fileStream = new FileStream(tempPath, FileMode.Create);
                var responseBytes = www.bytes;
                var contentEncoding = www.responseHeaders.TryGetValue("CONTENT-ENCODING");

                Stream stream;
                // Decompression needs both a gzip Content-Encoding header and the gzip magic bytes
                // 0x1f 0x8b at the start of the body; otherwise the bytes are written as received.
                if (!string.IsNullOrEmpty(contentEncoding) && contentEncoding.ToLowerInvariant().Equals("gzip") && responseBytes[0] == 0x1f  && responseBytes[1] == 0x8b) {
                    AssetBundleManager.LogDebug("RequestAB.Load: GZIP used for transfer of: {0}", url);
                    stream = new GZipInputStream(new MemoryStream(responseBytes));

                }
                else
                    stream = new MemoryStream(responseBytes);

                var bytes = byteArrayPool.Get();

                float startTime = Time.realtimeSinceStartup;
                int numBytes;
                // ReadChunk returns 0 both at the end of the stream and on a read error, which it
                // records in error.
                while ((numBytes = ReadChunk(stream, bytes)) > 0) {
                    try {
                        fileStream.Write(bytes, 0, numBytes);
                    } catch (Exception e) {
                        error = string.Format("Error writing AB to disk. Path: {0}, Error: {1}", tempPath, e);
                        break;
                    }
                    float currentTime = Time.realtimeSinceStartup;
                    // After more than 10 ms of copying, the coroutine yields a frame so large
                    // writes do not stall the main thread, and it checks for cancellation on
                    // resume.
                    if (currentTime - startTime > 0.01f) {
                        yield return null;
                        startTime = Time.realtimeSinceStartup;
                        if (canceled) {
                            error = "Writing AB to disk was canceled. Path: " + tempPath;
                            break;
                        }
                    }
                }

                byteArrayPool.Return(bytes);
                fileStream.Dispose();
                stream.Dispose();

                if (error != null) {
                    AssetBundleManager.LogDebug("RequestAB.Load: error writing file to disk: {0}", error);
                }
                else {
                    if (File.Exists(path)) {
                        AssetBundleManager.DeleteCachedAB(path);
                    }

                    if (File.Exists(tempPath)) {
                        File.Move(tempPath, path);
                        if (load) {
                            AssetBundleManager.LogDebug("RequestAB.Load: About to load ab: {0}", www.url);
                            // Compressed bundles come from the WWW response; uncompressed ones are
                            // loaded from the file just moved into place.
                            if (AppConfig.compressedAssetBundles)
                                ab = www.assetBundle;
                            else
                                ab = AssetBundle.LoadFromFile(path);
                            if (ab == null)
                                error = "Can't load AssetBundle because of unknown reason. Unity prints on the log what happened. URL: " + url;
                        }
                    }
                    else {
                        error = "Temporal file was removed while writting it witout canceling the request. Path: " + tempPath;
                        AssetBundleManager.LogDebug("RequestAB.Load: {0}", error);
                    }
                }
            }

            if (error != null) {
                if (downloaded) {
                    error += " URL: " + www.url;
                }
                if (www != null) {
                    // On error, any bundle from the WWW or loaded above is unloaded with its
                    // objects, and both cache files are removed so a bad file is not reused.
                    ab = www.assetBundle;
                }
                if (ab != null) {
                    ab.Unload(true);
                    ab = null;
                }
                if (File.Exists(path)) {
                    AssetBundleManager.DeleteCachedAB(path);
                }
                if (File.Exists(tempPath)) {
                    AssetBundleManager.DeleteCachedAB(tempPath);
                }
                // Only downloads retry; a failed load of a cached file deletes the file and ends
                // with the error. Clearing error lets the next pass, which now finds no cached
                // file, download again.
                if (downloaded && !canceled && retries > 0) {
                    AssetBundleManager.LogDebug("RequestAB.Load: Downloading/Loading again. Retries: {0}, URL: {1}", retries, www.url);
                    retries--;
                    error = null;
                    canceled = false;
                    www.Dispose();
                }
                else {
                    break;
                }
            }
            else {
                break;
            }
        }

        loading = false;

        if (downloaded) {
            www.Dispose();
            www = null;
        }

        InvokeCallbacks();
    }

    private int ReadChunk(Stream stream, byte[] bytes) {
        try {
            return stream.Read(bytes, 0, bytes.Length);
        } catch (Exception e) {
            error = string.Format("Error reading AB response. Error: {0}", e);
            return 0;
        }
    }

    private void InvokeCallbacks() {
        AssetBundleManager.LogDebug("RequestAB.InvokeCallbacks: count: {0}, for: {1}", callbacks.Count, abdm.CreateFileName());
        if (readyCB != null) {
            readyCB();
        }

        // Callbacks run in registration order after readyCB, so a queue's bookkeeping is updated
        // before callers see the result.
        for (int i = 0; i < callbacks.Count; i++) {
            callbacks[i](error, ab, abdm);
        }
    }

    /// <summary>
    /// A running request is stopped by disposing its WWW and then finishes through Load; a request
    /// that has not started calls its callbacks at once.
    /// </summary>
    public void Cancel() {
        canceled = true;
        if (loading) {
            if(www != null)
                www.Dispose();
        }
        else {
            InvokeCallbacks();
        }
    }

    private class ByteArrayPool : Pool<byte[]> {
        public ByteArrayPool() : base(10) {
        }

        public override byte[] Create() {
            // Each pooled buffer holds 16 KB, the most read and written per step; Reset leaves
            // contents as they are because each read overwrites the part that gets written.
            return new byte[16384];
        }

        public override void Reset(byte[] instance) {
        }
    }
}
