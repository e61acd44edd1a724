/*
 * Names the two directions, Up and Down, as an enum.
 */
namespace DVProjectAssistant
{
    public enum Direction
    {
        Up,
        Down
    }
}
