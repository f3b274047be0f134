// Stand-in for DOTween's entry points and enums (DG.Tweening.DOTween, Ease, LoopType, RotateMode, TweenCallback).
using System;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
	public delegate void TweenCallback();

	/// <summary>
	/// Only the eases listed exist here, and the numbering starts at Linear = 0. DOTween's Ease
	/// begins with Unset = 0, so Linear is 1 there.
	/// </summary>
	public enum Ease
	{
		Linear,
		InSine,
		OutSine,
		InOutSine,
		OutQuad,
		InOutQuad,
		OutCubic,
		InOutCubic,
		OutCirc,
		InBack,
		OutBack,
		InOutBack
	}

	public enum LoopType
	{
		Restart,
		Yoyo
	}

	/// <summary>
	/// This stub lacks DOTween's FastBeyond360 and LocalAxisAdd, so WorldAxisAdd is 1 here but 2 in
	/// DOTween.
	/// </summary>
	public enum RotateMode
	{
		Fast,
		WorldAxisAdd
	}

	public static class DOTween
	{
		public static Sequence Sequence()
		{
			Sequence s = new Sequence();
			TweenRunner.Add(s);
			return s;
		}

		public static TweenerCore<float, float, NoOptions> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
		{
			return Create(getter, setter, endValue, duration, LerpFloat, null);
		}

		public static TweenerCore<int, int, NoOptions> To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
		{
			return Create(getter, setter, endValue, duration, (a, b, f) => (int)Math.Round(a + (b - a) * (double)f), null);
		}

		public static TweenerCore<Color, Color, NoOptions> To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
		{
			return Create(getter, setter, endValue, duration, LerpColor, null);
		}

		public static TweenerCore<string, string, NoOptions> To(DOGetter<string> getter, DOSetter<string> setter, string endValue, float duration)
		{
			return Create(getter, setter, endValue, duration, LerpString, null);
		}

		// Tweens only the alpha of a colour; the other channels are read fresh on every update.
		public static TweenerCore<float, float, NoOptions> ToAlpha(DOGetter<Color> getter, DOSetter<Color> setter, float endValue, float duration)
		{
			return Create(() => getter().a, a =>
			{
				Color c = getter();
				c.a = a;
				setter(c);
			}, endValue, duration, LerpFloat, null);
		}

		internal static TweenerCore<T, T, NoOptions> Create<T>(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration,
			Func<T, T, float, T> lerp, UnityEngine.Object target)
		{
			TweenerCore<T, T, NoOptions> t = new TweenerCore<T, T, NoOptions>(getter, setter, endValue, duration, lerp);
			t.target = target;
			TweenRunner.Add(t);
			return t;
		}

		internal static float LerpFloat(float a, float b, float f)
		{
			return a + (b - a) * f;
		}

		internal static Vector3 LerpVector3(Vector3 a, Vector3 b, float f)
		{
			return new Vector3(a.x + (b.x - a.x) * f, a.y + (b.y - a.y) * f, a.z + (b.z - a.z) * f);
		}

		internal static Color LerpColor(Color a, Color b, float f)
		{
			return new Color(a.r + (b.r - a.r) * f, a.g + (b.g - a.g) * f, a.b + (b.b - a.b) * f, a.a + (b.a - a.a) * f);
		}

		// Writes the end text over the start text from the left, one character at a time.
		internal static string LerpString(string a, string b, float f)
		{
			a = a ?? "";
			b = b ?? "";
			int total = Math.Max(a.Length, b.Length);
			int n = (int)Math.Round(total * (double)f);
			if (n < 0) n = 0;
			string head = b.Substring(0, Math.Min(n, b.Length));
			return n < a.Length ? head + a.Substring(n) : head;
		}
	}
}
