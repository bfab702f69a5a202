using UnityEngine;

// Keeps a sprite's state; nothing is drawn. The current animation advances one frame at a time by
// its frames per second, calling the frame delegates on each new frame and the finished delegates
// each time it passes its last frame. With a loop limit it holds its last frame once done.
public class FigSprite : MonoBehaviour
{
	public delegate void FrameDelegate(string inAnimSetName, string inAnimName, int inFrameNum);
	public delegate void AnimFinishedDelegate(string inAnimSetName, string inAnimName);
	
	public FigSpriteAnimationSet cAnimSet;
	public string cAnimName = string.Empty;
	public int cFrame;
	public int loopTimes;
	public int loopLimit;
	public bool paused;
	
	public bool flippedX;
	public Color color = Color.white;
	public Vector2 scale = new Vector2(1, 1);
	public Vector2 size;
	public Vector2 scale9Stretch = new Vector2(1, 1);
	public Vector3 anchorOffset;
	public float lastAngle;
	public bool ignoreSnapToGrid;
	public bool dirtyColors;
	
	float frameTimer;
	bool finished;
	FrameDelegate frameDelegates;
	AnimFinishedDelegate animFinishedDelegates;
	
	public void OnEnable()
	{
		RestartAnim();
	}
	
	public void Update()
	{
		if(paused || finished || cAnimSet == null)
			return;
		
		FigSpriteAnimationSet.Anim anim = cAnimSet.GetAnim(cAnimName);
		if(anim == null || anim.fps <= 0)
			return;
		
		frameTimer += Time.deltaTime;
		if(frameTimer < 1f / anim.fps)
			return;
		
		frameTimer -= 1f / anim.fps;
		cFrame++;
		if(cFrame >= anim.frames)
		{
			loopTimes++;
			if(loopLimit > 0 && loopTimes >= loopLimit)
			{
				cFrame = anim.frames - 1;
				finished = true;
			}
			else
			{
				cFrame = 0;
			}
			
			if(animFinishedDelegates != null)
				animFinishedDelegates(cAnimSet.name, anim.name);
		}
		
		if(!finished && frameDelegates != null && cAnimName == anim.name)
			frameDelegates(cAnimSet.name, anim.name, cFrame);
	}
	
	// Unless inRestart is set, asking for the animation already playing leaves it running.
	// inLoops stops it after that many loops (0 loops for ever).
	public void SetAnimWithName(string inName, bool inRestart = false, int inLoops = 0)
	{
		if(inName == cAnimName && !inRestart)
			return;
		
		cAnimName = inName;
		loopLimit = inLoops;
		RestartAnim();
	}
	
	public bool HasAnimWithName(string inName)
	{
		return cAnimSet != null && cAnimSet.GetAnim(inName) != null;
	}
	
	public void RegisterFrameDelegate(FrameDelegate inDelegate)
	{
		frameDelegates += inDelegate;
	}
	
	public void RegisterAnimFinishedDelegate(AnimFinishedDelegate inDelegate)
	{
		animFinishedDelegates += inDelegate;
	}
	
	public void Refresh(bool inForce)
	{
		dirtyColors = false;
	}
	
	void RestartAnim()
	{
		cFrame = 0;
		loopTimes = 0;
		frameTimer = 0;
		finished = false;
	}
}
