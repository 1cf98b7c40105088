// Stand-in for BayatGames.SaveGameFree.Encoders.ISaveGameEncoder: turns save text into stored text and back.
namespace BayatGames.SaveGameFree.Encoders
{
    public interface ISaveGameEncoder
    {
        string Encode(string input, string password);
        string Decode(string input, string password);
    }
}
