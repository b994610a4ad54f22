// Stand-in for Vectrosity's LineType: how a line's points join up (only the kind the scripts use).
namespace Vectrosity
{
	public enum LineType
	{
		Continuous
	}
}
