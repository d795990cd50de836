using Xunit;
using static Game.Tests.GameProcess;

namespace Game.Tests
{
    // The level editor (issue 18), from the start's --scene option: a thumbnail chosen, the first
    // foreground tile painted with it, a column of tiles added to every lane.
    public class LevelEditorTests
    {
        [Fact]
        public void TheEditorPaintsALaneTileAndAddsAColumn()
        {
            string log = RunScene("LevelEditorScene", "wait 1", "get TileManager.amountOfTiles.text",
                "tap TileManager.tileButtons.2.onTileButtonClick", "tap ForegroundTileController.onForegroundTileClick",
                "get ForegroundTileController.tileSprite.sprite.name", "tap TileManager.addTile",
                "get TileManager.amountOfTiles.text", "get TileManager.pixelsLength.text", "quit");
            Assert.Contains("[scene] loaded LevelEditorScene", log);
            Assert.Equal("fg_template_03", Value(log, "ForegroundTileController.tileSprite.sprite.name"));
            Assert.Equal(new[] { "1", "2" }, Values(log, "TileManager.amountOfTiles.text"));
            Assert.Equal("1024px", Value(log, "TileManager.pixelsLength.text"));
        }
    }
}
