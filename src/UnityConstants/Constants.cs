/*
 * Groups integer constants for sorting layers and scenes; being const, they work in compile-time
 * contexts.
 */
namespace UnityConstants
{
    public static class SortingLayers
    {
        public const int Default = 0;
        public const int Character = 947461761;
    }

    public static class Scenes
    {
        public const int Gameplay = 0;
    }
}
