// Small working replacement for the SWS (Simple Waypoint System) plug-in: a PathManager holds waypoints, and
// splineMove carries its object along them at its speed, from where the object stood when it started.
using UnityEngine;

namespace SWS
{
	public class PathManager : MonoBehaviour
	{
		public Transform[] waypoints;
	}

	public class splineMove : MonoBehaviour
	{
		public PathManager pathContainer;
		// The index of the last waypoint reached.
		public int currentPoint;
		public float speed = 5;

		bool moving;
		float travelled;
		Vector3 start;

		public void SetPath(PathManager path)
		{
			pathContainer = path;
			StartMove();
		}

		public void StartMove()
		{
			if (pathContainer == null) return;
			moving = true;
			travelled = 0;
			currentPoint = 0;
			start = transform.position;
		}

		public void Stop()
		{
			moving = false;
		}

		public void ResetMove()
		{
			Stop();
			travelled = 0;
			currentPoint = 0;
			if (pathContainer != null) transform.position = pathContainer.waypoints[0].position;
		}

		public void ChangeSpeed(float value)
		{
			speed = value;
		}

		// Places the object at the distance travelled so far, so that no other movement pulls it off the path.
		void Update()
		{
			if (!moving || pathContainer == null) return;
			travelled += speed * Time.deltaTime;
			float left = travelled;
			Vector3 from = start;
			Transform[] points = pathContainer.waypoints;
			for (int i = 0; i < points.Length; i++)
			{
				Vector3 to = points[i].position;
				float length = Vector3.Distance(from, to);
				if (left < length)
				{
					transform.position = from + (to - from) * (left / length);
					return;
				}
				left -= length;
				currentPoint = i;
				from = to;
			}
			transform.position = from;
			moving = false;
		}
	}
}
