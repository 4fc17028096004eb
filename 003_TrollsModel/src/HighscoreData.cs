/*
 * Single integer score; ToString prints the bare number, which is how AccountData.ToString shows
 * highscores.
 */
using ProtoBuf;

namespace TrollsModel
{
    [ProtoContract]
    public class HighscoreData
    {
        [ProtoMember(1)] public int IntScore;

        public override string ToString()
        {
            return IntScore.ToString();
        }
    }
}
