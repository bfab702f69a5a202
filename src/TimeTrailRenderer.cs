using UnityEngine;
using System.Collections.Generic;

// Leaves a trail of points behind its object while emitting; each point goes after lifeTime seconds.
// Flat points lie on the ground line, where the trail ends as the worm leaves the ground or starts
// again as it dives back in.
public class TimeTrailRenderer : MonoBehaviour
{
	public class TrailPoint
	{
		public Vector3 position;
		public float width;
		public float time;
		public bool endsTrail;
	}
	
	public bool emit = true;
	public float fullScale = 1f;
	public float lifeTime = 2f;
	public List<TrailPoint> points = new List<TrailPoint>();
	
	public void AddFlatPoint(bool inLeavingGround)
	{
		AddPoint(new Vector3(transform.position.x, 0, transform.position.z), inLeavingGround);
	}
	
	void AddPoint(Vector3 inPosition, bool inEndsTrail)
	{
		TrailPoint point = new TrailPoint();
		point.position = inPosition;
		point.width = fullScale;
		point.time = Time.time;
		point.endsTrail = inEndsTrail;
		points.Add(point);
	}
	
	void Update()
	{
		points.RemoveAll(p => Time.time - p.time > lifeTime);
		
		if(emit)
		{
			AddPoint(transform.position, false);
		}
	}
}
