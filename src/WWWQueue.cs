/*
 * Schedules RequestAB downloads with a cap on how many run at once. Enqueue records each request
 * by bundle id and appends it to a FIFO list. The loop started in the constructor moves requests
 * into running coroutines every 0.3 s while fewer than maxConcurrent are active. Each request's
 * readyCB, set here, removes it from the id table and frees a slot when it finishes, so lookups by
 * id cover both pending and running requests.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WWWQueue {

    public int Count {
        get { return queue.Count; }
    }

    public int maxConcurrent = 4;

    private int concurrentCount;
    private MonoBehaviour coroutineRunner;

    private YieldInstruction wait = new WaitForSeconds(0.3f);
    private LinkedList<RequestAB> queue = new LinkedList<RequestAB>();

    private Dictionary<int, RequestAB> requestABs = new Dictionary<int, RequestAB>();

    public WWWQueue(MonoBehaviour coroutineRunner, int maxConcurrent) {
        this.maxConcurrent = maxConcurrent;
        this.coroutineRunner = coroutineRunner;
        coroutineRunner.StartCoroutine(InternalLoop());
    }

    public bool Contains(int id) {
        return requestABs.ContainsKey(id);
    }

    public bool TryGet(int id, out AssetBundleDM abdm) {
        RequestAB requestAB;
        if (requestABs.TryGetValue(id, out requestAB)) {
            abdm = requestAB.abdm;
            return true;
        }

        abdm = null;
        return false;
    }

    public void AddCallbackToRequest(int id, bool load, AssetBundleManager.GetAssetBundleCallback cb) {
        RequestAB requestAB;
        if (requestABs.TryGetValue(id, out requestAB)) {
            requestAB.callbacks.Add(cb);
            // The new load flag overwrites the stored one and applies from the next point where
            // Load reads it.
            requestAB.load = load;
        }
    }

    public bool isLoading(int id) {
        RequestAB requestAB;
        if (requestABs.TryGetValue(id, out requestAB)) {
            return requestAB.loading;
        }
        return false;
    }

    private void Enqueue(RequestAB requestAB) {
        // Dictionary.Add throws for a bundle id already in the table, so only one request per id
        // is tracked at a time.
        requestABs.Add(requestAB.abdm.id, requestAB);

        queue.AddLast(requestAB);
        // Assigned on every Enqueue, so a transferred request reports to the queue it now belongs
        // to.
        requestAB.readyCB = delegate {
            AssetBundleManager.LogDebug("WWWQ.Enqueue.ReadyCallback for: {0}", requestAB.abdm.CreateFileName());
            requestABs.Remove(requestAB.abdm.id);
            if (concurrentCount > 0) {
                concurrentCount--;    
            }
        };
    }

    public void Cancel(int id) {
        RequestAB requestAB;
        if (requestABs.TryGetValue(id, out requestAB)) {
            // Canceling a request that has not started runs its callbacks, and readyCB,
            // immediately.
            requestAB.Cancel();
            requestABs.Remove(id);
            queue.Remove(requestAB);
        }
    }

    public void Enqueue(AssetBundleDM abdm, bool load, AssetBundleManager.GetAssetBundleCallback cb = null) {
        AssetBundleManager.LogDebug("WWWQ.Enqueue: abdm.id: {0}, {1}", abdm.id, abdm.CreateFileName());
        var requestAB = new RequestAB(abdm, load, cb);
        Enqueue(requestAB);
    }

    /// <summary>
    /// Moves a still-pending request to another queue and keeps its callbacks. A request that is
    /// already running stays in this queue and only receives the callback and load flag.
    /// </summary>
    public void TransferRequest(int id, WWWQueue toQueue, bool load, AssetBundleManager.GetAssetBundleCallback cb) {
        RequestAB requestAB;
        if (requestABs.TryGetValue(id, out requestAB)) {
            AssetBundleManager.LogDebug("WWWQ.TransferRequest: TransferingAB: {0}", requestAB.abdm.CreateFileName());
            requestAB.callbacks.Add(cb);
            requestAB.load = load;
            if (requestAB.loading) {
                return;
            }
            requestABs.Remove(id);
            queue.Remove(requestAB);
            toQueue.Enqueue(requestAB);
        } else {
            Log.Error("WWWQ.TransferRequest: request not found for id: " + id);
        }
    }

    public void CancelPending() {
        // Only waiting requests are canceled; running ones continue.
        while (queue.Count > 0) {
            var requestAB = queue.First.Value;
            queue.RemoveFirst();
            requestAB.Cancel();
        }
    }

    IEnumerator InternalLoop() {
        while (true) {
            // Started requests leave the list, so Count reports only waiting requests.
            while (queue.Count > 0 && concurrentCount < maxConcurrent) {
                var requestAB = queue.First.Value;
                queue.RemoveFirst();
                coroutineRunner.StartCoroutine(requestAB.Load());
                concurrentCount++;
            }

            // One WaitForSeconds is reused, so no new one is allocated on each poll.
            yield return wait;
        }
    }
}
