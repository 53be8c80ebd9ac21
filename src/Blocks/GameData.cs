/*
 * A data holder with one public integer field, high.
 */
namespace Dravatia.Blocks
{
    public class GameData
    {
        public int high;
    }
}
