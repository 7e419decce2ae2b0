// Stand-in for Save Game Free: the game imports BayatGames.SaveGameFree but uses nothing from it.
namespace BayatGames.SaveGameFree
{
	internal static class SaveGame
	{
	}
}
