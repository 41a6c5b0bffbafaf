// Stand-in of the Unity engine (not Unity's code): Transform, Vector3 and Quaternion. Positions and rotations
// are local to the parent (no scale); Euler angles follow Unity's convention (Z, then X, then Y) and read
// back in 0 to 360.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform> ();
		public Vector3 localPosition;
		/// <summary>
		/// localRotation is internal here, whereas Unity exposes it publicly.
		/// </summary>
		internal Quaternion localRotation = Quaternion.identity;

		public Transform parent {
			get { return parentTransform; }
			// Setting a parent keeps localPosition and localRotation, so the world position moves
			// with the new parent; Unity's parent setter keeps the world position and rotation
			// instead.
			set {
				parentTransform?.children.Remove (this);
				parentTransform = value;
				value?.children.Add (this);
			}
		}

		public Transform root { get { return parent == null ? this : parent.root; } }

		public Vector3 position {
			get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
			set { localPosition = parent == null ? value : Quaternion.Inverse (parent.rotation) * (value - parent.position); }
		}

		public Quaternion rotation {
			get { return parent == null ? localRotation : parent.rotation * localRotation; }
			set { localRotation = parent == null ? value : Quaternion.Inverse (parent.rotation) * value; }
		}

		public Vector3 localEulerAngles {
			get { return localRotation.eulerAngles; }
			set { localRotation = Quaternion.Euler (value); }
		}

		public Transform GetChild (int index)
		{
			return children [index];
		}

		public IEnumerator GetEnumerator ()
		{
			// Enumerates a snapshot of the children taken at the start, so children moved or
			// destroyed during the loop are still visited; Unity's enumerator reads the live child
			// list.
			return children.ToArray ().GetEnumerator ();
		}

		public void Translate (Vector3 translation)
		{
			position = position + rotation * translation;
		}

		public void Rotate (float xAngle, float yAngle, float zAngle)
		{
			localRotation = localRotation * Quaternion.Euler (new Vector3 (xAngle, yAngle, zAngle));
		}

		public void LookAt (Transform target)
		{
			Vector3 direction = target.position - position;
			double pitch = -Math.Asin (direction.y / direction.magnitude), yaw = Math.Atan2 (direction.x, direction.z);
			rotation = Quaternion.Euler (new Vector3 ((float)(pitch * 180 / Math.PI), (float)(yaw * 180 / Math.PI), 0f));
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3 (float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 forward { get { return new Vector3 (0f, 0f, 1f); } }

		public float magnitude { get { return (float)Math.Sqrt (x * x + y * y + z * z); } }

		public static Vector3 operator + (Vector3 a, Vector3 b)
		{
			return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator - (Vector3 a, Vector3 b)
		{
			return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 operator * (Vector3 a, float d)
		{
			return new Vector3 (a.x * d, a.y * d, a.z * d);
		}
	}

	public struct Quaternion
	{
		public float x, y, z, w;

		public Quaternion (float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity { get { return new Quaternion (0f, 0f, 0f, 1f); } }

		static Quaternion AngleAxis (float degrees, float axisX, float axisY, float axisZ)
		{
			double half = degrees * Math.PI / 360;
			float sin = (float)Math.Sin (half);
			return new Quaternion (axisX * sin, axisY * sin, axisZ * sin, (float)Math.Cos (half));
		}

		public static Quaternion Euler (Vector3 euler)
		{
			return AngleAxis (euler.y, 0f, 1f, 0f) * AngleAxis (euler.x, 1f, 0f, 0f) * AngleAxis (euler.z, 0f, 0f, 1f);
		}

		public Vector3 eulerAngles {
			get {
				// Read off the rotation matrix of Ry * Rx * Rz; at +-90 degrees of pitch the roll is taken as 0.
				double m12 = 2 * (y * z - w * x), pitch = Math.Asin (Math.Clamp (-m12, -1, 1)), yaw, roll = 0;
				if (Math.Abs (m12) < 0.99999) {
					yaw = Math.Atan2 (2 * (x * z + w * y), 1 - 2 * (x * x + y * y));
					roll = Math.Atan2 (2 * (x * y + w * z), 1 - 2 * (x * x + z * z));
				} else {
					yaw = Math.Atan2 (-2 * (x * z - w * y), 1 - 2 * (y * y + z * z));
				}
				return new Vector3 (Degrees (pitch), Degrees (yaw), Degrees (roll));
			}
		}

		static float Degrees (double radians)
		{
			double degrees = radians * 180 / Math.PI % 360;
			return (float)(degrees < 0 ? degrees + 360 : degrees);
		}

		public static Quaternion Inverse (Quaternion q)
		{
			return new Quaternion (-q.x, -q.y, -q.z, q.w);
		}

		public static Quaternion RotateTowards (Quaternion from, Quaternion to, float maxDegreesDelta)
		{
			float dot = from.x * to.x + from.y * to.y + from.z * to.z + from.w * to.w;
			if (dot < 0f) {
				to = new Quaternion (-to.x, -to.y, -to.z, -to.w);
				dot = -dot;
			}
			// half is half the angle between them: spherical interpolation by at most maxDegreesDelta.
			double half = Math.Acos (Math.Min (dot, 1f));
			if (half < 1e-6) {
				return to;
			}
			double t = Math.Min (1.0, maxDegreesDelta * Math.PI / 360 / half);
			float a = (float)(Math.Sin ((1 - t) * half) / Math.Sin (half)), b = (float)(Math.Sin (t * half) / Math.Sin (half));
			return new Quaternion (a * from.x + b * to.x, a * from.y + b * to.y, a * from.z + b * to.z, a * from.w + b * to.w);
		}

		public static Quaternion operator * (Quaternion a, Quaternion b)
		{
			return new Quaternion (
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator * (Quaternion q, Vector3 v)
		{
			// v + w t + q x t, with t = 2 (q x v)
			float tx = 2 * (q.y * v.z - q.z * v.y), ty = 2 * (q.z * v.x - q.x * v.z), tz = 2 * (q.x * v.y - q.y * v.x);
			return new Vector3 (v.x + q.w * tx + q.y * tz - q.z * ty, v.y + q.w * ty + q.z * tx - q.x * tz, v.z + q.w * tz + q.x * ty - q.y * tx);
		}
	}
}
