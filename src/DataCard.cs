/// <summary>
/// Holds one card's name, which the reward canvas uses as its label.
/// </summary>
public class DataCard
{
	public string name;
}
