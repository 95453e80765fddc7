namespace FileAssociationLibrary
{
	/// <summary>
	/// File Type Property
	/// </summary>
	public enum FileTypeProperty
	{
		/// <summary>
		/// All properties
		/// </summary>
		All,

		/// <summary>
		/// Description property
		/// </summary>
		Description,

		/// <summary>
		/// Icon property
		/// </summary>
		Icon,
	}
}
