namespace Office.Vba
{
	/// <summary>
	/// The platform a project was made for (the dir stream's PROJECTSYSKIND).
	/// </summary>
	internal enum ProjectSysKind
	{
		Win32 = 1
	}
}
