/*
 * Drag directions, each a distinct bit value (1, 2, 4, 8).
 */
namespace PririRa.Shared
{
    public enum DragDirection { Up = 1, Right = 2, Down = 4, Left = 8 };
}
