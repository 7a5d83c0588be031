// Stand-in for the Unity engine (UnityEngine): box-shaped physics with no rotation, for the runner's controller.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool isTrigger;
		public bool enabled = true;
		public Vector3 center;

		internal virtual Vector3 Half { get { return Vector3.zero; } }
		internal Vector3 Min { get { return transform.position + center - Half; } }
		internal Vector3 Max { get { return transform.position + center + Half; } }

		internal bool Live { get { return enabled && !destroyed && gameObject.activeself && gameObject.inscene; } }

		// Boxes that share more than a touch on each of the given axes.
		internal static bool Overlap(Collider a, Collider b, int skip = -1)
		{
			Vector3 amin = a.Min, amax = a.Max, bmin = b.Min, bmax = b.Max;
			for (int i = 0; i < 3; i++)
				if (i != skip && !(amin[i] < bmax[i] - 0.01f && bmin[i] < amax[i] - 0.01f)) return false;
			return true;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = new Vector3(1, 1, 1);
		internal override Vector3 Half { get { return size * 0.5f; } }
	}

	public class CharacterController : Collider
	{
		public float radius = 0.5f;
		public float height = 2f;
		Vector3 moved;
		bool grounded;
		List<Collider> inside = new List<Collider>();

		internal override Vector3 Half { get { return new Vector3(radius, height / 2, radius); } }

		/// <summary>What the Moves of this frame covered, per second.</summary>
		public Vector3 velocity { get { return moved * (1f / Time.deltaTime); } }
		/// <summary>Whether a downward move was stopped this frame.</summary>
		public bool isGrounded { get { return grounded; } }

		internal void NewFrame() { moved = Vector3.zero; grounded = false; }

		// Moves axis by axis; a move into an enabled solid collider stops at its face.
		public void Move(Vector3 motion)
		{
			List<Collider> solids = Others(false);
			for (int axis = 0; axis < 3; axis++)
			{
				float step = motion[axis];
				if (step == 0) continue;
				float allowed = step;
				foreach (Collider solid in solids)
				{
					if (!Overlap(this, solid, axis) || Overlap(this, solid)) continue;
					if (step > 0 && solid.Min[axis] >= Max[axis] - 0.01f) allowed = Mathf.Min(allowed, Mathf.Max(0, solid.Min[axis] - Max[axis]));
					if (step < 0 && solid.Max[axis] <= Min[axis] + 0.01f) allowed = Mathf.Max(allowed, Mathf.Min(0, solid.Max[axis] - Min[axis]));
				}
				if (axis == 1 && step < 0 && allowed > step) grounded = true;
				Vector3 delta = Vector3.zero;
				delta[axis] = allowed;
				transform.position = transform.position + delta;
				moved = moved + delta;
			}
		}

		// The live colliders of other objects, triggers or solid ones.
		List<Collider> Others(bool triggers)
		{
			List<Collider> found = new List<Collider>();
			foreach (GameObject go in Engine.scene)
				if (go != gameObject && go.activeself)
					foreach (Component c in go.components) if (c is Collider col && col.isTrigger == triggers && col.Live) found.Add(col);
			return found;
		}

		// Sends OnTriggerEnter / OnTriggerExit to the scripts of the triggers this controller enters or leaves.
		internal void Triggers()
		{
			List<Collider> now = Others(true).FindAll(t => Overlap(this, t));
			List<Collider> before = inside;
			inside = now;
			foreach (Collider t in now) if (!before.Contains(t)) t.gameObject.SendMessage("OnTriggerEnter", this);
			foreach (Collider t in before) if (!now.Contains(t) && !t.destroyed) t.gameObject.SendMessage("OnTriggerExit", this);
		}
	}
}
