/*
 * Action names passed to GoogleAnalyticsFacade.trackEvent along with a category, as in
 * GameController's pet and title events. The trailing notes name what each event's label or value
 * carries.
 */
using UnityEngine;

public class GoogleAnalyticsActions {
	
	/// <summary>
	/// These strings are sent as they stand, so changing one separates its events from those
	/// already recorded under the old name.
	/// </summary>
	public static readonly string title			=	"Title";			// Pressed
	public static readonly string shop			=	"Shop";				// Pressed
	public static readonly string openFeint		=	"OpenFeint"; 		// Pressed
	public static readonly string playPhone		=	"PlayPhone";		// Pressed
	public static readonly string sound			=	"Sound";			// Pressed
	public static readonly string multiplayer	= 	"Multiplayer";		// Pressed
	
	public static readonly string race			=	"Race";				// Finished
	public static readonly string pet			=	"Pet";				// Pressed Select
	public static readonly string snack			=	"Snack";			// Pressed Select
	public static readonly string	canceled	=	"Canceled";
	
	public static readonly string buy			=	"Buy";				// Price
	
	public static readonly string skip			=	"Skip";				// No Place
	public static readonly string end			=	"End";				// User rank
	public static readonly string place			=	"Place";			// User Place
	public static readonly string difficulty	=	"Difficulty";		// Pressed
	public static readonly string percentage	=	"Percentage";		// Like -> Like it!
	public static readonly string rateUs		=	"Rate_Us";			// Pressed
	public static readonly string about			=	"About";
}
