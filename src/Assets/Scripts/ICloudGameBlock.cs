/// <summary>
/// Contract for a block of game data that is saved and loaded as a string.
/// </summary>
public interface ICloudGameBlock
{
	string Load();
	void Save(string blockData);
}
