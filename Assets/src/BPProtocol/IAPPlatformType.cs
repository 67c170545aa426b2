/*
 * Declares an enum with no named values, so only cast integers can fill it.
 */
namespace BPProtocol
{
	public enum IAPPlatformType
	{
	}
}
