/// <summary>
/// Executes the skill on every frame in which triggering is allowed.
/// </summary>
public class OnTimeSpanTriggerSkillComponent : BaseTriggerSkillComponent
{
	protected override void Update()
	{
		base.Update();

		if (canTrigger && isInValidState)
		{
			ExecuteSkill();
		}
	}
}
