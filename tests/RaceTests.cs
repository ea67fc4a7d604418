using System.Linq;
using UnityEngine;
using Xunit;

public class RaceTests
{
	[Fact]
	public void SinglePlayerRaceRunsToItsResults()
	{
		Play.Launch();
		int coins = PlayerPrefs.GetInt(Constants.Coins);
		Play.ToRace();
		Play.RaceToEnd();
		Assert.Equal(GameController.GameStatus.GAME_OVER, GameController.Status);
		int place = PlayerPrefs.GetInt(Constants.LastRacePlacing);
		Assert.InRange(place, 1, 4);
		Assert.Equal(coins + PetDashRewards.getReward(place, GameController.Difficulty.EASY), PlayerPrefs.GetInt(Constants.Coins));
	}

	[Fact]
	public void GestureDrawNeverGivesNeutral()
	{
		for (int i = 0; i < 200; i++)
			Assert.DoesNotContain(GameController.MoveGesture.NEUTRAL, Utils.RandomEnumNoRepetitions<GameController.MoveGesture>(4));
	}
}
