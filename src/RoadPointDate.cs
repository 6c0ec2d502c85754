/*
 * Joins road pieces end to end. GetNestRoad picks the piece whose ends lie nearest to this one's
 * ends. It stores that piece in target and, through GetTwoPoint, stores the two closest ends in
 * self and other. FixedRoad then moves other's parent so that other lands on self's position and
 * rotation.
 */
using UnityEngine;

public class RoadPointDate : MonoBehaviour
{
	public int roadCounts = 2;
	public RoadPoint[] list = new RoadPoint[2];

	public bool isStart;

	public Transform other;
	public Transform self;

	public RoadPointDate target;

	/// <summary>
	/// Gives the smallest distance between any end of any of roadDate's RoadPoints and any end of
	/// this piece's RoadPoints. It stays 100000 if either list is empty or no pair is nearer than
	/// that.
	/// </summary>
	public float ReturnNestDis(RoadPointDate roadDate){
		float f = 100000;
		for (int i = 0; i < roadDate.list.Length; i++) {
			for (int j = 0; j < list.Length; j++) {
				if (Vector3.Distance(roadDate.list[i].p0.position,list[j].p0.position) < f) {
					f = Vector3.Distance(roadDate.list[i].p0.position,list[j].p0.position);
				}
				if (Vector3.Distance(roadDate.list[i].p0.position,list[j].p1.position) < f) {
					f = Vector3.Distance(roadDate.list[i].p0.position,list[j].p1.position);
				}
				if (Vector3.Distance(roadDate.list[i].p1.position,list[j].p0.position) < f) {
					f = Vector3.Distance(roadDate.list[i].p1.position,list[j].p0.position);
				}
				if (Vector3.Distance(roadDate.list[i].p1.position,list[j].p1.position) < f) {
					f = Vector3.Distance(roadDate.list[i].p1.position,list[j].p1.position);
				}
			}
		}
		return f;
	}

	public void GetNestRoad(RoadPointDate[] list){
		float f = 100000;
		other = null;
		self = null;
		for (int i = 0; i < list.Length; i++) {
			RoadPointDate pointDate = list[i];
			// Skips this piece and any piece that already targets it. The first eligible piece is
			// taken without a comparison, since other is still null; later pieces replace it only
			// when they are strictly closer. If no piece qualifies, target keeps its previous
			// value.
			if (pointDate != this && pointDate.target != this) {
				if (other) {
					float t = ReturnNestDis (pointDate);
					if (f > t) {
						f = t;
						target = pointDate;
						GetTwoPoint (pointDate, out self, out  other);
					}
				} else {
					f = ReturnNestDis (pointDate);
					target = pointDate;
					GetTwoPoint (pointDate, out self, out  other);
				}
			}
		}
	}

	/// <summary>
	/// The temporary center starts at other's pose, so once other's parent becomes its child,
	/// moving center to self's pose carries other exactly onto self, and detaching leaves it there.
	/// This needs self, other and other's parent to be set.
	/// </summary>
	public void FixedRoad(){
		GameObject center = new GameObject ();
		center.transform.position = other.position;
		center.transform.rotation = other.rotation;
		other.transform.parent.parent = center.transform;
		center.transform.position = self.position;
		center.transform.rotation = self.rotation;
		center.transform.DetachChildren ();
		DestroyImmediate (center);
	}

	/// <summary>
	/// Runs the same search as ReturnNestDis but keeps the closest pair; both outs stay null when
	/// no pair is nearer than 100000.
	/// </summary>
	public void GetTwoPoint(RoadPointDate roadDate, out Transform self, out Transform other){
		float f = 100000;
		self = null;
		other = null;
		for (int i = 0; i < roadDate.list.Length; i++) {
			for (int j = 0; j < list.Length; j++) {
				if (Vector3.Distance(roadDate.list[i].p0.position,list[j].p0.position) < f) {
					f = Vector3.Distance(roadDate.list[i].p0.position,list[j].p0.position);
					other = roadDate.list[i].p0;
					self = list[j].p0;
				}
				if (Vector3.Distance(roadDate.list[i].p0.position,list[j].p1.position) < f) {
					f = Vector3.Distance(roadDate.list[i].p0.position,list[j].p1.position);
					other = roadDate.list[i].p0;
					self = list[j].p1;
				}
				if (Vector3.Distance(roadDate.list[i].p1.position,list[j].p0.position) < f) {
					f = Vector3.Distance(roadDate.list[i].p1.position,list[j].p0.position);
					other = roadDate.list[i].p1;
					self = list[j].p0;
				}
				if (Vector3.Distance(roadDate.list[i].p1.position,list[j].p1.position) < f) {
					f = Vector3.Distance(roadDate.list[i].p1.position,list[j].p1.position);
					other = roadDate.list[i].p1;
					self = list[j].p1;
				}
			}
		}
	}
}
