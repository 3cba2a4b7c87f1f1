using UnityEngine;

/// <summary>
/// Gives the game's texts in the current language; English is the only one shipped.
/// </summary>
public class LocalizedStringHelper
{
	public enum LocalizedGameText
	{
		HelpMenuPanel2TouchText,
		PenguinSetupAlertTitle,
		PenguinSetupAlertText
	}
	
	private static LocalizedStringHelper instance = null;
	
	/// <summary>
	/// The one helper, made on first use.
	/// </summary>
	public static LocalizedStringHelper Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new LocalizedStringHelper();
			}
			return instance;
		}
	}
	
	/// <summary>
	/// The text for the current language.
	/// </summary>
	public string GetLocalizedStringForCurrentLanguage(LocalizedGameText text)
	{
		switch (text)
		{
		case LocalizedGameText.HelpMenuPanel2TouchText:
			return "Tap one of your penguins to pick it, then tap a highlighted tile in a straight line to move it there.";
		case LocalizedGameText.PenguinSetupAlertTitle:
			return "Penguin Setup";
		default:
			return "Place your penguins: tap a tile with one fish to place each penguin.";
		}
	}
}
