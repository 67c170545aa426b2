// Stands in for UnityEngine.Experimental.Networking: files import the namespace but call nothing in it.
namespace UnityEngine.Experimental.Networking
{
	public class UnityWebRequest { }
}
