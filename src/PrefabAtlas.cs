using UnityEngine;

#if !UNITY_WII
public class PrefabAtlas : MonoBehaviour {
    public string savedName;
    public string spriteName;

    public class AtlasNameContainer {
        public string spriteName;
    }
}
#endif
