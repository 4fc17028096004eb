/// <summary>
/// Checks on a User: it is empty when it has no MegaUser or that has an empty Id; only a non-empty
/// user can be within ages 13 to 100 inclusive; and HasGender needs a non-empty gender.
/// </summary>
public static class UserExt{
	public static bool IsNullOrEmpty(this User me){
		if(me.MegaUser == null){
			return true;
		}
		if(string.IsNullOrEmpty(me.MegaUser.Id)){
			return true;
		}
		return false;
	}
	
	public static bool IsWithinAgeRange(this User me){
		if(IsNullOrEmpty(me)){
			return false;
		}
		if(me.Age > 0 && me.Age >= 13 && me.Age <= 100){
			return true;
		}
		return false;
	}

	public static bool HasGender(this User me)
	{
		if (!string.IsNullOrEmpty(me.Gender)) 
		{
			return true;
		}
		return false;
	}
}
