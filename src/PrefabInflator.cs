using UnityEngine;

//! Class for parsing and replacing info into prefabs when they come from the Resources folder.
//! If the prefab was download directly from an AssetBundle it doesn't need to be inflated, just instantiated.
public class PrefabInflator : MonoBehaviour {

    /// <summary>
    /// Strips the last extension, for example "Props/Wood.mat" becomes "Props/Wood". A name without
    /// a dot returns null rather than loading.
    /// </summary>
    public static T GetObjectFromResources<T>(string assetName) where T : Object {
        int idx = assetName.LastIndexOf('.');
        T t = null;
        if (idx >= 0) {
            string name = assetName.Remove(idx);
            t = Resources.Load<T>(name);
        }
        return t;
    }

    /// <summary>
    /// Restores each material recorded by PrefabMaterial from Resources. Renderers without that
    /// component keep their material.
    /// </summary>
    public void Inflate(GameObject instance) {
        // Inflate the materials
        foreach (var meshRenderer in instance.GetComponentsInChildren<MeshRenderer>(true)) {
            var prefabMaterial = meshRenderer.GetComponent<PrefabMaterial>();
            if (prefabMaterial == null)
                continue;

            string name = prefabMaterial.savedName;
            // remove the script so there's no reference to CloudContent
            Object.Destroy(prefabMaterial);

            // load it from the references to its resources
            meshRenderer.sharedMaterial = GetObjectFromResources<Material>(name);
        }
    }
}
