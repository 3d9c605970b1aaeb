namespace WpfLib
{
	/// <summary>
	/// The editor's settings: those that ResxLib stores.
	/// </summary>
	public class EditorSettings : ResxLib.EditorSettings
	{
		public static EditorSettings LoadSettings()
		{
			EditorSettings settings = new EditorSettings();
			settings.mappingFiles = ResxLib.EditorSettings.Load().mappingFiles;
			return settings;
		}
	}
}
