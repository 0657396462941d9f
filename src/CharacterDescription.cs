/// <summary>
/// The name and texts of one character or car, as CharacterDescriptionDb builds them. The long
/// description may be null; readers then show the short one.
/// </summary>
public class CharacterDescription
{
	public string name;
	public string shortDescription;
	public string longDescription;

	public CharacterDescription(string name, string shortDescription, string longDescription)
	{
		this.name = name;
		this.shortDescription = shortDescription;
		this.longDescription = longDescription;
	}
}
