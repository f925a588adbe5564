namespace SYVIZA.Permission
{
	/// <summary>
	/// summary of PartyGroupType.
	/// </summary>
	public class PartyGroupType
	{
		private string  id ;
		private string  name;

		/// <summary>
		/// 分类ID
		/// </summary>
		public string ID
		{
			// Plain holder for a group type's ID and name. No validation is done.
			get { return id; }
			set { id = value;}   
		}

		/// <summary>
		/// 分类名称
		/// </summary>
		public string Name
		{
			get { return name; }
			set { name = value;}   
		}
	}
}
