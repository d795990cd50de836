/*
 * Records its GameObject's name on Start, in edit mode as well as play mode.
 */
using UnityEngine;

[ExecuteInEditMode] // this is required..
public class DeleteOnEdit : MonoBehaviour {
    string gameObjectName;
    
    void Start() {
        gameObjectName = this.name;
    }
}
