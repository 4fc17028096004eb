/*
 * Enumerates currency kinds; None is first, so it is the default value.
 */
namespace TrollsModel
{
	public enum Currency
    {
        None,
        Gold,
        Supply,
		Gem
    }
}
