/*
 * Used as an index: Horizontal is 0 (x) and Vertical is 1 (y).
 */
namespace Norvelix.UI {
	public enum SwipeAxis { Horizontal, Vertical }
}
