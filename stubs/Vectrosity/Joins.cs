// Stand-in for Vectrosity's Joins: how a line's segments meet (only the kind the scripts use).
namespace Vectrosity
{
	public enum Joins
	{
		Fill
	}
}
