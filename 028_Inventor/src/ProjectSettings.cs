/// <summary>
/// The settings of the active project that the host library works with: its workspace, the folder of
/// its designs and its units. The add-in sets them each time it initializes the project's workspace;
/// the host library's functions read them (iv_ProjectWorkspace, lengths in project units).
/// </summary>
internal static class ProjectSettings
{
	private static string s_workspace = string.Empty;
	private static Inventor.UnitsTypeEnum s_linearUnits = Inventor.UnitsTypeEnum.kCentimeterLengthUnits;

	public static void Initialize(string workspace, string designsFolder, Inventor.UnitsTypeEnum linearUnits, Inventor.UnitsTypeEnum angularUnits)
	{
		s_workspace = workspace;
		s_linearUnits = linearUnits;
	}

	/// <summary>The project's workspace folder.</summary>
	public static string GetProjectPath()
	{
		return s_workspace;
	}

	/// <summary>The units in which the project's designs give lengths.</summary>
	public static Inventor.UnitsTypeEnum GetLinearUnits()
	{
		return s_linearUnits;
	}
}
