// Stand-in for Unity's engine: Transform (hierarchy and pose; world = parent.position + parent.rotation * (parent.lossyScale x local)).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		internal Vector3 mv_vec3LocalPosition = Vector3.zero;
		internal Quaternion mv_qLocalRotation = Quaternion.identity;
		internal Vector3 mv_vec3LocalScale = Vector3.one;
		internal Transform mv_parent;
		internal List<Transform> mv_listChildren = new List<Transform>();

		internal Transform() { }

		/// <summary>Re-parenting keeps the world pose.</summary>
		public Transform parent { get { return mv_parent; } set { SetParent(value); } }

		public void SetParent(Transform newParent)
		{
			if (mv_parent == newParent)
				return;
			Vector3 vec3Position = position, vec3Scale = lossyScale;
			Quaternion qRotation = rotation;
			if (mv_parent != null)
				mv_parent.mv_listChildren.Remove(this);
			mv_parent = newParent;
			if (newParent != null)
				newParent.mv_listChildren.Add(this);
			position = vec3Position;
			rotation = qRotation;
			Vector3 vec3ParentScale = newParent == null ? Vector3.one : newParent.lossyScale;
			mv_vec3LocalScale = new Vector3(mf_Div(vec3Scale.x, vec3ParentScale.x), mf_Div(vec3Scale.y, vec3ParentScale.y), mf_Div(vec3Scale.z, vec3ParentScale.z));
			EngineHost.mf_SyncTree(gameObject);
		}

		static float mf_Div(float a, float b) { return b == 0f ? 0f : a / b; }

		public Vector3 localPosition { get { return mv_vec3LocalPosition; } set { mv_vec3LocalPosition = value; } }
		public Quaternion localRotation { get { return mv_qLocalRotation; } set { mv_qLocalRotation = value; } }
		public Vector3 localScale { get { return mv_vec3LocalScale; } set { mv_vec3LocalScale = value; } }

		/// <summary>
		/// Scales are multiplied per axis; Unity's lossyScale also takes parent rotations into
		/// account, so the two differ under a rotated parent with non-uniform scale.
		/// </summary>
		public Vector3 lossyScale { get { return mv_parent == null ? mv_vec3LocalScale : Vector3.Scale(mv_parent.lossyScale, mv_vec3LocalScale); } }

		public Vector3 position
		{
			get { return mv_parent == null ? mv_vec3LocalPosition : mv_parent.TransformPoint(mv_vec3LocalPosition); }
			set { mv_vec3LocalPosition = mv_parent == null ? value : mv_parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return mv_parent == null ? mv_qLocalRotation : mv_parent.rotation * mv_qLocalRotation; }
			set { mv_qLocalRotation = mv_parent == null ? value : Quaternion.Inverse(mv_parent.rotation) * value; }
		}

		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		/// <summary>
		/// With non-uniform scale above a rotated transform, scaling per axis then rotating gives
		/// other points than Unity's full local-to-world matrix.
		/// </summary>
		public Vector3 TransformPoint(Vector3 point) { return position + rotation * Vector3.Scale(lossyScale, point); }

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 v = Quaternion.Inverse(rotation) * (point - position), s = lossyScale;
			return new Vector3(mf_Div(v.x, s.x), mf_Div(v.y, s.y), mf_Div(v.z, s.z));
		}

		/// <summary>Self: along the object's own axes (rotation only, no scale).</summary>
		public void Translate(Vector3 translation) { Translate(translation, Space.Self); }
		public void Translate(Vector3 translation, Space relativeTo) { position += relativeTo == Space.Self ? rotation * translation : translation; }
		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z), Space.Self); }

		/// <summary>Self: localRotation *= Euler; World: rotation = Euler * rotation.</summary>
		public void Rotate(Vector3 eulerAngles, Space relativeTo)
		{
			Quaternion q = Quaternion.Euler(eulerAngles);
			if (relativeTo == Space.Self)
				mv_qLocalRotation = mv_qLocalRotation * q;
			else
				rotation = q * rotation;
		}
		public void Rotate(float xAngle, float yAngle, float zAngle) { Rotate(new Vector3(xAngle, yAngle, zAngle), Space.Self); }
		public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo) { Rotate(new Vector3(xAngle, yAngle, zAngle), relativeTo); }

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}

		/// <summary>Forward toward the point, up = Vector3.up; no change when the point is here.</summary>
		public void LookAt(Vector3 worldPosition)
		{
			Vector3 vec3Direction = worldPosition - position;
			if (vec3Direction.sqrMagnitude < 1e-12f)
				return;
			rotation = Quaternion.LookRotation(vec3Direction, Vector3.up);
		}

		public int childCount { get { return mv_listChildren.Count; } }
		public Transform GetChild(int index) { return mv_listChildren[index]; }

		public Transform root { get { return mv_parent == null ? this : mv_parent.root; } }
	}
}
