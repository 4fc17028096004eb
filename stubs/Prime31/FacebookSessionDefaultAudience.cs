// Stand-in for the Prime31 Facebook Android plugin's audience of published posts.
public enum FacebookSessionDefaultAudience
{
	Friends
}
