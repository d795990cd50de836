using UnityEngine;
using System.Collections;

/// <summary>
/// Projectile that carries its own copy of a Skill and runs the skill's effects where it lands.
/// </summary>
public class BaseSkillProjectile : BaseProjectile
{
	protected Skill	skill;
	private ParabolicProjectileMovement.MovementParams movementParams;
	
	public void	SetSkillInfo(Skill skill, ParabolicProjectileMovement.MovementParams _movementParams) {
		// Modo SpliteAndJump: Control de la altura máxima del arco del proyectil
		movementParams = _movementParams;

		// Propiedades de la habildiad aasociadas al proyectil
		this.skill = gameObject.AddComponent<Skill>();
		this.skill.casterTeam = skill.casterTeam;
		this.skill.interacterEntity = skill.interacterEntity;
		this.skill.power = skill.power;
		// Init must come after casterTeam, interacterEntity and power are set, because Init reads
		// them.
		this.skill.Init(skill.datamodel);	// Init posterior porque asume valores ya asignados anteriormente a 'casterTeam' y 'interacterEntity' al hacer el Init()
		this.skill.trigger.enabled = false;
		if (skill.interacterEntity != null && skill.datamodel.triggerDM.skillTriggerType == SkillTriggerType.ON_ATTACK) {
			// This initialises the trigger of the source skill, not the trigger of the copy, which
			// is disabled just above.
			skill.trigger.Init();
		}
	}
	
	protected override IEnumerator TriggerActionOnTarget(Entity target, Vector3 targetPosition) {
		((skill.behaviour as ProjectileBehaviourSkillComponent)).RunEffectsOnTarget(target, targetPosition);
		// Esperamos a que terminen los efectos del Behaviour, pues éstos a veces dependen de su 'Update()'
		yield return StartCoroutine(MiniGameRealTime.instance.Wait(this.skill.behaviour.GetEffectsMaxDelay));
		

		// El Destroy en el Behaviour se hace dentro del Behavior, al determinar que no existen más efectos ejecutándose
		yield return null;
	}
	
	/// <summary>
	/// Same as the base flight, but the movement receives the arc parameters passed to
	/// SetSkillInfo.
	/// </summary>
	protected override IEnumerator FireCoroutine(float range, Entity target, Vector3 targetPosition) {
		this.projectileAsset.SetActive(true);
		yield return StartCoroutine(this.projectileMovement.StartMovement(range, target, targetPosition, movementParams));
		this.projectileAsset.SetActive(false);
		yield return StartCoroutine(TriggerActionOnTarget(this.projectileDetector.lastTarget, this.projectileMovement.lastPosition));

		// El projectil se mueve en GameObjects que son utilzados solo para esto, por lo que al terminar, deben ser Destroy automáticamente
		Destroy(gameObject);
	}
}
