/*
 * Binds common Unity components so that an injected MonoBehaviour receives them from its own
 * hierarchy. Most bindings are resolved per injection target. The helpers search that target and
 * its children, inactive ones included, and return null when the target isn't a MonoBehaviour. The
 * camera and the counter views are found scene-wide instead, and MenuGranny comes from the
 * hierarchy.
 */
namespace ValviNia {
	using System.Collections.Generic;
	using System.Linq;
	using Ambient;
	using Cheats;
	using Counters.Views;
	using TMPro;
	using UI;
	using UnityEngine;
	using UnityEngine.UI;
	using Zenject;

	public class ComponentsInstaller : Installer<ComponentsInstaller> {
		public override void InstallBindings () {
			Container.Bind<Animator> ().ToSelf().FromMethod (ComponentInChildren<Animator>);
			Container.Bind<Animation> ().ToSelf ().FromMethod (ComponentInChildren<Animation>);
			Container.Bind<SpriteRenderer> ().ToSelf ().FromMethod (ComponentInChildren<SpriteRenderer>);
			Container.Bind<Image> ().ToSelf ().FromMethod (ComponentInChildren<Image>);
			Container.Bind<Button> ().ToSelf ().FromMethod (ComponentInChildren<Button>);
			// List bindings return every match, so a block with three buttons gets all three;
			// single bindings take the first, checking the target itself before its children.
			Container.Bind<List<Button>> ().FromMethod (ComponentsInChildren<Button>);
			Container.Bind<List<AnimatedAppearance>> ().FromMethod (ComponentsInChildren<AnimatedAppearance>);
			Container.Bind<TMP_InputField> ().FromMethod (ComponentInChildren<TMP_InputField>);
			Container.Bind<TextMeshProUGUI> ().ToSelf ().FromMethod (ComponentInChildren<TextMeshProUGUI>);
			// FindObjectOfType returns any one active camera, not necessarily one in the target's
			// hierarchy.
			Container.Bind<Camera> ().ToSelf().FromMethod (injectContext => Object.FindObjectOfType<Camera> ());
			// Collects the active counter views across loaded scenes each time this is resolved.
			Container.Bind<List<CounterViewBase>> ().FromMethod (ctx => Object.FindObjectsOfType<CounterViewBase> ().ToList ());
			Container.Bind<List<CheatsEditItem>> ().FromMethod (ComponentsInChildren<CheatsEditItem>);
			Container.Bind<MenuGranny>().FromComponentInHierarchy();
		}

		private List<T> ComponentsInChildren<T>(InjectContext injectContext) where T : Component {
			MonoBehaviour targetComponent = injectContext.ObjectInstance as MonoBehaviour;
			// A target that isn't a MonoBehaviour, such as a plain class, gets null rather than an
			// empty list.
			return targetComponent != null ? targetComponent.GetComponentsInChildren<T> (true).ToList () : null;
		}
		
		/// <summary>
		/// Searches the target and its children, inactive ones too since a prefab's copy is injected
		/// before it is activated, returning the first match or null.
		/// </summary>
		private T ComponentInChildren<T>(InjectContext injectContext) where T : Component {
			MonoBehaviour targetComponent = injectContext.ObjectInstance as MonoBehaviour;
			return targetComponent != null ? targetComponent.GetComponentInChildren<T> (true) : null;
		}
	}
}
