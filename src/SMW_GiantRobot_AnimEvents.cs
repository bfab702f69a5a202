/*
 * Relays named cues to the assigned robot: AnimEvent maps each known event string to one robot
 * action and ignores any other string, and PlaySoundFX passes its argument straight through.
 */
using UnityEngine;

public class SMW_GiantRobot_AnimEvents : MonoBehaviour
{
	public	SMW_GiantRobot	robot;
	void Start()
	{
	
	}

	void PlaySoundFX	( string inName )
	{
		robot.PlaySound ( inName );
	}
	
	void ScreenShake ( float inAmount )
	{
		SMW_PlayerCamera.instance.ScreenShake ( inAmount );
	}
	
	void AnimEvent ( string inEvent )
	{
		switch( inEvent )
		{
		case "SpawnRocks":
			robot.SpawnRocks ();
			break;
		case "SpawnBombs":
			robot.SpawnBouncyBombs ();
			break;
		case "FireMissiles":
			robot.FireMissiles ();
			break;
				
		case "BeamOn":
			robot.BeamOn ();
			break;
		
		case "BeamOff":
			robot.BeamOff ();
			break;
				
		case "ScreenShake":
			// This cue calls the robot's own ScreenShake with no amount, whereas the float
			// ScreenShake method above goes to the player camera.
			robot.ScreenShake ();
			break;
			
		case "FireHead":
			robot.FireHead ();
			break;
			
		
		case "CloseSantaWP":
			robot.CloseSantaWP ();
			break;
		}
	}
}
