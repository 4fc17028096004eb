// Stand-in for the game's Windows roaming-settings wrapper's user record.
namespace LorbeLia.Roaming
{
	public class WindowsUser
	{
		public string FirstName { get; set; }
		public string DisplayName { get; set; }
		public byte[] AccountPicture { get; set; }
	}
}
