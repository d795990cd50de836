using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// Base for every lane-battle unit. Derived stats are base values times factors that status effects
/// rebuild through the Recalculate methods.
/// </summary>
public abstract class Entity : MonoBehaviour
{
	/// <summary>
	/// When set and it returns true, Attack() switches to DOING_SKILL and the normal attack event
	/// is not raised.
	/// </summary>
	public System.Func<bool> alternateAttackHandler;

	// States
	public enum EntityStatus
	{
		IDLE = 0,
		RUNWALKING,
		ATTACKING,
		KNOCKED_BACK,
		CELEBRATING,
		DYING,
		DEAD,
		UNDER_ATTACK,
		DEPLOY,
		DOING_SKILL,
	};
	public EntityStatus status;

	// Types
	public enum Type
	{
		None = 0,
		Character,
		Tower,
		Area,
	};
	/// <summary>
	/// The 'new' modifier hides the inherited Component.type member, so code holding a plain
	/// Component reference will not see this field.
	/// </summary>
	public new Type type;

	// Configured?
	protected bool configured;

	// Parts of the entity
	public RangeDetector				rangeDetector;
	public BoxCollider2D				mainCollider;
	public Transform					assetsContainer;	// El transform de la entidad en el que se realiza el instanciamiento de sus assets (el prefab del entity se organiza en base a 'searchers', 'assetsContainer' y 'resourcesContainer'.
	private SkeletonAnimation			_skAnim;
	/// <summary>
	/// Resolved lazily on first use. If assetsContainer is unassigned or has no SkeletonAnimation
	/// child, every use of skAnim fails.
	/// </summary>
	protected SkeletonAnimation			skAnim						{ get { if(_skAnim == null) { _skAnim = assetsContainer.GetComponentInChildren<SkeletonAnimation>(); }; return _skAnim; } }
	protected EntityAssetController		assetsController;
	
	public Team							team						{ get; private set; }
	public Transform					cannonTipTransform			{ get; private set; }
	
	// Info en el momento de ser instanciado
	public Vector2						entitySize					{ get; private set; }

	// Si puede o no atacar. Es usado por Habilidades u otros para sumar ese contador cuando una habilidad u otra cosa
	public uint							unableToAttackCounter;

	// Sólo usado para el cálculo de dónde se ubica la barra de energía del HUD
	public string						entityIdDM					{ get; private set; }
	
	// Indica si al morir produce una explosión de energía para la barra del HUD
	public bool							dropEnergy					{ get; private set; }
	
	// Velocidad de la Entidad. Utilizada por el Targeting Strategy en caso de Target movil
	public Vector3 						lastPosition				{ get; private set; }
	/// <summary>
	/// Units per second, measured each LateUpdate from the change in position. It is left unchanged
	/// while the minigame is paused.
	/// </summary>
	public Vector3 						velocity					{ get; private set; }

	// Multipliers from Ergonomy system
	private float						_atkFactor = 1.0f;
	/// <summary>
	/// Setting a factor raises its change event even when the value is the same, so listeners can
	/// rebuild cached stats.
	/// </summary>
	public float						atkFactor					{ get => _atkFactor;
		set {
			_atkFactor = value;
			TriggerOnAtkFactorChange();
		}
	}
	private float						_powerFactor = 1.0f;  
	public float						powerFactor 				{ get => _powerFactor;
		set {
			_powerFactor = value;
			TriggerOnPowerFactorChange();
		}
	}
	private float						_maxHpFactor = 1.0f;
	/// <summary>
	/// Setting maxHpFactor raises no event and does not touch currentHp, so callers must adjust
	/// current health themselves.
	/// </summary>
	public float						maxHpFactor					{ get => _maxHpFactor; 	
		set {
			_maxHpFactor = value;
		}
	}
	private float						_movementSpeedFactor = 1.0f;
	public float						movementSpeedFactor 		{ get => _movementSpeedFactor;
		set {
			_movementSpeedFactor = value;
			TriggerOnMovementSpeedFactorChange();
		}
	}
	private float						_attackCooldownTimeFactor = 1.0f;
	public float						attackCooldownTimeFactor 	{ get => _attackCooldownTimeFactor;
		set {
			_attackCooldownTimeFactor = value;
			TriggerOnCoolDownTimeFactorChange();
		}
	}
	private float						_damageReceivedFactor = 1.0f;
	/// <summary>
	/// Setting damageReceivedFactor raises no event; code reads it when damage is applied.
	/// </summary>
	public float						damageReceivedFactor 		{ get => _damageReceivedFactor; 
		set {
			_damageReceivedFactor = value;
		}
	}
	
	private float						_walkAnimSpeedFactor = 1.0f;
	public float						walkAnimSpeedFactor {
		get => _walkAnimSpeedFactor; 
		set {
			_walkAnimSpeedFactor = value;
		}
	}
	
	// Multipliers for Spell System
	private float						_attackAnimSpeedFactor = 1.0f;
	public float						attackAnimSpeedFactor {
		get => _attackAnimSpeedFactor;
		set {
			_attackAnimSpeedFactor = value;
		}
	}

	/// <summary>
	/// The Recalculate methods multiply together the matching components in this list, so it must
	/// hold the statuses that are active right now.
	/// </summary>
	public List<BaseEffectStatusComponent> appliedStatuses = new List<BaseEffectStatusComponent>();
	public List<Status> statusList = new List<Status>();

	public event System.Action 				OnRunWalkEvent;
	public event System.Action 				OnAttackEvent;
	public event ExecuteAttackEvent 		OnExecuteAttackEvent;
	public event System.Action 				OnKnockbackEvent;
	public event System.Action 				OnDieEvent;
	public event System.Action 				OnIdleEvent;
	public event System.Action 				OnVictoryEvent;
	public event System.Action<int> 		OnBeingHitEvent;
	public event System.Action<int> 		OnBeingHealedEvent;
	public event System.Action 				OnAtkFactorChange;
    public event System.Action 				OnPowerFactorChange;
	public event System.Action 				OnCoolDownTimeFactorChange;
	public event System.Action 				OnMovementSpeedFactorChange;
	public delegate void ExecuteAttackEvent(Entity target);
	
	// Triggerear eventos
	protected void 				TriggerRunWalkEvent()		{ if (OnRunWalkEvent != null) 			{ OnRunWalkEvent(); 				} }
	protected void 				TriggerAttackEvent()		{ if (OnAttackEvent != null) 			{ OnAttackEvent(); 					} }
	protected void 				TriggerOnExecuteAttackEvent(Entity target)	{ if (OnExecuteAttackEvent != null) 	{ OnExecuteAttackEvent(target); 	} }
	protected void 				TriggerKnockBackEvent()		{ if (OnKnockbackEvent != null) 		{ OnKnockbackEvent();				} }
	protected void 				TriggerDieEvent()			{ if (OnDieEvent != null) 				{ OnDieEvent(); 					} }
	protected void 				TriggerIdleEvent()			{ if (OnIdleEvent != null) 				{ OnIdleEvent(); 					} }
	protected void 				TriggerVictoryEvent()		{ if (OnVictoryEvent != null) 			{ OnVictoryEvent();					} }
	protected void 				TriggerBeingHitEvent(int amount) { if (OnBeingHitEvent != null) 	{ OnBeingHitEvent(amount);			} }
	protected void 				TriggerBeingHealedEvent(int amount) { if (OnBeingHealedEvent != null) 	{ OnBeingHealedEvent(amount);		} }
	private 	void 			TriggerOnAtkFactorChange()	{ if (OnAtkFactorChange != null) 		{ OnAtkFactorChange(); 				} }
	private 	void 			TriggerOnPowerFactorChange(){ if (OnPowerFactorChange != null) 		{ OnPowerFactorChange(); 			} }
	private 	void 			TriggerOnCoolDownTimeFactorChange() {if (OnCoolDownTimeFactorChange!=null)	{ OnCoolDownTimeFactorChange();		} }
	private 	void 			TriggerOnMovementSpeedFactorChange() {if (OnMovementSpeedFactorChange!=null){ OnMovementSpeedFactorChange();	} }
	
	public virtual	int			baseAtk						{ get { return 0; } }
	public virtual	int			basePower					{ get { return 0; } }
	// Posibilitar que entities tomen daño de diferentes Fuentes
	public	int			attack							{ get { return Extensions.CeilToInt(baseAtk * atkFactor); } }
	// Posibilitar que entities hagan daño por Fuerza o capacidades cognitivas (habilidades)
	public	int			power							{ get { return Extensions.CeilToInt(basePower * powerFactor); } }
	public virtual	int			baseMaxHp					{ get { return 0; } }
	public	int			currentHp						{ get; set; }
	/// <summary>
	/// An entity whose health was never set (0) already counts as dead.
	/// </summary>
	public	bool		isDead							{ get { return (currentHp <= 0) ? true : false; } }
	/// <summary>
	/// The value is rounded up, e.g. base 100 with factor 0.95 gives ceil(95.0) = 95, and with
	/// factor 0.951 gives 96.
	/// </summary>
	public 	int			maxHp { 
		get { 
			return Extensions.CeilToInt(baseMaxHp * maxHpFactor);
		}
	}
	public virtual  float		baseMoveSpeed				{ get { return 0; } }
	public virtual  float		baseKnockbackSpeed			{ get { return 0; } }
	public virtual  float		baseAttackCooldownTime 		{ get { return 0; } }
	public float				movementSpeed { get { return baseMoveSpeed * movementSpeedFactor; } }
	public float				knockBackSpeed				{ get { return baseKnockbackSpeed ; } } 
	/// <summary>
	/// A factor below 1 shortens the cooldown, e.g. a base of 2.0 s with factor 0.5 gives 1.0 s.
	/// </summary>
	public float				attackCooldownTime { 
		get { 
			return baseAttackCooldownTime * attackCooldownTimeFactor;
		} 
	}
	/// <summary>
	/// Each blocking source adds to unableToAttackCounter and removes its count later, so the
	/// entity can attack only when no source is left.
	/// </summary>
	public bool					isAbleToAttack				{ get { return (unableToAttackCounter == 0); } }

	public abstract void CancelSkillState();

	#region "Skills animations"
	private Coroutine				currentSkillAnimCoroutine;
	/// <summary>
	/// This is true from the moment a skill animation starts until it ends. The flag is not cleared
	/// when a later call stops the running animation.
	/// </summary>
	public bool						isDoingSkillAnimation { get { return (currentSkillAnimCoroutine != null); } }
	
	/// <summary>
	/// Stops any running skill animation and then waits one frame before starting the new one, so
	/// the reset in SkillAnimCoroutine takes effect.
	/// </summary>
	public IEnumerator				TriggerSkillAnim(string animationName, bool doesLoop, float loopDuration = -1.0f) {
		// Check if there is another current skill animation that's running
		if (currentSkillAnimCoroutine != null) {
			StopCoroutine(currentSkillAnimCoroutine);
		}
		
		yield return null;

		currentSkillAnimCoroutine = StartCoroutine(SkillAnimCoroutine(animationName, doesLoop, loopDuration));
	}
	private IEnumerator				SkillAnimCoroutine(string animationName, bool doesLoop, float loopDuration) {
		status = EntityStatus.DOING_SKILL;
		// No puede ser asignada el mismo nombre de animación otra vez seguida, por alguna razón (hay que RESETEARLA primero, y esperar un frame) 
		skAnim.AnimationName = null;
		skAnim.loop = doesLoop;
		skAnim.AnimationName = animationName;
		if (doesLoop == true) {
			// A looping skill runs for loopDuration seconds and then leaves the status at
			// DOING_SKILL. It does not go back to idle.
			yield return StartCoroutine(MiniGameRealTime.instance.Wait(loopDuration));
			currentSkillAnimCoroutine = null;
			yield break;
		}
		// This reads the animation that is on track 0 right after it was assigned. It counts
		// minigame time, so pauses and time scaling stretch the wait.
		float timeToWait = skAnim.state.GetCurrent(0).Animation.Duration;
		float currentCount = 0.0f;
		while(currentCount < timeToWait) {
			currentCount += MiniGameRealTime.instance.deltaTime;
			yield return null;
		}
		// Skip the return to idle if the entity started dying while the skill played, so the death
		// animation and state are kept.
		if (status != Entity.EntityStatus.DYING && status != Entity.EntityStatus.DEAD) {
			StartIddleAnimation();
		}
		currentSkillAnimCoroutine = null;
	}
	private void					StartIddleAnimation() {
		if (status != Entity.EntityStatus.DYING && status != Entity.EntityStatus.DEAD) {
			status = EntityStatus.IDLE;

			// No puede ser asignada el mismo nombre de animación otra vez seguida, por alguna razón (hay que RESETEARLA primero, y esperar un frame) 
			skAnim.AnimationName = null;
			skAnim.loop = true;
			skAnim.AnimationName = EntityAnimation.idle_01.ToString();
		}
	}
	#endregion
	
	/// <summary>
	/// Towers do not set dropEnergy, so it stays false for them.
	/// </summary>
	public virtual void Configure(TowerDefinition def, Team team) {
		this.entityIdDM = def.towerId;	// Je c'est pas convaincu du stockage de l'entityId, pourrait être enlevé pour passer un entityDM complet
		this.team = team;
		type = Type.Tower;
	}
	public virtual void Configure(CharacterDefinition def, Team team) {
		this.entityIdDM = def.characterId;
		this.dropEnergy = def.dropEnergy;	// Si se setea a TRUE es que puede producir energía cuando se muere
		
		this.team = team;
		type = Type.Character;
	}
	
	/// <summary>
	/// Must run after the assets are created under assetsContainer's first child, because both the
	/// cannonTip search and the new cannonTip use that child.
	/// </summary>
	protected IEnumerator GetCannonTipAndHeightFromEntityAsset() {
		if (assetsContainer == null) {
			Log.Error("Unable to get cannonTip because assetsContainer is null. Entity: {0}", gameObject.PathName());
			yield break;
		}

		// CannonTip
		cannonTipTransform = assetsContainer.GetChild(0).Find("cannonTip");		// Buscamos el cannonTip en el prefab del nivel, que con ese nombre debe ser colocado
		if (cannonTipTransform != null) {
			cannonTipTransform.gameObject.SetLayerOnAllRecursive(LayerMask.NameToLayer("Minigame"));
			// The shot origin is the deepest last child of the found cannonTip, not the cannonTip
			// itself.
			cannonTipTransform = cannonTipTransform.GetLastChild();
		}

		skAnim.loop = true; 
		skAnim.AnimationName = EntityAnimation.idle_01.ToString();
		// Bounds read in the same frame would still reflect the old pose.
		yield return null;		// Esperamos un frame para que la nueva pose sea actualizada (cuando le pasas un nuevo 'AnimationName' no se actualiza 'de inmediato')
		
		// Encontramos el tamaño de la Entidad y el punto a la altura del centro, necesario para configurar el 'rangeDetector'
		Bounds	skeletonBounds = skAnim.GetBounds(true);
		Vector2	entityCenter = skeletonBounds.center;
		entitySize = skeletonBounds.size;
		
		if (cannonTipTransform == null) {
			GameObject	cannonTipObject;
			// No existe 'cannonTip', así que será agregado
			cannonTipObject = new GameObject("cannonTip");
			cannonTipObject.transform.SetParent(assetsContainer.GetChild(0));
			cannonTipObject.transform.localScale = Vector3.one;
			cannonTipObject.transform.localPosition = entityCenter;
			cannonTipObject.transform.localRotation = Quaternion.identity;
			cannonTipObject.layer = LayerMask.NameToLayer("Minigame");
			// The default shot origin is at the vertical centre of the skeleton, shifted left by
			// half of its width.
			cannonTipObject.transform.localPosition += Vector3.left * (this.entitySize.x * 0.5f);
			cannonTipTransform = cannonTipObject.transform;
		}
		// Pushing the origin 50 units toward the camera keeps shots drawn in front of the
		// skeleton. This also applies to a cannonTip that already existed.
		cannonTipTransform.transform.localPosition += Vector3.back * 50.0f;
	}

	/// <summary>
	/// Uses half of the skeleton height scaled by the world Y scale. The result is wrong until
	/// GetCannonTipAndHeightFromEntityAsset has set entitySize.
	/// </summary>
	public Vector3 GetCenterPosition() {	// Se llama cada frame para decir dónde está el centro en relación a la posición en el mundo
		// Coloca el RangeDetector a la altura medida del esqueleto
		return (this.transform.position + Vector3.up * (entitySize.y * 0.5f * this.transform.lossyScale.y));
	}

	// Methods
	protected virtual void Idle() {
		status = EntityStatus.IDLE;
		TriggerIdleEvent();
	}
	
	protected virtual void RunWalk() {
		status = EntityStatus.RUNWALKING;
		TriggerRunWalkEvent();
	}
	
	protected virtual void Attack() {
		if (alternateAttackHandler != null && alternateAttackHandler.Invoke() == true) {
			status = EntityStatus.DOING_SKILL;
			return;
		}

		status = EntityStatus.ATTACKING;
		TriggerAttackEvent();
	}

	public virtual void KnockBack() {
		status = EntityStatus.KNOCKED_BACK;
		TriggerKnockBackEvent();
	}
	
	public virtual void ApplyDamage() {
	}
	
	public virtual void ReceiveDamage(int attackDamage) {
		// Hits of 1 or less raise no hit event. This base version does not change currentHp.
		if (attackDamage > 1) {
			TriggerBeingHitEvent(attackDamage);
		}
	}
	
	public virtual void ReceiveHeal(int amount) {
		if (amount > 0)
			TriggerBeingHealedEvent(amount);
	}
	
	protected virtual void ShowCombatText(float amount, MinigameNumberStat.NumberStatType numberType) {
	}
	
	public virtual void Die() {
		currentHp = 0;
		status = EntityStatus.DYING;
		TriggerDieEvent();
	}

	public virtual void Dispose() {
	}
	
	// La Entity ha ganado, para aplicar efectos de ganar
	public virtual void Win() {
		status = EntityStatus.CELEBRATING;
		TriggerVictoryEvent();
	}
	
	protected virtual void Update() {
	}

	private void LateUpdate() {
		UpdateVelocity();
	}

	private void UpdateVelocity() {
		if (MiniGameRealTime.instance.isInPause) {
			return;
		}

		// If deltaTime is zero while not paused, the division gives infinite or NaN velocity.
		velocity = (transform.position - lastPosition) / MiniGameRealTime.instance.deltaTime;
		lastPosition = transform.position;
	}
	
	/// <summary>
	/// Linear prediction of where the centre will be after deltaTime seconds, used to lead shots at
	/// moving targets.
	/// </summary>
	public Vector3 GetEstimatedCenterPosition(float deltaTime) {
		return GetCenterPosition() + (deltaTime * velocity);
	}

	#region recalculate_effects
	
	/// <summary>
	/// Effects stack by multiplication, e.g. a 0.5 slow with a 0.8 slow gives a factor of 0.4. With
	/// no matching statuses the factor is reset to 1.
	/// </summary>
	public void RecalculateMovementSpeedFactor() {
		float finalEffect = 1.0f;
		float finalAnimSpeedEffect = 1.0f;
		for (int i = 0; i < appliedStatuses.Count; ++i) {
			MovementSpeedEffectStatusComponent componentDM = (appliedStatuses[i] as MovementSpeedEffectStatusComponent);
			if (componentDM == null)
				continue;
			
			finalEffect *= componentDM.moveSpeedFactor;
			finalAnimSpeedEffect *= componentDM.walkAnimSpeedFactor;
		}

		movementSpeedFactor = finalEffect;
		walkAnimSpeedFactor = finalAnimSpeedEffect;
	}

	public void RecalculateMaxHpFactor() {
		float finalEffect = 1.0f;
		for (int i = 0; i < appliedStatuses.Count; i++) {
			var componentDM = appliedStatuses[i] as HpChangeEffectStatusComponent;

			if (componentDM == null) {
				continue;
			}

			finalEffect *= componentDM.maxHpFactor;
		}
		maxHpFactor = finalEffect;
	}

	public void RecalculateAtkDamageFactor() {
		float finalEffect = 1.0f;
		for (int i = 0; i < appliedStatuses.Count; ++i) {
			AttackDamageEffectStatusComponent componentDM = (appliedStatuses[i] as AttackDamageEffectStatusComponent);
			if (componentDM == null)
				continue;

			finalEffect		*= componentDM.effectAmount;
		}
		atkFactor = finalEffect;
	}

	public void RecalculateAtkSpeedFactor() {
		float finalEffect = 1.0f;
		float finalAnimSpeedEffect = 1.0f;
		for (int i = 0; i < appliedStatuses.Count; ++i) {
			AttackSpeedEffectStatusComponent componentDM = (appliedStatuses[i] as AttackSpeedEffectStatusComponent);
			if (componentDM == null)
				continue;
			
			finalEffect		*= componentDM.attackDelayFactor;
			finalAnimSpeedEffect *= componentDM.attackAnimSpeedFactor;
		}

		attackCooldownTimeFactor = finalEffect;
		attackAnimSpeedFactor = finalAnimSpeedEffect;
	}

	public void RecalculateDamageReceivedFactor() {
		float finalEffect = 1.0f;
		for (int i = 0; i < appliedStatuses.Count; ++i) {
			DamageReceivedEffectStatusComponent componentDM = (appliedStatuses[i] as DamageReceivedEffectStatusComponent);
			if (componentDM == null)
				continue;

			finalEffect *= componentDM.damageReceivedFactor;
		}

		damageReceivedFactor = finalEffect;
	}

	#endregion
}
