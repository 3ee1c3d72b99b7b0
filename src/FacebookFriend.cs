/// <summary>
/// One entry of the graph's friend list; Hashtable.toClass fills the fields of the same name.
/// </summary>
public class FacebookFriend
{
	public string id;
	public string name;
}
