namespace PelbeLor.Library
{
	/// <summary>
	/// Lets a manager be created through its Instance (X.Instance.Create()), which is still null
	/// before the first Create.
	/// </summary>
	public static class TMonoSingletonExtension
	{
		public static T Create<T>(this T singleton) where T : TMonoSingleton<T>
		{
			return TMonoSingleton<T>.Create();
		}
	}
}
