/*
 * Drives one battlefield character for either team. Configure copies stats from a
 * CharacterDefinition and sets the character's facing and collider size, then starts a coroutine
 * that finishes asset setup, starts walking, attaches skills and only then sets configured. Each
 * frame Update runs a small state machine over IDLE and RUNWALKING: the character walks until the
 * range detector reports an enemy, then attacks whenever its cooldown timer allows. Damage, heals,
 * knockbacks, death, victory and disposal override Entity and add sounds, floating numbers and
 * movement. Movement and height-following are timed by MiniGameRealTime's delta time rather than
 * Unity's.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Class treating all kind of unity gameobject, such as walkings, fights and behaves
/// @ Needs : - Box2DCollider2D on the main gameObject
/// </summary>
public class CharacterEntity : Entity
{
    /// <summary>
    /// Multiplier from characterDM.characterSize to collider units; a size of 150 gives a 1.5 by
    /// 1.5 collider.
    /// </summary>
    private const float HEROES_SCALE = 0.01f;
    /// <summary>
    /// Length of a knockback in minigame seconds. UpdateCharacterPosition also divides
    /// knockBackSpeed by it, so a knockback covers about knockBackSpeed times the speed factor in
    /// distance, whatever this value is.
    /// </summary>
    private const float KNOCKBACK_TIME = 1.0f;

    private CharacterDefinition _def;
    public CharacterDefinition def
    {
        get { return _def; }
    }

    private SfxCharactersDM sfxCharDM;

    public Vector3 movementDirection { get; protected set; }

    public override int baseAtk { get { return def.atk; } }
    public override int baseMaxHp { get { return def.hp; } }
    public override float baseMoveSpeed { get { return def.moveSpeed; } }
    public override float baseKnockbackSpeed { get { return def.knockBack; } }
    public override float baseAttackCooldownTime { get { return def.atkSpeed; } }

    /// <summary>
    /// Parent's local x, captured in Configure and added to this object's local x to get its
    /// battleground x for the height lookup.
    /// </summary>
    private float positionInBattlegroundOffset;
    /// <summary>
    /// Damage accumulated since the last knockback, compared in ReceiveDamage against a fraction of
    /// maxHp.
    /// </summary>
    private int currentKnockBackCounter;

    public List<Skill> skills = null;

    /// <summary>
    /// Seconds since the last reset, advanced only on Update's active path; attacks wait until it
    /// reaches attackCooldownTime.
    /// </summary>
    private float cooldownTimer = 0f;

    /// <summary>
    /// Local y captured in Configure; height offsets are applied relative to it, never to the
    /// current y.
    /// </summary>
    private float defaultHeight = -1f;

    // ===============================================================================================
    // ============================================ INIT =============================================
    // ===============================================================================================

    public override void Configure(CharacterDefinition def, Team team)
    {
        base.Configure(def, team);

        _def = def;
        currentHp = maxHp;
        movementDirection = (team == Team.HERO) ? Vector3.right : Vector3.left;
        // Heroes move right (x = 1), so their x scale is negated; enemies move left (x = -1) and
        // keep it, which mirrors the two teams relative to each other.
        transform.localScale = new Vector3(transform.localScale.x * (movementDirection.x * -1f), transform.localScale.y, transform.localScale.z);

        rangeDetector.Configure(this, def.characterDM.range, def.characterDM.range);

        mainCollider.gameObject.layer = (team == Team.HERO) ? 12 : 14;
        mainCollider.size = new Vector2(def.characterDM.characterSize * HEROES_SCALE, def.characterDM.characterSize * HEROES_SCALE);

        assetsController = assetsContainer.GetComponent<EntityAssetController>();
        // Without the asset controller Configure stops here: FinalCharacterInitialization never
        // starts, configured stays false and Update does nothing for this character.
        if (assetsController == null)
        {
            Log.Error("Missing EntityAssetController component in AssetsContainer!!");
            return;
        }

        assetsController.SetEntity(this);

        // Recorded before any movement, so it serves as the baseline for SetCurrentHeightOffset.
        defaultHeight = this.transform.localPosition.y;
        positionInBattlegroundOffset = gameObject.transform.parent.transform.localPosition.x;

        ClientDataModel.current.sfxCharactersDM.TryGetValue(def.characterDM.sfxCharactersId, out sfxCharDM);
        if (sfxCharDM == null)
        {
            Log.Error("Wrong sfxCharactersId! Cannot find the right sfxCharacters DM!");
        }
        Singleton<AudioFactory>.instance.PlaySfx(sfxCharDM.spawn_soundAssetsId);

        // Setup continues over later frames, and the character stays inert until that coroutine
        // sets configured.
        StartCoroutine(FinalCharacterInitialization());
    }

    private IEnumerator FinalCharacterInitialization()
    {
        yield return StartCoroutine(GetCannonTipAndHeightFromEntityAsset()); // needs to run AFTER assets are loaded
        yield return StartCoroutine(CharacterStartCoroutine());
        AttachSkills();

        // Set last, so Update ignores the character until assets, the first RunWalk and the skills
        // are all in place.
        configured = true;
    }

    /// <summary>
    /// Leaves a skill state by walking again, unless the character is dead, in which case it is
    /// left as it is.
    /// </summary>
    public override void CancelSkillState()
    {
        if (isDead == false)
        {
            RunWalk();
        }
    }

    private void AttachSkills()
    {
        if (string.IsNullOrEmpty(def.characterDM.skillSetId))
        {
            return;
        }

        // The list is created before the lookup. An unknown skillSetId therefore leaves an empty
        // list, while an empty skillSetId leaves skills null.
        skills = new List<Skill>();

        SkillSetDM skillSetDM = ClientDataModel.current.skillSetsDM.TryGetValue(def.characterDM.skillSetId);
        if (skillSetDM == null)
        {
            Log.Error("Unable to attach skills for character [{0}] because related skillSetId [{1}] doesn't exists in skillSetsDM", def.characterDM.characterId, def.characterDM.skillSetId);
            return;
        }

        foreach (SkillDM skillDM in skillSetDM.skills)
        {
            // Each SkillDM becomes its own Skill component on this GameObject. Its power is the
            // attack value read once here and is not updated afterwards.
            Skill skill = gameObject.AddComponent<Skill>();

            skill.interacterEntity = this;
            skill.casterTeam = team;
            skill.power = attack;       // add any bonuses to power here!
            skill.Init(skillDM);

            if (skill.behaviour != null)
            {
                // Behaviour assets load in a coroutine that is not awaited, so the skill joins the
                // list before they finish.
                StartCoroutine(skill.behaviour.LoadAssets());
            }

            skills.Add(skill);
        }
    }

    IEnumerator CharacterStartCoroutine()
    {
        RunWalk();
        yield break;
    }

    // ===============================================================================================
    // =========================================== UPDATES ===========================================
    // ===============================================================================================

    protected override void Update()
    {
        // Nothing advances while setup is unfinished, the minigame is paused or the level is not
        // STARTED. This includes the cooldown timer.
        if (configured == false || Singleton<MiniGameRealTime>.instance.isInPause == true ||
            DisposableSingleton<LevelManager>.instance.status != LevelManager.LevelStatus.STARTED)
        {
            return;
        }

        if (status == EntityStatus.DOING_SKILL)         // skipping all updates below if we're in the middle of a forced skill
        {
            return;
        }

        // The timer keeps growing in every active state, so a character that has walked long
        // enough can attack as soon as an enemy enters range.
        cooldownTimer += Singleton<MiniGameRealTime>.instance.deltaTime;

        switch (status)
        {
            case EntityStatus.DOING_SKILL:
                break;

            case EntityStatus.IDLE:
                // With no target, an idle character goes back to walking; with a target, it waits
                // in place for the cooldown.
                if (rangeDetector.enemiesInRange.Count == 0)
                {
                    RunWalk();
                }
                else
                {
                    if (isAbleToAttack && cooldownTimer >= attackCooldownTime)
                    {
                        Attack();
                    }
                }
                break;

            case EntityStatus.RUNWALKING:
                // While walking, the character attacks if a target is in range and the cooldown is
                // ready. It keeps moving if nothing is in range. It stops to Idle if a target is
                // in range but the cooldown is not ready.
                if ((rangeDetector.enemiesInRange.Count > 0) && (isAbleToAttack && cooldownTimer >= attackCooldownTime))
                {
                    Attack();
                }
                else if (rangeDetector.enemiesInRange.Count == 0)
                {
                    UpdateCharacterPosition(false);
                }
                else
                {
                    Idle();
                }
                break;
        }
    }

    public override void ApplyDamage()
    {
        if (rangeDetector.enemiesInRange.Count == 0)
        {
            return;
        }

        // Melee hits the closest enemy directly. Ranged spawns a projectile that deals the damage
        // later and reports back through onDealDamageCb.
        if (def.characterDM.characterAttackType == CharacterAttackType.MELEE)
        {
			Entity closestEnemy = null;
			int i = 0;
            // GetClosestEnemy is asked up to enemiesInRange.Count times until it returns a
            // non-null entity. For example, with two enemies in range, two null results end the
            // method with no damage, sound or event.
            while(closestEnemy == null)
			{
				if(i >= rangeDetector.enemiesInRange.Count)
				{
					return;
				}
				
				closestEnemy = rangeDetector.GetClosestEnemy();
				++i;
			}
			
            Singleton<AudioFactory>.instance.PlaySfx(sfxCharDM.attack_soundAssetsId);
            closestEnemy.ReceiveDamage(attack);
            TriggerOnExecuteAttackEvent(closestEnemy);
        }
        else if (def.characterDM.characterAttackType == CharacterAttackType.RANGED)
        {
            // The projectile object is parented to this character with unit local scale on the
            // Minigame layer, placed at the cannon tip, then moved 10 units along negative local
            // z.
            GameObject go = new GameObject("Projectile");
            go.SetLayerOnAllRecursive(LayerMask.NameToLayer("Minigame"));
            go.transform.parent = gameObject.transform;
            go.transform.localScale = Vector3.one;
            go.transform.position = cannonTipTransform.position;
            go.transform.localPosition += Vector3.back * 10f;

            Projectile proj = go.AddComponent<Projectile>();
            // Passing TriggerOnExecuteAttackEvent makes the attack event fire when the projectile
            // deals damage, not when it is fired.
            proj.onDealDamageCb = TriggerOnExecuteAttackEvent;
            proj.ConfigureAndAttack(def.characterDM.characterId, def.characterDM.projectileSpeed, attack, rangeDetector.GetClosestEnemy(), (int)def.rarity);

            Singleton<AudioFactory>.instance.PlaySfx(sfxCharDM.attack_soundAssetsId);
        }
    }

    public override void ReceiveDamage(int damageAmount)
    {
        // Characters at zero hp or below ignore further hits, so damage cannot trigger Die twice.
        if(currentHp <= 0){
            return;
        }

        // The scaled amount is the one used by base.ReceiveDamage, the hp loss, the knockback
        // counter and the floating text.
        damageAmount = (damageAmount * damageReceivedFactor).CeilToInt();

        base.ReceiveDamage(damageAmount);

        currentHp -= damageAmount;
        currentKnockBackCounter += damageAmount;

        ShowCombatText(damageAmount, MinigameNumberStat.NumberStatType.DAMAGE);

        // Death takes precedence over knockback; the knockback counter is checked only while hp
        // stays above zero.
        if (currentHp <= 0)
        {
            Die();
        }
        else if (currentKnockBackCounter >= def.characterDM.knockbackDamage * maxHp)
        {
            // Example: knockbackDamage 0.25 with maxHp 200 gives a threshold of 50. Hits of 30 and
            // 25 trigger the knockback on the second hit, and the counter resets to 0, dropping
            // the 5 over.
            KnockBack();
            currentKnockBackCounter = 0;
        }
    }

    public override void ReceiveHeal(int amount)
    {
        base.ReceiveHeal(amount);

        // Healing is capped at maxHp here.
        currentHp = Mathf.Min(currentHp + amount, maxHp);
        // The number shown is the requested amount, even when the cap absorbed part of it.
        ShowCombatText(amount, MinigameNumberStat.NumberStatType.HEAL);
    }

    protected override void ShowCombatText(float amount, MinigameNumberStat.NumberStatType numberStatType)
    {
        // DEFAULT becomes a team-specific damage type; other types pass through unchanged.
        if (numberStatType == MinigameNumberStat.NumberStatType.DEFAULT)
        {
            numberStatType = (team == Team.ENEMY) ? MinigameNumberStat.NumberStatType.DAMAGE_ENEMY : MinigameNumberStat.NumberStatType.DAMAGE_HERO;
        }

        MinigameNumberStat statText = DisposableSingleton<MinigameManager>.instance.minigameNumberStatPool.Get();

        statText.transform.position = transform.position;
        // Sideways jitter of up to 20 either way and an upward lift of characterSize, both scaled
        // by twice the foreground x scale. With a foreground scale of 0.5 the factor is 1.
        Vector3 randomOffset = Vector3.right * Random.Range(-20f, 20f);
        randomOffset *= DisposableSingleton<LevelManager>.instance.transformReferences.ForegroundElementsTransform.localScale.x * 2;
        statText.transform.position += randomOffset;
        statText.transform.position += Vector3.up * def.characterDM.characterSize * (DisposableSingleton<LevelManager>.instance.transformReferences.ForegroundElementsTransform.localScale.x * 2);

        statText.Trigger(amount.ToString(), numberStatType);
    }

    public override void Die()
    {
		// Enemies report their death to LootManager before Entity's own death handling runs.
		if(team == Team.ENEMY)
		{
			DisposableSingleton<LootManager>.instance.NotifyEnemyDeath(this);
		}

    	base.Die ();
    	
    	Singleton<AudioFactory>.instance.PlaySfx(sfxCharDM.death_soundAssetsId);
    }
    
    /// <summary>
    /// Lets other code restart the wait before the next attack; Update itself never resets this
    /// timer.
    /// </summary>
    public void ResetCooldownTimer(){
        cooldownTimer = 0f;
    }

    // ===============================================================================================
    // ======================================== BEHAVIOURS ===========================================
    // ===============================================================================================

    public void KnockBack(float customKnockBackSpeedFactor)
    {
        // Same as KnockBack() except the distance is scaled by customKnockBackSpeedFactor. This is
        // an overload, not an override.
        base.KnockBack();
        
        Singleton<AudioFactory>.instance.PlaySfx(sfxCharDM.knockBack_soundAssetsId);
        
        StartCoroutine(KnockBackCoroutine(customKnockBackSpeedFactor));
    }

    public override void KnockBack()
    {
        base.KnockBack();
        
        Singleton<AudioFactory>.instance.PlaySfx(sfxCharDM.knockBack_soundAssetsId);
        
        StartCoroutine(KnockBackCoroutine());
    }

    private IEnumerator KnockBackCoroutine(float customKnockBackSpeedFactor = 1f)
    {
        float knockBackTime = KNOCKBACK_TIME;
        // Runs for KNOCKBACK_TIME of minigame time, plus one frame because the check is >= 0,
        // moving backward each frame. RunWalk is then called unconditionally.
        while (knockBackTime >= 0)
        {
            UpdateCharacterPosition(true, customKnockBackSpeedFactor);
            knockBackTime -= Singleton<MiniGameRealTime>.instance.deltaTime;
            yield return null;
        }

        RunWalk();
    }

    public override void Win()
    {
        StartCoroutine(WinSequence());
    }

    private IEnumerator WinSequence()
    {
        // Random delay of 0 to 1 second, measured by WaitForSeconds in Unity's scaled time rather
        // than MiniGameRealTime. This spreads victory starts across characters.
        float randomTime = Random.Range(0f, 1f);
        yield return new WaitForSeconds(randomTime);

        base.Win();
        Singleton<AudioFactory>.instance.PlaySfx(sfxCharDM.victory_soundAssetsId);
    }

    protected override void Idle()
    {
        base.Idle();
        Singleton<AudioFactory>.instance.PlaySfx(sfxCharDM.idle_soundAssetsId);
    }
    
    public override void Dispose (){
		// Status becomes DEAD before removal from SpawnManager's list. Destroy takes effect only
		// at the end of the frame, so the sound below still plays.
		status = EntityStatus.DEAD;
    
		DisposableSingleton<SpawnManager>.instance.RemoveFromEntitiesElements(this);
        Destroy(gameObject);
		Singleton<AudioFactory>.instance.PlaySfx("SND1224");
	}

    // ===============================================================================================
    // ======================================== UTILITIES ============================================
    // ===============================================================================================

    private void UpdateCharacterPosition(bool isKnockBack, float customKnockBackSpeedFactor = 1f)
    {
        // Knockback moves against movementDirection, and normal movement follows it. Example:
        // knockBackSpeed 300 with factor 1 gives 300 units per minigame second over the one-second
        // knockback.
        float directionFactor = (isKnockBack) ? -1f : 1f;
        float moveDistance = (isKnockBack) ? (knockBackSpeed * customKnockBackSpeedFactor / KNOCKBACK_TIME) : movementSpeed;

        transform.localPosition += movementDirection * moveDistance * Singleton<MiniGameRealTime>.instance.deltaTime * directionFactor;
        SetCurrentHeightOffset(isKnockBack);
    }

    private void SetCurrentHeightOffset(bool isKnockback = false)
    {
        Vector3 currentPosition = transform.localPosition;
        // Battleground x, found by adding the parent offset captured in Configure.
        float currentXPosition = currentPosition.x + positionInBattlegroundOffset;
        float currentYValue = -1f;
        // The 256 shift applies to enemies walking and to heroes being knocked back, both of which
        // move left; every other case uses no shift.
        bool shouldCalculate = (team == Team.ENEMY && isKnockback == false) || (team == Team.HERO && isKnockback == true);
        float customOffset = (shouldCalculate) ? 256f : 0f;

        // The first entry in dictionary enumeration order whose key plus the shift exceeds the
        // current x sets the target height, which is defaultHeight plus its value. If no entry
        // matches, y is unchanged.
        foreach (KeyValuePair<float, float> keyValue in DisposableSingleton<LevelManager>.instance.minigameHeightOffset)
        {
            if (currentXPosition < keyValue.Key + customOffset)
            {
                // Eases toward the target instead of snapping. With movementSpeed 100 and a 0.02 s
                // frame, t is 0.01, closing 1% of the gap. The walking speed is also used during
                // knockback.
                currentYValue = Mathf.Lerp(currentPosition.y, defaultHeight + keyValue.Value, movementSpeed * Singleton<MiniGameRealTime>.instance.deltaTime / 200f);
                currentPosition.y = currentYValue;
                transform.localPosition = new Vector3(currentPosition.x, currentPosition.y, currentPosition.z);
                break;
            }
        }
    }
}
