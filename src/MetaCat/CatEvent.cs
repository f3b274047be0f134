/*
 * Base for paid cat events. Initialize hides the activator, shows the price and listens for
 * clicks. Ask shows the activator and lets the subclass start. A click pays in paws, runs the
 * subclass action and hides the activator again.
 */
using System;
using ValviNia.Extensions;
using ValviNia.UI.Windows;
using ValviNia.UI.Windows.Shop;
using Zenject;

namespace ValviNia.MetaCat
{
	public abstract class CatEvent : IInitializable, IDisposable
	{
		protected CatView CatView;
		protected CatEventActivator Activator;

		public event Action Complete;

		public abstract CatEventId EventId { get; }
		protected abstract int Price { get; }

		public void Ask()
		{
			Activator.SetActive(true);
			Activate();
		}

		protected abstract void Activate();
		protected abstract void OnButtonClick();

		protected CatEvent(CatEventActivator activator, CatView catView)
		{
			Activator = activator;
			CatView = catView;
		}

		public virtual void Initialize()
		{
			Deactivate();
			Activator.SetPrice(Price);
			Activator.OnClick += OnClick;
		}

		public virtual void Dispose()
		{
			Activator.OnClick -= OnClick;
		}

		protected void FireComplete()
		{
			Complete.InvokeNotNull();
		}

		protected void Deactivate()
		{
			Activator.SetActive(false);
		}

		private void OnClick()
		{
			// With too few paws the shop opens on the Paws page, and nothing is charged or run.
			if (Resource.Get(Resource.Type.Paw) < Price)
			{
				WindowsManager.Open<ShopWindow>().OnPage(ShopPageName.Paws);
				return;
			}
			
			// Paws are taken before the subclass action runs.
			Resource.AddModel(Resource.Type.Paw, -Price);
			OnButtonClick();
			Deactivate();
		}
	}
}
