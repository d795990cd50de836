using Xunit;
using static Game.Tests.GameProcess;

namespace Game.Tests
{
    // The level editor, from the start's --scene option.
    public class LevelEditorTests
    {
        // A thumbnail chosen and a foreground tile painted with it; the map opens at the 4 columns the
        // editor keeps, so a removal there is refused, and a column is added to every lane, the enemy
        // tower moving onto the new last tile.
        [Fact]
        public void TheEditorPaintsALaneTileAndKeepsItsSmallestMap()
        {
            string log = RunScene("LevelEditorScene", "wait 1", "get TileManager.amountOfTiles.text",
                "tap TileManager.tileButtons.2.onTileButtonClick", "tap fgLaneTile2.onForegroundTileClick",
                "get fgLaneTile2.tileSprite.sprite.name", "tap TileManager.removeTile", "wait 1",
                "get TileManager.amountOfTiles.text", "tap TileManager.addTile", "wait 1",
                "get TileManager.amountOfTiles.text", "get TileManager.pixelsLength.text",
                "get TileManager.backgroundTiles.transform.childCount", "get enemyTower.transform.position.x", "quit");
            Assert.Contains("[scene] loaded LevelEditorScene", log);
            Assert.Equal("fg_template_03", Value(log, "fgLaneTile2.tileSprite.sprite.name"));
            Assert.Equal(new[] { "4", "4", "5" }, Values(log, "TileManager.amountOfTiles.text"));
            Assert.Equal("2560px", Value(log, "TileManager.pixelsLength.text"));
            Assert.Equal("3", Value(log, "TileManager.backgroundTiles.transform.childCount"));
            Assert.Equal("1024", Value(log, "enemyTower.transform.position.x"));
        }

        // In raid-boss mode the last tile takes an end piece, and the enemy tower goes on the close tile.
        [Fact]
        public void RaidBossEndPiecesArePaintedAndHoldTheEnemyTower()
        {
            string log = RunScene("LevelEditorScene", "wait 1", "tap BattleTypeSelector.onRaidBossButtonClick", "wait 1",
                "tap TileManager.tileTypeButtons.6.selectTileType", "tap TileManager.tileButtons.1.onTileButtonClick",
                "tap rbLastTile.onForegroundTileClick", "get rbLastTile.tileSprite.sprite.name",
                "tap TileManager.tileTypeButtons.3.selectTileType", "tap rbCloseTile.onForegroundTileClick",
                "get enemyTower.transform.position.x", "get rbCloseTile.transform.position.x", "quit");
            Assert.Equal("fg_template_raidboss_01b", Value(log, "rbLastTile.tileSprite.sprite.name"));
            Assert.Equal("1280", Value(log, "enemyTower.transform.position.x"));
            Assert.Equal("1280", Value(log, "rbCloseTile.transform.position.x"));
        }
    }
}
