/*
 * Declares an empty class that has only a parameterless constructor.
 */
namespace SYVIZA.Permission
{
	public class NormalDepartment
	{
		public NormalDepartment()
		{
		}
	}
}
