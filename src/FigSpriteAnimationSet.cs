// The animations a FigSprite can play, by name, each with its frame count and frames per second.
[System.Serializable]
public class FigSpriteAnimationSet
{
	[System.Serializable]
	public class Anim
	{
		public string name = string.Empty;
		public int frames = 1;
		public float fps = 12f;
	}
	
	public string name = string.Empty;
	public Anim[] anims = new Anim[0];
	
	public Anim GetAnim(string inName)
	{
		foreach(Anim anim in anims)
		{
			if(anim.name == inName)
				return anim;
		}
		
		return null;
	}
}
