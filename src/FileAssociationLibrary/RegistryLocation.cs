namespace FileAssociationLibrary
{
	/// <summary>
	/// AppData locations
	/// </summary>
	public enum RegistryLocation
	{
		/// <summary>
		/// Path: HKLM\Software\Microsoft\Windows\CurrentVersion\App Paths
		/// </summary>
		System,

		/// <summary>
		/// Path: HKLM\Software\Microsoft\Windows\CurrentVersion\App Paths\*.ext
		/// </summary>
		SystemExtension,
		
		/// <summary>
		/// Path: HKCR\
		/// </summary>
		SystemProgID,
		
		/// <summary>
		/// Path: HKCR\SystemFileAssociations\*category*
		/// </summary>
		SystemPerceivedType,
		
		/// <summary>
		/// Path: HKCR\SystemFileAssociations
		/// </summary>
		SystemBaseClass,
		
		/// <summary>
		/// Path: HKCR\SystemFileAssociations\AllFileSystemObjects
		/// </summary>
		SystemAllFSObjects,
		
		/// <summary>
		/// Path: HKCU\Software\Microsoft\Windows\CurrentVersion\App Paths
		/// </summary>
		User,

		/// <summary>
		/// Path: HKCU\Software\Microsoft\Windows\CurrentVersion\App Paths\*.ext
		/// </summary>
		UserExtension,
		
		/// <summary>
		/// Path: HKCU\
		/// </summary>
		UserProgID,
		
		/// <summary>
		/// Path: HKCU\SystemFileAssociations\*category*
		/// </summary>
		UserPerceivedType,
		
		/// <summary>
		/// Path: HKCU\SystemFileAssociations
		/// </summary>
		UserBaseClass,
		
		/// <summary>
		/// Path: HKCU\SystemFileAssociations\AllFileSystemObjects
		/// </summary>
		UserAllFSObjects,

		/// <summary>
		/// No app data
		/// </summary>
		None,

		/// <summary>
		/// Both System and User app data
		/// </summary>
		BothSystemAndUser
	}
}
