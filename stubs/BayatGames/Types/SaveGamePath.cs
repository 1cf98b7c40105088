// Stand-in for BayatGames.SaveGameFree.Types.SaveGamePath: the folder saves go to.
namespace BayatGames.SaveGameFree.Types
{
    public enum SaveGamePath
    {
        PersistentDataPath,
        DataPath
    }
}
