/*
 * Device platform codes, with kUnknown at zero so a default value reads as unknown.
 */
namespace BPProtocol
{
	public enum DevicePlatformType
	{
		kUnknown = 0,
		kAndroid = 1,
		kiOS = 2
	}
}
