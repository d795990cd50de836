/// <summary>
/// The player's own side of a battle: spends the resources shown by the resource button and
/// spawns the heroes its deck buttons ask for, as the base Player does.
/// </summary>
public class HumanPlayer : Player
{
	public HumanPlayer(Team _team, TowerEntity _tower) : base(_team, _tower)
	{
	}
}
