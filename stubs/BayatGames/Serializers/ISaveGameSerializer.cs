// Stand-in for BayatGames.SaveGameFree.Serializers.ISaveGameSerializer: turns a saved object into text and back.
namespace BayatGames.SaveGameFree.Serializers
{
    public interface ISaveGameSerializer
    {
        string Serialize<T>(T obj);
        T Deserialize<T>(string text);
    }
}
