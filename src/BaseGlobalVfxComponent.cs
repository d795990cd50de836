/*
 * Base for one global effect: GlobalVfx sets both fields, calls Init, and then Execute runs the
 * subclass coroutine.
 */
using System.Collections;
using UnityEngine;

public abstract class BaseGlobalVfxComponent : MonoBehaviour
{
    public GlobalVfx globalVfx;
    public GlobalVfxEffectDM datamodel;

    public virtual void Init() { }

    public void Execute()
    {
        StartCoroutine(ExecuteCoroutine());
    }

    protected abstract IEnumerator ExecuteCoroutine();
}
