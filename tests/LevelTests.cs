/*
 * Holds the gas for three simulated seconds and expects the player's car over ten units further
 * and the distance label past ten.
 */
using UnityEngine;
using Xunit;

public class LevelTests
{
    [Fact]
    public void GasMovesThePlayersCarAndTheDistanceGrows()
    {
        var game = Game.StartLevel();
        Assert.True(game.gameStarted);
        float x = Game.PlayerCar.position.x;

        CarInput.instance.Gas();
        Game.Run(3);

        Assert.True(Game.PlayerCar.position.x > x + 10);
        Assert.True(int.Parse(game.DistanceTXT.text) > 10);
        Assert.Empty(Debug.errors);
    }
}
