/*
 * Runs the appearance handler bound under an item view's Type on that view. The constructor stores
 * the container in a static field, so static Visualize works only after an instance exists.
 */
namespace ValviNia.Game
{
    public class AppearanceVisualization
    {
        private static Zenject.DiContainer _container;

        public AppearanceVisualization(Zenject.DiContainer container)
        {
            _container = container;
        }

        public static AppearanceHandler Visualize(Items.View.ItemView item, System.Action callback = null)
        {
            return _container.ResolveId<AppearanceHandler>(item.Type).Handle(item, callback);
        }
    }
}
