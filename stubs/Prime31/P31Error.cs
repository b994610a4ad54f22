// Stand-in for Prime31's P31Error: the error a failed Facebook login reports. The scripts only take it as a
// handler's parameter, and no login is made here, so it holds nothing.
namespace Prime31
{
	public class P31Error
	{
	}
}
