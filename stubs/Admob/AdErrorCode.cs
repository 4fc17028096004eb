// Stand-in for the game's AdMob plugin wrapper's load error codes.
namespace LorbeLia.Admob
{
	public enum AdErrorCode
	{
		NoFill
	}
}
