/*
 * Base for one mess item. Initialize checks whether its id is in the saved mess list, shows or
 * hides the view to match, and passes that result to Init. Deactivate hides the view of an active
 * item.
 */
using Redist.Core;
using UnityEngine;
using Zenject;

namespace ValviNia.MetaCat
{
	public abstract class MessUnit : IInitializable
	{
		private GameObject _view;
		protected bool Active;

		public abstract MessId Id { get; }
		public abstract void Init(bool active);
		
		protected MessUnit(GameObject view)
		{
			_view = view;
		}

		public virtual void Deactivate()
		{
			if (!Active)
				return;

			_view.IfNotNull(v => v.SetActive(false));
		}

		public void Initialize()
		{
			Active = ValviNia.Model.Root.Player.Cat.MessUsed.Contains(Id.ToInt());
			_view.IfNotNull(v => v.SetActive(Active));
			Init(Active);
		}
	}
}
