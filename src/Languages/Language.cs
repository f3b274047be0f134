/*
 * Supported languages; None is -1, so Ru is 0, En 1 and Jp 2.
 */
namespace ValviNia.Languages
{
    public enum Language { None = -1, Ru, En, Jp }
}
