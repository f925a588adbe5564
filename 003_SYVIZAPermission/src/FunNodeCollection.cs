/*
 * Gives an ArrayList a read indexer typed as FunNode; adding and setting still use the untyped
 * ArrayList members.
 */
using System.Collections;
using SYVIZA.DB;
namespace SYVIZA.Permission
{
	/// <summary>
	/// FunNodeCollection
	/// </summary>
	public class FunNodeCollection : System.Collections.ArrayList
	{
		public new FunNode this[int index] 
		{
			get 
			{
				return (FunNode) base[index];
			}
		}
		public FunNodeCollection() 
		{
		}
	}
}
