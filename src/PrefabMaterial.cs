using UnityEngine;

/* //! PrefabMaterial Class
 * \ingroup Interfaces * Component to associate a material with a prefab */
public class PrefabMaterial : MonoBehaviour {
    /// <summary>
    /// Resource path including the extension, as expected by GetObjectFromResources.
    /// </summary>
    public string savedName;
}
