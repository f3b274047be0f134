namespace ValviNia.Extensions.Zenject
{
    /// <summary>
    /// Marks an object that each new container injects again.
    /// </summary>
    public interface IReinjectable
    {
    }
}
