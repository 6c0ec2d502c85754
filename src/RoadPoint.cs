/*
 * Holds the two end transforms of a road piece, turns them to face each other, and gives their
 * midpoint.
 */
using UnityEngine;

[System.Serializable]
public class RoadPoint
{
	public Transform p0;
	public Transform p1;

	public void Init(){
		p0.LookAt (p1);
		p1.LookAt (p0);
	}

	public Vector3 GetCenterPosition(){
		return Vector3.Lerp (p0.position, p1.position, 0.5f);
	}

	/// <summary>
	/// Returns whichever end of roadPoint is nearer this p0; on equal distances it returns
	/// roadPoint.p0.
	/// </summary>
	public Transform GetNestP0Point(RoadPoint roadPoint){
		if (Vector3.Distance (roadPoint.p0.position, p0.position) > Vector3.Distance (roadPoint.p1.position, p0.position)) {
			return roadPoint.p1;
		}
		return roadPoint.p0;
	}
	
}
