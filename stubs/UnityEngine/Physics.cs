// Stand-in for Unity's engine: plain physics (Rigidbody motion, sphere/box colliders, trigger enter/exit, Raycast).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	[Flags]
	public enum RigidbodyConstraints
	{
		/// <summary>
		/// Only the three position flags exist here; Unity's RigidbodyConstraints also has rotation
		/// flags and the combined FreezePosition, FreezeRotation and FreezeAll values.
		/// </summary>
		FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8
	}

	public class Rigidbody : Component
	{
		public float mass = 1f;
		public Vector3 velocity;
		public bool useGravity = true;
		public RigidbodyConstraints constraints;

		/// <summary>One fixed step of the force: velocity += force / mass * Time.fixedDeltaTime.</summary>
		public void AddForce(Vector3 force)
		{
			// The velocity changes at once here; in Unity, AddForce with its default force mode
			// collects the force and applies it at the next physics step.
			velocity += force / mass * Time.fixedDeltaTime;
			mf_Constrain();
		}

		/// <summary>As AddForce, the force turned by the object's rotation.</summary>
		public void AddRelativeForce(Vector3 force) { AddForce(transform.rotation * force); }

		internal void mf_Constrain()
		{
			if ((constraints & RigidbodyConstraints.FreezePositionX) != 0)
				velocity.x = 0f;
			if ((constraints & RigidbodyConstraints.FreezePositionY) != 0)
				velocity.y = 0f;
			if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0)
				velocity.z = 0f;
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
		public Vector3 center;
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		public Vector3 center;
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

		static HashSet<(Collider, Collider)> s_setOverlaps = new HashSet<(Collider, Collider)>();

		internal static void mf_Reset()
		{
			gravity = new Vector3(0f, -9.81f, 0f);
			s_setOverlaps.Clear();
		}

		/// <summary>Nearest enabled collider (triggers too) on active scene objects; a ray starting inside a collider does not hit it.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, Mathf.Infinity); }

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			float fBest = maxDistance;
			bool bHit = false;
			foreach (Collider c in mf_Colliders(false))
			{
				float t = mf_RayDistance(ray, c);
				if (t >= 0f && t <= fBest)
				{
					fBest = t;
					bHit = true;
					hitInfo.collider = c;
				}
			}
			return bHit;
		}

		static List<Collider> mf_Colliders(bool bSkipDying)
		{
			List<Collider> list = new List<Collider>();
			foreach (GameObject go in EngineHost.s_listScene)
				if (EngineHost.mf_IsActiveInScene(go) && !(bSkipDying && EngineHost.mf_IsDying(go)))
					foreach (Component c in go.mv_listComponents)
						if (c is Collider && mf_IsUsable((Collider)c) && !(bSkipDying && c.mv_bDestroyPending))
							list.Add((Collider)c);
			return list;
		}

		static bool mf_IsUsable(Collider c) { return !c.mv_bDestroyed && c.enabled && EngineHost.mf_IsActiveInScene(c.gameObject); }

		/// <summary>Bodies move (roots only: children ride along), then trigger enter/exit for every overlapping pair with a trigger.</summary>
		internal static void mf_Step(float dt)
		{
			foreach (GameObject go in EngineHost.s_listScene.ToArray())
			{
				Rigidbody body = go.GetComponent<Rigidbody>();
				if (body == null || body.mv_bDestroyPending || !EngineHost.mf_IsActiveInScene(go) || EngineHost.mf_IsDying(go))
					continue;
				bool bRoot = true;
				for (Transform t = go.transform.parent; t != null && bRoot; t = t.parent)
					bRoot = t.GetComponent<Rigidbody>() == null;
				if (!bRoot)
					continue;
				if (body.useGravity)
					body.velocity += gravity * dt;
				body.mf_Constrain();
				go.transform.position += body.velocity * dt;
			}

			List<Collider> list = mf_Colliders(true);
			HashSet<(Collider, Collider)> setNow = new HashSet<(Collider, Collider)>();
			List<(Collider, Collider)> listEnter = new List<(Collider, Collider)>();
			for (int i = 0; i < list.Count; i++)
				for (int j = i + 1; j < list.Count; j++)
				{
					Collider a = list[i], b = list[j];
					// Unlike Unity, neither collider needs a Rigidbody for trigger messages, pairs
					// with no trigger are skipped, so solid colliders pass through each other with
					// no collision messages, and no OnTriggerStay is sent.
					if (a.gameObject == b.gameObject || !(a.isTrigger || b.isTrigger) || !mf_Overlap(a, b))
						continue;
					(Collider, Collider) pair = a.mv_iInstanceID < b.mv_iInstanceID ? (a, b) : (b, a);
					setNow.Add(pair);
					if (!s_setOverlaps.Contains(pair))
						listEnter.Add(pair);
				}
			List<(Collider, Collider)> listExit = new List<(Collider, Collider)>();
			foreach ((Collider, Collider) pair in s_setOverlaps)
				if (!setNow.Contains(pair) && mf_IsUsable(pair.Item1) && mf_IsUsable(pair.Item2))
					listExit.Add(pair);
			s_setOverlaps = setNow;
			foreach ((Collider, Collider) pair in listEnter)
				mf_SendPair(pair, "OnTriggerEnter");
			foreach ((Collider, Collider) pair in listExit)
				mf_SendPair(pair, "OnTriggerExit");
		}

		static void mf_SendPair((Collider, Collider) pair, string strMessage)
		{
			if (mf_IsUsable(pair.Item1) && mf_IsUsable(pair.Item2))
				EngineHost.mf_SendToObject(pair.Item1.gameObject, strMessage, new object[] { pair.Item2 });
			if (mf_IsUsable(pair.Item1) && mf_IsUsable(pair.Item2))
				EngineHost.mf_SendToObject(pair.Item2.gameObject, strMessage, new object[] { pair.Item1 });
		}

		// ---- shapes in world space: sphere (center, radius x max |lossyScale|), box axis-aligned (size x |lossyScale|) ----

		static void mf_Sphere(SphereCollider s, out Vector3 vec3Center, out float fRadius)
		{
			Vector3 vec3Scale = s.transform.lossyScale;
			vec3Center = s.transform.TransformPoint(s.center);
			fRadius = s.radius * Math.Max(Math.Abs(vec3Scale.x), Math.Max(Math.Abs(vec3Scale.y), Math.Abs(vec3Scale.z)));
		}

		static void mf_Box(BoxCollider b, out Vector3 vec3Min, out Vector3 vec3Max)
		{
			Vector3 vec3Scale = b.transform.lossyScale;
			Vector3 vec3Center = b.transform.TransformPoint(b.center);
			// The box stays axis-aligned in world space whatever the rotation, unlike Unity, where
			// a BoxCollider turns with its object.
			Vector3 vec3Half = Vector3.Scale(b.size, new Vector3(Math.Abs(vec3Scale.x), Math.Abs(vec3Scale.y), Math.Abs(vec3Scale.z))) * 0.5f;
			vec3Min = vec3Center - vec3Half;
			vec3Max = vec3Center + vec3Half;
		}

		static bool mf_Overlap(Collider a, Collider b)
		{
			if (a is BoxCollider && b is SphereCollider)
				return mf_Overlap(b, a);
			Vector3 c1, c2, min1, max1, min2, max2;
			float r1, r2;
			if (a is SphereCollider && b is SphereCollider)
			{
				mf_Sphere((SphereCollider)a, out c1, out r1);
				mf_Sphere((SphereCollider)b, out c2, out r2);
				return (c1 - c2).sqrMagnitude <= (r1 + r2) * (r1 + r2);
			}
			if (a is SphereCollider && b is BoxCollider)
			{
				mf_Sphere((SphereCollider)a, out c1, out r1);
				mf_Box((BoxCollider)b, out min2, out max2);
				Vector3 vec3Closest = new Vector3(Mathf.Clamp(c1.x, min2.x, max2.x), Mathf.Clamp(c1.y, min2.y, max2.y), Mathf.Clamp(c1.z, min2.z, max2.z));
				return (vec3Closest - c1).sqrMagnitude <= r1 * r1;
			}
			if (a is BoxCollider && b is BoxCollider)
			{
				mf_Box((BoxCollider)a, out min1, out max1);
				mf_Box((BoxCollider)b, out min2, out max2);
				return min1.x <= max2.x && min2.x <= max1.x && min1.y <= max2.y && min2.y <= max1.y && min1.z <= max2.z && min2.z <= max1.z;
			}
			return false;
		}

		/// <summary>Distance along the ray to the collider, or -1.</summary>
		static float mf_RayDistance(Ray ray, Collider c)
		{
			Vector3 o = ray.origin, d = ray.direction;
			if (c is SphereCollider)
			{
				Vector3 vec3Center;
				float fRadius;
				mf_Sphere((SphereCollider)c, out vec3Center, out fRadius);
				Vector3 oc = o - vec3Center;
				float fB = Vector3.Dot(oc, d), fC = oc.sqrMagnitude - fRadius * fRadius;
				float fDisc = fB * fB - fC;
				if (fC <= 0f || fDisc < 0f)
					return -1f;
				return -fB - Mathf.Sqrt(fDisc);
			}
			if (c is BoxCollider)
			{
				Vector3 vec3Min, vec3Max;
				mf_Box((BoxCollider)c, out vec3Min, out vec3Max);
				float fNear = float.NegativeInfinity, fFar = float.PositiveInfinity;
				for (int i = 0; i < 3; i++)
				{
					float fO = i == 0 ? o.x : (i == 1 ? o.y : o.z), fD = i == 0 ? d.x : (i == 1 ? d.y : d.z);
					float fLo = i == 0 ? vec3Min.x : (i == 1 ? vec3Min.y : vec3Min.z), fHi = i == 0 ? vec3Max.x : (i == 1 ? vec3Max.y : vec3Max.z);
					if (Math.Abs(fD) < 1e-9f)
					{
						if (fO < fLo || fO > fHi)
							return -1f;
						continue;
					}
					float t1 = (fLo - fO) / fD, t2 = (fHi - fO) / fD;
					fNear = Math.Max(fNear, Math.Min(t1, t2));
					fFar = Math.Min(fFar, Math.Max(t1, t2));
				}
				return fNear <= fFar && fNear > 0f ? fNear : -1f;
			}
			return -1f;
		}
	}
}
