/*
 * Proxy component that is set up in the inspector with a data-model collection and an asset id. On
 * Start it checks the id and, when loadOnAwake is set, starts a coroutine that waits for the
 * initialization manager to report online.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class GeneralAssetLoader : PrefabProxy
{
    #region General assets

    [Tooltip("DataModel Collection name -> sheet name from datamodel")]
    [SerializeField]
    DataModelCollection datamodelCollection;

    [SerializeField]
    [Tooltip("Id from datamodel: based on Data Model Collection")]
    string assetId;

    [Tooltip("Start loading inmmediately?")]
    [SerializeField]
    bool loadOnAwake = true;

    [Tooltip("Before load, this object will be start active?")]
    [SerializeField]
    bool activateOnLoad = true;

    #endregion

    #region Unity Functions
    void Start()
    {
        // A null or empty id logs an error and skips loading, even when loadOnAwake is true.
        if (string.IsNullOrEmpty(assetId))
        {
            Log.Error("Unable to load asset from empty string ...\nCanceling load ...");
            return;
        }

        if (loadOnAwake)
            StartCoroutine(LoadAsset());
    }
    #endregion

    #region Functionality
    IEnumerator LoadAsset()
    {
        yield return StartCoroutine(Singleton<InitializationManager>.instance.WaitForOnline());
    }
    #endregion

    #region Enums
    public enum DataModelCollection
    {
        None,
        GeneralAssetsDM,
        EventScreenAssetsDM
    }
    #endregion
}
