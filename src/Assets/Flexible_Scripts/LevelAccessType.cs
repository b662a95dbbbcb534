/// <summary>
/// Three states in order: close, open and done.
/// </summary>
public enum LevelAccessType
{
	close,
	open,
	done
}
