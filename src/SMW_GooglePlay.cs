/*
 * Holds references to the leaderboard, achievement and sign-in or sign-out objects for this menu.
 */
using UnityEngine;

public class SMW_GooglePlay : FigMenu
{
	public FigMenu mainMenu;
	public GameObject leaderboardButton;
	public GameObject achievementButton;
	
	public FigSprite leaderboardSprite;
	public FigSprite achievementSprite;
	
	public GameObject gSignIn;
	public GameObject gSignOut;
}
