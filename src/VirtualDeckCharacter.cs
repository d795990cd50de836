/*
 * A deck slot without UI, driven by code, that spawns through LevelManager's enemyPlayer.
 * Configure assigns the character and waits for the minigame boot before marking the slot set, and
 * ButtonClick spawns it when it is off cooldown and affordable. Cooldown and reductions follow
 * DeckCharacter's arithmetic with every visual step removed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Manage the object for team's hero 
/// </summary>
public class VirtualDeckCharacter : DeckCharacter
{
	protected override IEnumerator Start ()
	{
		// Replaces the base Start, so no deck lookup or UI setup happens; only the sort method is
		// set.
		cooldownRatioManager.sortMethod = (a, b) => { return (int) (a.value - b.value); };
		yield break;
	}
	
	public IEnumerator Configure(CharacterDefinition def)
	{
		characterDefinition = def;
		
		while(DisposableSingleton<MinigameManager>.instance.bootStatus < MinigameManager.MinigameBootStatus.DONE)
		{
			yield return null;
		}
		
		coolDown = def.cooldown;
		currentCoolDown = 0;

		playGlowDone = false;
		isElectrifiedPlaying = false;
		
		isSet = true;
	}
	
	/// <summary>
	/// Refusals are silent, and the cooldown starts whether or not SpawnCharacterEntity reports
	/// success.
	/// </summary>
	public override void ButtonClick (){		
		if(DisposableSingleton<LevelManager>.instance.status != LevelManager.LevelStatus.STARTED){
			return;
		}
		
		// Affordability is checked against enemyPlayer, and the spawn goes through enemyPlayer as well.
		if (isSet == false || currentCoolDown > 0 || DisposableSingleton<LevelManager>.instance.enemyPlayer.CanUseResoruces(price) == false)
		{
			return;
		}
		
		DisposableSingleton<LevelManager>.instance.enemyPlayer.SpawnCharacterEntity(characterDefinition);
		currentCoolDown = coolDown;

		playGlowDone = false;
	}
	
	protected override void Update ()
	{
		if(isSet == false || Singleton<MiniGameRealTime>.instance.timeScale == 0 ||
			DisposableSingleton<LevelManager>.instance.status != LevelManager.LevelStatus.STARTED)
		{
			return;
		}
		
		if(currentCoolDown > 0)
		{				
			currentCoolDown = Mathf.Max(currentCoolDown - Singleton<MiniGameRealTime>.instance.deltaTime, 0);
		}
	}
	
	public override ulong ActivateCooldownReduction (float cooldownsRatio)
	{
		if(isSet == false)
		{
			return 0;
		}
		
		ulong index = cooldownRatioManager.PushItem(cooldownsRatio);
		// Same effective cooldown as the base class; setting currentCoolDown to 0 makes the slot
		// ready at once.
		coolDown = characterDefinition.cooldown * cooldownRatioManager.currentValue;
		currentCoolDown = 0;
		
		return index;
	}
	
	public override bool DeactivateCooldownReduction (ulong index)
	{
		if(isSet == false)
		{
			return true;
		}
		
		cooldownRatioManager.RemoveItem(index);
		if(cooldownRatioManager.isEmpty == false)
		{
			coolDown = characterDefinition.cooldown * cooldownRatioManager.currentValue;
			return false;
		}
		
		coolDown = characterDefinition.cooldown;
		currentCoolDown = coolDown;
		
		return true;
	}
}
