using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TexturePackerAnimation : TexturePackerSprite
{
    private bool playing = false;
    /// <summary>
    /// Whether or not the animation Play()s automatically
    /// </summary>
    public bool playOnStart = true;
    /// <summary>
    /// How long to wait before beginning animation.
    /// </summary>
    public float delay = 0;
    /// <summary>
    /// Whether the animation loops back to frame zero when it finishes.
    /// </summary>
	public bool loop = true;
    /// <summary>
    /// Whether or not this animation should destroy itself when it completes.
    /// </summary>
    public bool destroyOnComplete = true;
	int currentFrame = 0;
    float waitTime = 0;
    Coroutine animateRoutine;
    /// <summary>
    /// Length of time (in seconds) of this animation.
    /// </summary>
    public float duration = 1f;
    protected override void Start()
    {
        Init();
    }
    protected void OnEnable()
    {
        if(playOnStart) {
            Play();
        }
    }
	public void Play()
	{
		animateRoutine = StartCoroutine(Animate());
	}
	public void Stop()
	{
		if(animateRoutine != null) {
			StopCoroutine(animateRoutine);
			animateRoutine = null;
		}
		playing = false;
	}
    /// <summary>
    /// Waits the delay first, then plays frames; with destroyOnComplete set it plays once even if
    /// loop is true.
    /// </summary>
    IEnumerator Animate()
    {
        yield return StartCoroutine(Singleton<MiniGameRealTime>.instance.Wait(delay));
        do {
            currentFrame = 0;
            float animationTime = 0;
            RenderFrame(currentFrame);
            playing = true;
            // Frame zero is already drawn; with no frames the coroutine ends here and never
            // reaches the destroy step.
            if(dataObject == null || dataObject.frameCount == 0) {
                Log.Warning("object without frames. {0}",metadata.name);
                yield break;
            }
            while(currentFrame < dataObject.frameCount && playing) {
                yield return null;
				animationTime += Singleton<MiniGameRealTime>.instance.deltaTime;
                // Frame index scales elapsed time to the frame count: duration 1, 10 frames, 0.25s
                // elapsed gives frame 2.
                int newFrame = (int)Mathf.Floor(animationTime / duration * dataObject.frameCount);
                // Index zero is already rendered, so only a change to a later frame triggers a
                // draw.
                if(newFrame == 0 || currentFrame == newFrame) {
                    // hasn't quite reached the next frame yet. Just wait.
                    continue;
                }
                currentFrame = newFrame;
                // Once elapsed time reaches duration the index hits frameCount, ending this pass
                // without rendering past the last frame.
                if(currentFrame >= dataObject.frameCount) {
                   break;
                }
                if(dataObject == null || dataObject.framesList == null || dataObject.framesList.Count == 0) {
                    Log.Warning("Unable to continue rendering because dataobject is null or frame count is empty");
                    break;
                }
                RenderFrame(currentFrame);
            }
        } while(loop && ! destroyOnComplete);
        // One extra frame passes before destroying, so the last rendered frame is shown.
        yield return null;
        if(destroyOnComplete) {
            Destroy(gameObject);
        }
    }
}
