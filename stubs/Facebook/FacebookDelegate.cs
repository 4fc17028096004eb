// Stand-in for the Facebook SDK for Unity's result callback.
namespace Facebook
{
	public delegate void FacebookDelegate(FBResult result);
}
