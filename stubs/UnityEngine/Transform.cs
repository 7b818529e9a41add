// Stand-in for the Unity engine (Transform, RectTransform): the hierarchy and local/world placement.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform parentTransform;
		internal readonly List<Transform> Children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		internal Transform() { }

		internal void CopyLocal(Transform other)
		{
			localPosition = other.localPosition;
			localRotation = other.localRotation;
			localScale = other.localScale;
			if (other is RectTransform from && this is RectTransform to)
			{
				to.anchoredPosition = from.anchoredPosition;
				to.sizeDelta = from.sizeDelta;
			}
		}

		internal void MoveTo(RectTransform rect)
		{
			rect.CopyLocal(this);
			rect.parentTransform = parentTransform;
			if (parentTransform != null) parentTransform.Children[parentTransform.Children.IndexOf(this)] = rect;
			foreach (Transform child in Children) child.parentTransform = rect;
			rect.Children.AddRange(Children);
			parentTransform = null;
			Children.Clear();
		}

		public Transform parent
		{
			get => parentTransform;
			set => SetParent(value);
		}

		public void SetParent(Transform p) => SetParent(p, true);

		public void SetParent(Transform p, bool worldPositionStays)
		{
			Vector3 pos = position;
			Quaternion rot = rotation;
			bool wasActive = gameObject.activeInHierarchy;
			parentTransform?.Children.Remove(this);
			parentTransform = p;
			p?.Children.Add(this);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
			}
			bool isActive = gameObject.activeInHierarchy;
			if (wasActive != isActive) Engine.ActivationChanged(gameObject, isActive);
		}

		public Transform root => parentTransform == null ? this : parentTransform.root;

		public int childCount => Children.Count;

		public Transform GetChild(int index) => Children[index];

		public IEnumerator GetEnumerator() => new List<Transform>(Children).GetEnumerator();

		public Transform Find(string n)
		{
			Transform t = this;
			foreach (string part in n.Split('/'))
			{
				t = t.Children.Find(c => c.Alive && c.name == part);
				if (t == null) return null;
			}
			return t;
		}

		public Vector3 lossyScale => parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale);

		public Vector3 position
		{
			get => parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition);
			set => localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value);
		}

		public Quaternion rotation
		{
			get => parentTransform == null ? localRotation : parentTransform.rotation * localRotation;
			set => localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
		}

		public Vector3 eulerAngles
		{
			get => rotation.eulerAngles;
			set => rotation = Quaternion.Euler(value);
		}

		public Vector3 forward
		{
			get => rotation * Vector3.forward;
			set => rotation = Quaternion.LookRotation(value);
		}

		public Vector3 up => rotation * Vector3.up;

		public Vector3 right => rotation * Vector3.right;

		/// <summary>
		/// Applies the product of all scales before the combined rotation. This matches Unity's
		/// matrix chain only while scales are uniform or rotations keep axes aligned. Under a
		/// non-uniformly scaled parent with a rotated child, Unity shears the point and this stub
		/// does not.
		/// </summary>
		public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 s = lossyScale;
			Vector3 local = Quaternion.Inverse(rotation) * (p - position);
			return new Vector3(s.x == 0 ? 0 : local.x / s.x, s.y == 0 ? 0 : local.y / s.y, s.z == 0 ? 0 : local.z / s.z);
		}

		public Matrix4x4 localToWorldMatrix => Matrix4x4.TRS(position, rotation, lossyScale);

		public void LookAt(Vector3 worldPosition)
		{
			Vector3 dir = worldPosition - position;
			if (dir.sqrMagnitude > 0f) rotation = Quaternion.LookRotation(dir);
		}

		public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers);
	}

	public class RectTransform : Transform
	{
		public Vector2 anchoredPosition;
		public Vector2 sizeDelta = new Vector2(100, 100);

		internal RectTransform() { }

		public Vector3 anchoredPosition3D
		{
			get => new Vector3(anchoredPosition.x, anchoredPosition.y, localPosition.z);
			set
			{
				anchoredPosition = new Vector2(value.x, value.y);
				localPosition = new Vector3(localPosition.x, localPosition.y, value.z);
			}
		}
	}
}
