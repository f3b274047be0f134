/*
 * Keeps a static stack of open windows built from prefabs indexed by type. Construct, called by
 * Zenject, fills the static fields, so Open only works after it has run. Open reuses a window
 * already in the scene or instantiates its prefab under the root, hides the settings window, shows
 * the mask and pushes the window before calling Init. Initialize subscribes to WindowClose: a
 * closed window is removed from the stack and destroyed, the window beneath it is shown again, and
 * once the stack is empty the mask is hidden and the settings window returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ValviNia.Signals;
using ValviNia.UI.Windows.Settings;
using UnityEngine;
using Zenject;

namespace ValviNia.UI.Windows
{
    public class WindowsManager : IInitializable, ValviNia.Extensions.Zenject.IReinjectable
    {
        public static WindowClose WindowClose;
        public static WindowOpen WindowOpen;
        private static IInstantiator _instantiator;
        private static WindowMask _mask;
        private static Transform _root;
        private static Dictionary<Type, GameObject> _windowsPrefabs;
        private static SettingsWindow _settingsWindow;
        private static bool _settingsWereOpen;
        private static List<Window> _openedWindows = new List<Window>();

        public static bool AnyOpened => _openedWindows.Count > 0;

        public static T Open<T>(Window.Parameters parameters = null) where T : Window
        {
            if (!_windowsPrefabs.ContainsKey(typeof(T)))
            {
                Debug.Log("No " + typeof(T) + " found");
                return null;
            }

            // FindObjectOfType returns only active objects, so a window hidden beneath another is
            // not reused here.
            var window = UnityEngine.Object.FindObjectOfType<T>();

            if (window == null)
            {
                window = _instantiator.InstantiatePrefab(_windowsPrefabs[typeof(T)]).GetComponent<T>();
                window.transform.SetParent(_root, false);
            }

            if (!_settingsWindow.Hidden)
            {
                // Records whether settings were open, so the empty-stack branch of OnCloseWindow
                // can restore them.
                _settingsWereOpen = _settingsWindow.Opened;
                _settingsWindow.Hide();
            }
            
            _mask.Show();

            var previousWindow = _openedWindows.LastOrDefault();
            if (previousWindow != null && previousWindow.GetType() != window.GetType()) previousWindow.Hide();
            // When a window of the same type is already on top, it is neither hidden nor reopened
            // and only Init runs again, for example to switch a ShopWindow's page.
            if (previousWindow == null || previousWindow.GetType() != window.GetType()) window.Open();
            if (!_openedWindows.Contains(window)) _openedWindows.Add(window);

           
            // Init runs after Open has started the show animation.
            window.Init(parameters);

            return window;
        }

        [Inject]
        public void Construct(Dictionary<Type, GameObject> windowsPrefabs, 
            [Inject(Id = "WindowsRoot")] Transform root, 
            IInstantiator instantiator, 
            WindowOpen windowOpen,
            WindowClose windowClose, 
            WindowMask mask,
            SettingsWindow settingsWindow)
        {
            _root = root;
            _instantiator = instantiator;
            WindowOpen = windowOpen;
            WindowClose = windowClose;
            _mask = mask;
            _settingsWindow = settingsWindow;
            _windowsPrefabs = windowsPrefabs;
        }

        public void Initialize()
        {
            WindowClose.Listen(OnCloseWindow);
        }

        private void OnCloseWindow(Window window)
        {
            _openedWindows.Remove(window);
            UnityEngine.Object.Destroy(window.gameObject);

            var previousWindow = _openedWindows.LastOrDefault();
            // Show brings the window back without firing the open signal again.
            if (previousWindow != null) previousWindow.Show();
            if (_openedWindows.Count > 0) return;
            
            _mask.Hide();

            // If settings were open when the first window appeared, they are toggled back;
            // otherwise Open is called on the settings window.
            if (_settingsWereOpen)
            {
                _settingsWindow.Toggle();
            }
            else
            {
                _settingsWindow.Open();
            }
        }
    }
}
