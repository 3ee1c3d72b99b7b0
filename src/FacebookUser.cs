/// <summary>
/// A Facebook user as the graph answers it; Hashtable.toClass fills the fields of the same name.
/// </summary>
public class FacebookUser
{
	public string gender;
	public string locale;
}
