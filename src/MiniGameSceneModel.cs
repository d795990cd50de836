using System.Collections.Generic;

/// <summary>
/// Setup data for one battle, passed to MinigameManager.Init.
/// </summary>
public class MiniGameSceneModel : SceneModel {
    public GameType gameType;
    
    // terrainId to set terrain layout and background
    public string terrainId;

    // the stageDef is used as the "Level design", this define which enemies will be spawned during the Wave based battle and how long this battle will last (gametime)
    public StageDefinition stageDef;

    public List<string> powers;

    public string[] loots;

    /// <summary>
    /// Battles are NORMAL unless set otherwise.
    /// </summary>
    public MiniGameBattleType battleType = MiniGameBattleType.NORMAL;
    public CharacterDefinition[] enemyDeck;
    public string enemyPicUrl;
    public string enemyName;
    public string enmyRank;
    public int enemyLevel;
    public int enemyAPPoints;
    public float enemyDeckPower;
    public float heroDeckPower;
}
