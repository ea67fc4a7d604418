using Xunit;

public class DataTests
{
	[Fact]
	public void TablesParseWithTheGamesOwnParsers()
	{
		Play.Launch();
		PetDashDifficulty.parseCSV();
		PetDashRewards.parseCSV();
		Assert.Equal(0, PetSkinsData.getPetSkinDataById("jelly").price);
		Assert.Equal(PetSkinsData.Animal.Cat, PetSkinsData.getPetSkinDataById("nyan").petSpecies);
		foreach (int level in new[] { 1, 8, 15, 21 })
		{
			PetDashDifficulty d = PetDashDifficulty.getDifficulty(level);
			Assert.InRange(d.numGrounds, GroundManager.BASE_MIN_RACE_TRACK_LENGTH, GroundManager.BASE_MAX_RACE_TRACK_LENGTH);
			Assert.Equal(1.0, d.groundProbability[0] + d.groundProbability[1] + d.groundProbability[2] + d.groundProbability[3] + d.groundProbability[4], 6);
		}
		Assert.True(PetDashRewards.getReward(1, GameController.Difficulty.HARD) > PetDashRewards.getReward(4, GameController.Difficulty.EASY));
		Assert.Equal(PetDashPowerups.PowerupType.START_BOOST, PetDashPowerups.getPowerup("energyCookie").type);
		Assert.Equal("Do you really want to quit?", Strings.Get("game.quit"));
	}
}
