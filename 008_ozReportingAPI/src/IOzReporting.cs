using System;
using System.Windows.Forms;
using ozDatabase;


namespace ozReportingAPI
{
	/// <summary>
	/// This interface should be used by the plugins to perform various actions.
	/// </summary>
	public interface IOzReporting
	{

		/// <summary>
		/// Declare a new menu item/command that AIM can raise when selected.
		/// </summary>
		/// <param name="menuItemName">The menu name</param>
		/// <param name="adminonly">Should only the administrator be able to use this facility?</param>
		void RegisterMenuItem( IOzReportingEvents sender, string menuItemName,bool adminonly );

		/// <summary>
		/// Get the configuration folder
		/// </summary>
		string GetConfigDir();
		/// <summary>
		/// Load the form contents from an XML file. Object controls must have an ID in the Tag property.
		/// </summary>
		/// <param name="Form1">A form container object (See AddForm)</param>
		/// <param name="fileName">The XML file</param>
		/// <returns>bool</returns>
		bool LoadForm(Form Form1,string fileName);
		/// <summary>
		/// Save the form controls back to an XML file. Object controls must have an ID in the Tag property.
		/// </summary>
		/// <param name="Form1">A form container object (See AddForm)</param>
		/// <param name="fileName">The XML output file</param>
		/// <returns>bool</returns>
		bool SaveForm(Form Form1,string fileName);

		/// <summary>
		/// Return the value of a parameter passed via the [parameters] item in the config file.
		/// </summary>
		/// <param name="parametername">The param name</param>
		/// <returns>Value of the parameter</returns>
		object GetParameter(string parametername);

		/// <summary>
		/// Log something to the system.
		/// </summary>
		void Log( string logEntry );

		/// <summary>
		/// Translate a text for the given plugin.
		/// </summary>
		/// <param name="sender">The plugin requesting the translation</param>
		/// <param name="texttotranslate">The text to translate</param>
		/// <returns>The translated text</returns>
		string Tr( IOzReportingEvents sender, string texttotranslate );

	}
}
