namespace FileAssociationLibrary
{
    /// <summary>
    /// Precedence order for app info from differing sources.
    /// </summary>
    public enum PrecedenceOrder
    {
		/// <summary>
		/// The greatest precedence first, the fall back to the least precedence.
		/// </summary>
		MostToLeast,

		/// <summary>
		/// The least precedence first, then rise to the greatest precedence.
		/// </summary>
		LeastToMost
    }
}
