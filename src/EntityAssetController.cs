/*
 * Drives the Spine visuals of one battle entity from a pooled skeleton plus optional effect
 * objects. SetEntity subscribes to the entity's state events, fetches and parents the pooled
 * assets, and records which clips the skeleton actually has. Each event handler goes through
 * OnAnimateHanlder, which picks the clip, its loop flag and the one effect object to show.
 * Coroutines time what follows: AttackCycle returns an attacking character to idle, DeathCycle
 * unhooks and releases everything, and BeingHitCycle flashes a tint. SetEntity must run first,
 * because every other member reads the fields it fills.
 */
using UnityEngine;
using Spine;
using System.Collections;
using System.Collections.Generic;

public class EntityAssetController : MonoBehaviour
{
    protected Entity entity;
    protected EntityAssetType type;

    private GameObject entitySpineObject;
    private GameObject runWalkSpineObject;
    private GameObject attackSpineObject;
    private GameObject knockbackSpineObject;
    private GameObject deadSpineObject;
    /// <summary>
    /// At most one effect object is shown at a time; OnAnimateHanlder hides this one before it
    /// picks the next.
    /// </summary>
    private GameObject lastActivatedVfx;

	private SkeletonAnimation entityAnimation;
    private EntityAnimation currentAnimation;
    private List<AssetPoolReference> assetsPoolReference;
    private CharacterEntity characterEntity;

    /// <summary>
    /// Filled once in SetEntity with the six clips the handlers use, each mapped to whether the
    /// skeleton has it. OnAnimateHanlder indexes it directly, so any other key would throw
    /// KeyNotFoundException.
    /// </summary>
    private Dictionary<EntityAnimation, bool> animationNamesMap;

    /// <summary>
    /// True only while the hit flash is showing, so RefreshDefaultColor does not overwrite it;
    /// colors pushed during the flash are applied when it ends.
    /// </summary>
    private bool doingAutoColorChange = false;
    /// <summary>
    /// Stack of tint colors with white as its base; RefreshDefaultColor applies its currentValue.
    /// </summary>
    private GenericStackManager<Color> entityColorManager;

    /// <summary>
    /// Handlers are subscribed before the asset check, so events still arrive when no asset was
    /// found; OnAnimateHanlder then does nothing, because entityAnimation stays null.
    /// </summary>
    public void SetEntity(Entity e)
    {
        this.entity = e;
        this.entity.OnRunWalkEvent += this.OnRunWalkHandler;
        this.entity.OnAttackEvent += this.OnAttackHandler;
        this.entity.OnKnockbackEvent += this.OnKnockbackHandler;
        this.entity.OnDieEvent += this.OnDieHandler;
        this.entity.OnIdleEvent += this.OnIdleHandler;
        this.entity.OnVictoryEvent += this.OnVictoryHandler;
        this.entity.OnBeingHitEvent += this.OnBeingHitHandler;

        entityColorManager = new GenericStackManager<Color>(Color.white);
        assetsPoolReference = new List<AssetPoolReference>();
        // The pool fills the list in a fixed order as read below: 0 is the main skeleton, and 1 to
        // 4 are the run/walk, attack, knockback and death effect objects.
        AssetsPoolManager.instance.GetCharacterAsset(entity.entityIdDM, assetsPoolReference);

        // An explicit cast, so SetEntity throws InvalidCastException for any entity that is not a
        // CharacterEntity.
        characterEntity = (CharacterEntity)entity;

        if (assetsPoolReference.Count > 0)
        {
            this.entitySpineObject = this.assetsPoolReference[0].objectReference;

            this.entityAnimation = this.entitySpineObject.GetComponent<SkeletonAnimation>();
            if (this.entityAnimation == null)
            {
                Log.Error("Entity spine prefab doens't have a Skeleton Animation!! Check it!");
                return;
            }

            // The skin follows rarity for heroes, and for every entity in player-versus-CPU games;
            // Reset is called so the new initial skin is applied to the skeleton.
            if (entity.team == Team.HERO || LevelManager.instance.type == GameType.PLAYER_VS_CPU)
            {
                string skinName = string.Empty;
                switch (characterEntity.def.rarity)
                {
                    case CharacterRarity.COMMON:
                        skinName = "lv1";
                        break;
                    case CharacterRarity.UNCOMMON:
                        skinName = "lv2";
                        break;
                    case CharacterRarity.RARE:
                        skinName = "lv3";
                        break;
                    case CharacterRarity.SUPERRARE:
                        skinName = "lv4";
                        break;
                    case CharacterRarity.LEGENDARY:
                        skinName = "lv5";
                        break;
                }
                this.entityAnimation.initialSkinName = skinName;
                this.entityAnimation.Reset();
            }

            this.entityAnimation.instanceInGameplay = MinigameManager.instance != null;

            // Each effect object is parented under the main skeleton so it moves with it, placed
            // at the offset the pool stored, and hidden until OnAnimateHanlder shows it. Null
            // entries are skipped.
            if(this.assetsPoolReference.Count > 1)
            {
                //runWalkSpine
                this.runWalkSpineObject = this.assetsPoolReference[1].objectReference;
                if (this.runWalkSpineObject != null)
                {
                    this.runWalkSpineObject.transform.parent = this.entitySpineObject.transform;
                    this.runWalkSpineObject.transform.localPosition = this.assetsPoolReference[1].objectLocalPosition;
                    this.runWalkSpineObject.SetActive(false);
                }

                //attack vfx
                this.attackSpineObject = this.assetsPoolReference[2].objectReference;
                if (this.attackSpineObject != null)
                {
                    this.attackSpineObject.transform.parent = this.entitySpineObject.transform;
                    this.attackSpineObject.transform.localPosition = this.assetsPoolReference[2].objectLocalPosition;
                    this.attackSpineObject.SetActive(false);
                }

                //knockback vfx
                this.knockbackSpineObject = this.assetsPoolReference[3].objectReference;
                if (this.knockbackSpineObject != null)
                {
                    this.knockbackSpineObject.transform.parent = this.entitySpineObject.transform;
                    this.knockbackSpineObject.transform.localPosition = this.assetsPoolReference[3].objectLocalPosition;
                    this.knockbackSpineObject.SetActive(false);
                }

                //dead vfx
                this.deadSpineObject = this.assetsPoolReference[4].objectReference;
                if (this.deadSpineObject != null)
                {
                    this.deadSpineObject.transform.parent = this.entitySpineObject.transform;
                    this.deadSpineObject.transform.localPosition = this.assetsPoolReference[4].objectLocalPosition;
                    this.deadSpineObject.SetActive(false);
                }
            }

            //entity Spine
            this.entitySpineObject.transform.parent = this.entity.assetsContainer;
            this.entitySpineObject.transform.localScale = Vector3.one;
            this.entitySpineObject.transform.localPosition = Vector3.zero;

            // Hooks the Spine "attack" event to damage, so hits land on the clip's event keyframe.
            CreateEntityAnimationEvents(this.entity);

            // Clip existence is looked up once here, so later animation changes don't search the
            // skeleton data.
            animationNamesMap = new Dictionary<EntityAnimation, bool>();
            animationNamesMap.Add(EntityAnimation.walk_01, IsAnimationValid(EntityAnimation.walk_01));
            animationNamesMap.Add(EntityAnimation.attack_01, IsAnimationValid(EntityAnimation.attack_01));
            animationNamesMap.Add(EntityAnimation.knockback_01, IsAnimationValid(EntityAnimation.knockback_01));
            animationNamesMap.Add(EntityAnimation.idle_01, IsAnimationValid(EntityAnimation.idle_01));
            animationNamesMap.Add(EntityAnimation.death_01, IsAnimationValid(EntityAnimation.death_01));
            animationNamesMap.Add(EntityAnimation.victory_01, IsAnimationValid(EntityAnimation.victory_01));
        }
        else
        {
            Log.Warning("Setting entity " + entity.entityIdDM + " without an asset!");
        }
    }

    public void OnRunWalkHandler()
    {
        // Stopping by name only affects the AttackCycle started by name in OnAttackHandler.
        // Walking, knockback and death cancel its pending return to idle.
        this.StopCoroutine("AttackCycle");

        this.OnAnimateHanlder(EntityAnimation.walk_01);
    }


    public void OnAttackHandler()
    {
        this.StopCoroutine("AttackCycle");

        this.OnAnimateHanlder(EntityAnimation.attack_01);
        // It is stopped first, so only one AttackCycle runs even when attacks come back to back.
        StartCoroutine("AttackCycle");
    }


    public void OnKnockbackHandler()
    {
        this.StopCoroutine("AttackCycle");
        this.OnAnimateHanlder(EntityAnimation.knockback_01);
    }

    public void OnDieHandler()
    {
        this.StopCoroutine("AttackCycle");
        this.OnAnimateHanlder(EntityAnimation.death_01);
        this.StartCoroutine(DeathCycle());
    }

    /// <summary>
    /// Idle and victory leave a running AttackCycle alone.
    /// </summary>
    public void OnIdleHandler()
    {
        this.OnAnimateHanlder(EntityAnimation.idle_01);
    }

    public void OnVictoryHandler()
    {
        this.OnAnimateHanlder(EntityAnimation.victory_01);
    }

    public void OnBeingHitHandler(int amount)
    {
        StopCoroutine(BeingHitCycle());
        StartCoroutine(BeingHitCycle());
    }

    /// <summary>
    /// Example: for walk_01 with the clip present, the last effect is hidden, loop becomes true,
    /// the run/walk effect is shown and AnimationName is set to "walk_01". If the clip is missing,
    /// the old effect is still hidden, but the clip name and currentAnimation stay as they were, so
    /// FixedUpdate keeps the old speed factor.
    /// </summary>
    private void OnAnimateHanlder(EntityAnimation animation)
    {
        if (this.entityAnimation != null)
        {
            if (this.lastActivatedVfx != null)
            {
                this.lastActivatedVfx.SetActive(false);
            }
            this.lastActivatedVfx = null;

            // The default is no loop; only walk, idle and victory loop.
            this.entityAnimation.loop = false;

            if (animationNamesMap[animation])
            {
                switch (animation)
                {
                    case EntityAnimation.walk_01:
                        this.lastActivatedVfx = this.runWalkSpineObject;
                        this.entityAnimation.loop = true;
                        break;
                    case EntityAnimation.attack_01:
                        this.lastActivatedVfx = this.attackSpineObject;
                        break;
                    case EntityAnimation.knockback_01:
                        this.entityAnimation.loop = false;
                        this.lastActivatedVfx = this.knockbackSpineObject;
                        break;
                    case EntityAnimation.death_01:
                        this.lastActivatedVfx = this.deadSpineObject;
                        break;
                    case EntityAnimation.idle_01:
                        this.entityAnimation.loop = true;
                        break;
                    case EntityAnimation.victory_01:
                        this.entityAnimation.loop = true;
                        break;
                    default:
                        break;
                }

                // The enum member's name is used as the Spine clip name, so the two must match
                // exactly.
                this.entityAnimation.AnimationName = animation.ToString();
                this.currentAnimation = animation;
            }

            if (this.lastActivatedVfx != null)
            {
                this.lastActivatedVfx.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Waits for the attack clip's raw length as read from the skeleton data. It goes back to idle
    /// and resets the cooldown only if the character is still ATTACKING, so any state set meanwhile
    /// by other code is kept.
    /// </summary>
    public IEnumerator AttackCycle()
    {
        var animationTime = this.entityAnimation != null ? GetAnimationDuration(EntityAnimation.attack_01) : 0f;
        yield return StartCoroutine(Singleton<MiniGameRealTime>.instance.Wait(animationTime));

        if (this.characterEntity.status == Entity.EntityStatus.ATTACKING)
        {
            OnAnimateHanlder(EntityAnimation.idle_01);
            this.characterEntity.ResetCooldownTimer();
            this.characterEntity.status = Entity.EntityStatus.IDLE;
        }
    }

    /// <summary>
    /// Unsubscribing comes first, so no later event can re-animate or restart coroutines during
    /// death. After the death clip, the skeleton is set to walk and Reset, so the pooled object
    /// goes back to its start state. Only then are the assets released and the character disposed.
    /// </summary>
    public IEnumerator DeathCycle()
    {
        entity.OnRunWalkEvent -= this.OnRunWalkHandler;
        entity.OnAttackEvent -= this.OnAttackHandler;
        entity.OnKnockbackEvent -= this.OnKnockbackHandler;
        entity.OnDieEvent -= this.OnDieHandler;
        entity.OnIdleEvent -= this.OnIdleHandler;
        entity.OnVictoryEvent -= this.OnVictoryHandler;
        entity.OnBeingHitEvent -= this.OnBeingHitHandler;

        float animationTime = this.entityAnimation != null ? GetAnimationDuration(EntityAnimation.death_01) : 0f;

        yield return new WaitForSeconds(animationTime);

        //set run animation back to start estate
        OnAnimateHanlder(EntityAnimation.walk_01);
        if (this.entityAnimation != null) this.entityAnimation.Reset();

        ReleaseAssets();
        characterEntity.Dispose();
    }

    /// <summary>
    /// Tints the skeleton to red 1.0, green 0.25, blue 0.25 for 0.05 seconds, then clears the flag
    /// and restores the stacked color.
    /// </summary>
    public IEnumerator BeingHitCycle()
    {
        doingAutoColorChange = true;
        this.entityAnimation.skeleton.R = 1.0f;
        this.entityAnimation.skeleton.G = 0.25f;
        this.entityAnimation.skeleton.B = 0.25f;
        
        yield return new WaitForSeconds(0.05f);
        doingAutoColorChange = false;
        RefreshDefaultColor();
    }

    /// <summary>
    /// Returns the handle that RemoveColor needs for this color. The color shows right away unless
    /// a hit flash is active.
    /// </summary>
    public ulong SetNewColor(Color color)
    {
        ulong colorIndex = entityColorManager.PushItem(color);
        RefreshDefaultColor();
        return colorIndex;
    }

    public void RemoveColor(ulong colorIndex)
    {
        entityColorManager.RemoveItem(colorIndex);
        RefreshDefaultColor();
    }

    /// <summary>
    /// Only red, green and blue are written; the skeleton's alpha is left unchanged.
    /// </summary>
    public void RefreshDefaultColor()
    {
        if (doingAutoColorChange) { return; }
        var color = entityColorManager.currentValue;
        this.entityAnimation.skeleton.R = color.r;
        this.entityAnimation.skeleton.G = color.g;
        this.entityAnimation.skeleton.B = color.b;
    }

    /// <summary>
    /// The list is cleared after release, so this controller holds no pooled objects afterwards.
    /// </summary>
    private void ReleaseAssets()
    {
        AssetsPoolManager.instance.ReleaseCharacterAssets(this.assetsPoolReference);
        this.assetsPoolReference.Clear();
    }

    private bool IsAnimationValid(EntityAnimation animationId)
    {
        return IsAnimationValid(animationId.ToString());
    }

    /// <summary>
    /// False for a null or empty name; otherwise true only if the skeleton data has a clip with
    /// that name.
    /// </summary>
    private bool IsAnimationValid(string animationName)
    {
        if (string.IsNullOrEmpty(animationName))
        {
            return false;
        }

        return !(this.entityAnimation.state.Data.skeletonData.FindAnimation(animationName) == null);
    }

    private float GetAnimationDuration(EntityAnimation animationId)
    {
        return GetAnimationDuration(animationId.ToString());
    }

    /// <summary>
    /// Gives the clip length in seconds, or -1 when the name is empty or the clip is not found.
    /// </summary>
    private float GetAnimationDuration(string animationName)
    {
        if (string.IsNullOrEmpty(animationName))
        {
            Log.Error("GetAnimationLength:...Animation not found: {0}", animationName);
            return -1;
        }

        Spine.Animation anim = this.entityAnimation.state.Data.skeletonData.FindAnimation(animationName);
        if (anim == null) return -1;
        return anim.duration;
    }

	void CreateEntityAnimationEvents(Entity e)
    {
        this.entityAnimation.state.Event += delegate (Spine.AnimationState state, int trackIndex, Spine.Event ev)
        {
            if (ev.Data.Name == "attack")
                this.characterEntity.ApplyDamage();
        };

    }

    /// <summary>
    /// Example: with attackAnimSpeedFactor 1.5, the attack clip plays 1.5 times as fast. Clips
    /// other than attack and walk play at speed 1.
    /// </summary>
    void FixedUpdate()
    {
        if (this.entityAnimation == null)
        {
            return;
        }

        if (this.currentAnimation == EntityAnimation.attack_01)
        {
            this.entityAnimation.timeScale = this.entity.attackAnimSpeedFactor;
        }
        else if (this.currentAnimation == EntityAnimation.walk_01)
        {
            this.entityAnimation.timeScale = this.entity.walkAnimSpeedFactor;
        }
        else
        {
            this.entityAnimation.timeScale = 1;
        }
    }
}
