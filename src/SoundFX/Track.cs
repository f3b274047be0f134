/*
 * Serializable description of one sound effect: a Name value picking the effect, the audio clip to
 * play, and per-effect volume, priority and stacking flags that can be set in the inspector.
 */
using System;
using UnityEngine;

namespace ValviNia.SoundFX
{
	[Serializable]
	public class Track
	{
		public enum Name
		{
			/// <summary>
			/// None is -1, so the first real entry, MainTheme, gets 0 and each later name counts up
			/// by one.
			/// </summary>
			None = -1,
			MainTheme,
			SettingsOpen,
			SettingsClose,
			ShopOpen,
			ShopScroll,
			WheelSpin,
			Reward,
			ButtonAppear,
			GrannyGoggles,
			GrannyDust,
			WheelSpinButtonUp,
			WheelSpinButtonDown,
			Lamp,
			Chair,
			Gaspar,
			GuiAppear,
			GuiDisappear,
			UpdateField,
			VerticalExplode,
			HorizontalExplode,
			CrossExplode,
			SuperlongExplode,
			Blender,
			Pin,
			Turner,
			CounterBlink,
			Match1,
			Match2,
			Match3,
			Match4,
			Match5,
			PlateExplode,
			ProgressBar,
			NewLevel,
			WinLevel,
			WindowOpen,
			WindowClose,
			ButtonClick,
			Picture,
			PlayButton,
			PurchaseButton,
			SwapSuccess,
			SwapFail,
			ItemClick,
			MatchEffect,
			ItemFall,
			FireworkExplode,
			DailySelect,
		}

		public Name Title;
		
		public AudioClip ClipAsset;
		public bool Priority;
		public float Volume = 1f;
		public bool Stackable = true;
	}
}
