using UnityEngine;

#if !UNITY_WII
public class PrefabFont : MonoBehaviour {
    public string savedName;
}
#endif
