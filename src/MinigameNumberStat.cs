using Holoville.HOTween;
using Holoville.HOTween.Plugins;
using UnityEngine;
using UnityEngine.UI;

///
/// Minigame number stat.
/// This class displays a value which shows the damage done to a unit or the healing it received in a level.
public class MinigameNumberStat : MonoBehaviour
{
    public enum NumberStatType
    {
        DAMAGE,
        DAMAGE_HERO,
        DAMAGE_ENEMY,
        HEAL,
        DEFAULT
    }

    [SerializeField]
    private Text text;

    private Tweener tweener;
    private Tweener tweenerScale;
    private bool restarting;

    private void Start()
    {
        // Hidden until Trigger activates it.
        gameObject.SetActive(false);
    }

    /**
     *   Display the value with a rising and scaling animation.
     *   @arg number The number to be displayed.
     *   @arg type The type of stat being displayed (damage, hero damage, enemy damage, healing)
     */
    public void Trigger(string number, NumberStatType type)
    {
        SetType(type);
        text.text = number;

        // Finishing any running tweens first runs their OnComplete, which restores position and
        // scale before the new start values are captured below.
        if (tweener != null)
        {
            tweener.Complete();
        }

        if (tweenerScale != null)
        {
            restarting = true;
            tweenerScale.Complete();
            restarting = false;
        }

        gameObject.SetActive(true);

        var initialPos = transform.localPosition;
        var initialScale = transform.localScale;

        // Rises 100 units over 0.8s; on completion the position snaps back so a pooled instance
        // starts from its original spot next time.
        tweener = HOTween.To(transform, 0.8E+0f, new TweenParms().Prop("localPosition", new PlugVector3Y(transform.localPosition.y + 100)).Ease(EaseType.EaseOutQuad).OnComplete(() =>
        {
            transform.localPosition = initialPos;
            tweener.Kill();
            tweener = null;
        }));

        // Scale grows from zero to full and back to zero along a curved path, so the number pops
        // in and vanishes.
        var vectors = new Vector3[]{Vector3.zero, Vector3.one, Vector3.zero};

        tweenerScale = HOTween.To(
            transform,
            0.8E+0f,
            new TweenParms().Prop("localScale", new PlugVector3Path(vectors, PathType.Curved)).Ease(EaseType.EaseOutCirc).OnComplete(() =>
            {
                // Only the scale tween returns the object to the pool; both tweens share the 0.8s
                // duration, so the rise is done by then.
                gameObject.SetActive(false);
                transform.localScale = initialScale;

                if (!restarting)
                {
                    DisposableSingleton<MinigameManager>.instance.minigameNumberStatPool.Return(this);
                }

                tweenerScale.Kill();
                tweenerScale = null;
            })
        );
    }

    private void SetType(NumberStatType type)
    {
        switch (type)
        {
            case NumberStatType.DAMAGE:
                text.color = Color.white;
                break;
            case NumberStatType.DAMAGE_HERO:
                text.color = Color.red;
                break;
            case NumberStatType.DAMAGE_ENEMY:
                text.color = Color.white;
                break;
            case NumberStatType.HEAL:
                text.color = Color.green;
                break;
            // Unlisted types fall back to red, matching hero damage.
            default:
                text.color = Color.red;
                break;
        }
    }
}
