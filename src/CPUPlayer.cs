/*
 * Player subtype adding nothing beyond forwarding team and tower to the base constructor.
 */
using UnityEngine;

public class CPUPlayer : Player
{
	public CPUPlayer(Team _team, TowerEntity _tower) : base(_team, _tower) { }
}
