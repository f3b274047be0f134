// Stand-in for UnityEngine.Transform and RectTransform: the hierarchy and plain position/rotation/scale
// composition (world = parent position + parent rotation * (parent scale * local)).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Hierarchy changes go through Engine.Reparent, and world values are computed on each read by
	/// walking up the parents. The setters turn world values back into local ones through the
	/// parent's inverse.
	/// </summary>
	public class Transform : Component, IEnumerable
	{
		internal Transform _parent;
		internal readonly List<Transform> _children = new List<Transform>();
		internal Vector3 _localPosition;
		internal Quaternion _localRotation = Quaternion.identity;
		internal Vector3 _localScale = Vector3.one;

		internal Transform()
		{
		}

		public Transform parent
		{
			get { return _parent; }
			set { SetParent(value, true); }
		}

		public Transform root => _parent == null ? this : _parent.root;

		public int childCount => _children.Count;

		public Transform GetChild(int index)
		{
			return _children[index];
		}

		// Iterates over a copy, so children may be moved or destroyed meanwhile.
		public IEnumerator GetEnumerator()
		{
			return _children.ToArray().GetEnumerator();
		}

		public Transform Find(string n)
		{
			var t = this;
			foreach (var part in n.Split('/'))
			{
				t = t._children.Find(c => c._gameObject._name == part);
				if (t == null) return null;
			}
			return t;
		}

		public void SetParent(Transform p)
		{
			SetParent(p, true);
		}

		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == _parent) return;
			for (var t = p; t != null; t = t._parent)
				if (t == this) throw new InvalidOperationException("Cannot make " + name + " a child of itself");
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			Engine.Reparent(_gameObject, p);
			if (!worldPositionStays) return;
			position = pos;
			rotation = rot;
			var ps = p == null ? Vector3.one : p.lossyScale;
			_localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
		}

		public void SetSiblingIndex(int index)
		{
			if (_parent != null)
			{
				_parent._children.Remove(this);
				_parent._children.Insert(Math.Max(0, Math.Min(index, _parent._children.Count)), this);
				return;
			}
			var roots = Engine.SceneRoots(_gameObject);
			if (!roots.Remove(_gameObject)) return;
			roots.Insert(Math.Max(0, Math.Min(index, roots.Count)), _gameObject);
		}

		public void SetAsLastSibling()
		{
			SetSiblingIndex(int.MaxValue);
		}

		public Vector3 localPosition
		{
			get { return _localPosition; }
			set { _localPosition = value; }
		}

		public Quaternion localRotation
		{
			get { return _localRotation; }
			set { _localRotation = value; }
		}

		public Vector3 localScale
		{
			get { return _localScale; }
			set { _localScale = value; }
		}

		public Vector3 position
		{
			get { return _parent == null ? _localPosition : _parent.TransformPoint(_localPosition); }
			set { _localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return _parent == null ? _localRotation : _parent.rotation * _localRotation; }
			set { _localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 localEulerAngles
		{
			get { return _localRotation.eulerAngles; }
			set { _localRotation = Quaternion.Euler(value); }
		}

		/// <summary>
		/// Scales are multiplied component by component and parent rotation is ignored, unlike
		/// Unity, where a rotated parent with non-uniform scale changes lossyScale.
		/// </summary>
		public Vector3 lossyScale => _parent == null ? _localScale : Scale(_parent.lossyScale, _localScale);

		public Vector3 TransformPoint(Vector3 point)
		{
			return position + rotation * Scale(lossyScale, point);
		}

		internal Vector3 InverseTransformPoint(Vector3 point)
		{
			var d = Quaternion.Inverse(rotation) * (point - position);
			var s = lossyScale;
			return new Vector3(Div(d.x, s.x), Div(d.y, s.y), Div(d.z, s.z));
		}

		public void Rotate(float xAngle, float yAngle, float zAngle)
		{
			_localRotation = _localRotation * Quaternion.Euler(xAngle, yAngle, zAngle);
		}

		private static Vector3 Scale(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
		}

		private static float Div(float a, float b)
		{
			return Math.Abs(b) < 1e-8f ? 0f : a / b;
		}
	}

	// anchoredPosition is the local x/y position (anchors and pivot at the parent's centre).
	public sealed class RectTransform : Transform
	{
		public enum Axis
		{
			Horizontal,
			Vertical
		}

		internal Vector2 _sizeDelta = new Vector2(100f, 100f);

		public Vector2 sizeDelta
		{
			get { return _sizeDelta; }
			set { _sizeDelta = value; }
		}

		public Vector2 anchoredPosition
		{
			get { return new Vector2(_localPosition.x, _localPosition.y); }
			set { _localPosition = new Vector3(value.x, value.y, _localPosition.z); }
		}

		public void SetSizeWithCurrentAnchors(Axis axis, float size)
		{
			if (axis == Axis.Horizontal) _sizeDelta.x = size;
			else _sizeDelta.y = size;
		}
	}
}
