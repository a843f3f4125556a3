namespace draritra
{
	public static partial class MyExtensions
	{
	}
}
