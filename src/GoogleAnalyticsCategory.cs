/*
 * Category names passed as the first argument of GoogleAnalyticsFacade.trackEvent.
 */
using UnityEngine;

public class GoogleAnalyticsCategory {
	
	public static readonly string navigation	=	"Navigation";
	public static readonly string playMode		=	"Play_Mode";
	public static readonly string results		=	"Results";
	public static readonly string store 		=	"Store";
	public static readonly string tutorial 		=	"Tutorial";
}
