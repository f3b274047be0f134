/*
 * Static facade over the injected ad provider. The constructor stores the provider in a static
 * field, so the static members work only after the container builds this class, and Initialize
 * forwards the provider's OnReady to the static event.
 */
namespace ValviNia.Ads {
	using System;
	using Analytics;
	using UI;
	using UnityEngine;
	using Zenject;
	
	public class VideoAds : IInitializable, IDisposable {
		private static IAdProvider _provider;
		
		public static event Action OnReady;

		public VideoAds(IAdProvider provider)
		{
			// A second instance would replace the provider for every static caller.
			_provider = provider;
		}

		public static string PluginName {
			get { return _provider.Name; }
		}

		public static bool Ready {
			get { return Available && _provider.Ready; }
		}

		public static bool Available
		{
			get { return _provider.Available; }
		}

		public static void Show(Action<bool> callback)
		{
			_provider.Show(callback);
		}

		public void Initialize()
		{
			_provider.OnReady += OnProviderReady;
		}

		public void Dispose()
		{
			_provider.OnReady -= OnProviderReady;
		}

		/// <summary>
		/// Raises OnReady for whoever listens at the moment the provider gets ready.
		/// </summary>
		private static void OnProviderReady()
		{
			OnReady?.Invoke();
		}
	}
}
