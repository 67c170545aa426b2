/// <summary>
/// Frame rate and effect levels that QualityManager applies.
/// </summary>
public enum Quality
{
	Default,
	Low,
	High,
}
