/*
 * Holds a normal-game constant, FoodToInventory, set to 1.
 */
namespace Gameplay.Context
{
    public static class ProjectContext
    {
        public static class NormalGame
        {
            public const int FoodToInventory = 1;
        }
    }
}
