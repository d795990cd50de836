/*
 * Keeps a game clock that can be slowed, sped up or paused on its own. deltaTime is Unity's frame
 * delta multiplied by the factor, Update adds it into time each frame, and Wait counts down with
 * it, so all three follow timeScale.
 */
using UnityEngine;
using System.Collections;
using System;

public class MiniGameRealTime : Singleton<MiniGameRealTime>
{
    public Single time { get { return this._accumulatedRealTime; } }
    public Single deltaTime { get { return Time.deltaTime * this._factor;} }

    public IEnumerator Wait(float seconds)
    {
        // The countdown runs in scaled time. With seconds 1 and timeScale 0.5 at 60 frames per
        // second, it takes about 120 frames, and while paused it never finishes.
        while (seconds > 0f)
        {
            seconds -= this.deltaTime;
            yield return 0;
        }
        yield return 1;
    }

    public float timeScale { 
        get { 
            return this._factor; 
        } 
        set {
            this._factor = value;
            if (this.onTimeScaleChanged != null)
            {
                this.onTimeScaleChanged(this._factor);   
            }
        } 
    }

    public event Action<Single> onTimeScaleChanged;

    public void PauseTime()
    {
        if (this.isInPause)
        {
            return;
        }

        this.timeScale = 0.0f;
    }

    public void ResumeTime()
    {
        // Resuming always sets the factor to 1, not back to the value it had before the pause.
        if (!this.isInPause)
        {
            return;
        }

        this.timeScale = 1.0f;
    }

    public Boolean isInPause { get { return this.timeScale == 0.0f;} }

    private Single _accumulatedRealTime;
    private Single _factor = 1.0f;

    private void Update()
    {
        this._accumulatedRealTime += this.deltaTime;
    }
}
