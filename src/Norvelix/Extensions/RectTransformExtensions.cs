/*
 * Short getters and setters over a RectTransform's anchored position, size delta, local scale and
 * z rotation; each setter writes back a whole new value and changes only the part asked for. The
 * class also has a world-space overlap test and turns screen moves into local moves through the
 * parent's scale.
 */
namespace UnityEngine {
	// Norvelix helpers; in namespace UnityEngine because scripts that do not import Norvelix call them.
	public static class RectTransformExtensions {
		public static float X(this RectTransform rect) {
			return rect.anchoredPosition.x;
		}

		public static float Y(this RectTransform rect) {
			return rect.anchoredPosition.y;
		}

		/// <summary>
		/// anchoredPosition returns a struct copy, so x cannot be set on it directly; the new
		/// vector keeps the current y.
		/// </summary>
		public static void SetX(this RectTransform rect, float x) {
			rect.anchoredPosition = new Vector2(x, rect.anchoredPosition.y);
		}

		public static void SetY(this RectTransform rect, float y) {
			rect.anchoredPosition = new Vector2(rect.anchoredPosition.x, y);
		}

		public static Vector2 Pos(this RectTransform rect) {
			return rect.anchoredPosition;
		}

		public static void SetPos(this RectTransform rect, Vector2 pos) {
			rect.anchoredPosition = pos;
		}

		public static void AddPos(this RectTransform rect, Vector2 delta) {
			rect.anchoredPosition = rect.anchoredPosition + delta;
		}

		/// <summary>
		/// This is sizeDelta, which equals the width only when the left and right anchors meet;
		/// with stretched anchors it is the difference from the anchor rect.
		/// </summary>
		public static float Width(this RectTransform rect) {
			return rect.sizeDelta.x;
		}

		public static float Height(this RectTransform rect) {
			return rect.sizeDelta.y;
		}

		public static Vector2 Size(this RectTransform rect) {
			return rect.sizeDelta;
		}

		public static void SetWidth(this RectTransform rect, float width) {
			rect.sizeDelta = new Vector2(width, rect.sizeDelta.y);
		}

		public static void SetHeight(this RectTransform rect, float height) {
			rect.sizeDelta = new Vector2(rect.sizeDelta.x, height);
		}

		public static void SetSize(this RectTransform rect, Vector2 size) {
			rect.sizeDelta = size;
		}

		// The larger side becomes max, keeping the shape.
		public static void SetMaxSize(this RectTransform rect, float max) {
			// A 200x100 size with max 50 gives the factor 50/200 = 0.25 and so 50x25.
			Vector2 size = rect.sizeDelta;
			rect.sizeDelta = size * (max / Mathf.Max(size.x, size.y));
		}

		/// <summary>
		/// Drops the z of localScale.
		/// </summary>
		public static Vector2 Scale(this RectTransform rect) {
			return rect.localScale;
		}

		/// <summary>
		/// The local z scale is kept; only x and y change.
		/// </summary>
		public static void SetScale(this RectTransform rect, Vector2 scale) {
			rect.localScale = new Vector3(scale.x, scale.y, rect.localScale.z);
		}

		/// <summary>
		/// Reads the first two entries as x and y, so the array needs at least two.
		/// </summary>
		public static void SetScale(this RectTransform rect, float[] scale) {
			rect.SetScale(new Vector2(scale[0], scale[1]));
		}

		public static float Rotation(this RectTransform rect) {
			return rect.localEulerAngles.z;
		}

		/// <summary>
		/// Only z is replaced; the x and y Euler angles stay as Unity reports them.
		/// </summary>
		public static void SetRotation(this RectTransform rect, float angle) {
			Vector3 euler = rect.localEulerAngles;
			rect.localEulerAngles = new Vector3(euler.x, euler.y, angle);
		}

		// Whether the world rects overlap (rotation left out).
		public static bool Intersects(this RectTransform rect, RectTransform other) {
			// The test runs on each axis from the centres: two rects overlap when twice the centre
			// distance is under the sum of their scaled sizes. For widths 100 and 60 at scale 1
			// with centres 70 apart, 140 < 160, so they overlap. Each pivot's world position is
			// taken as its rect's centre, and sizeDelta as its size.
			Vector3 a = rect.position;
			Vector3 b = other.position;
			Vector3 sa = rect.lossyScale;
			Vector3 sb = other.lossyScale;
			return Mathf.Abs(a.x - b.x) * 2f < rect.sizeDelta.x * sa.x + other.sizeDelta.x * sb.x
				&& Mathf.Abs(a.y - b.y) * 2f < rect.sizeDelta.y * sa.y + other.sizeDelta.y * sb.y;
		}

		// A move on the screen as a move of this rect's local position.
		public static Vector2 GetScaledPos(this RectTransform rect, Vector2 screenDelta) {
			// Divides each axis by the parent's world scale. With a parent scale of 0.5, a 10 px
			// move becomes 20 local units. The rect needs a parent.
			Vector3 scale = rect.parent.lossyScale;
			return new Vector2(screenDelta.x / scale.x, screenDelta.y / scale.y);
		}

		public static void SetScaledPos(this RectTransform rect, Vector2 screenDelta) {
			// Adds the converted move, so a drag delta can be applied straight to the rect.
			rect.AddPos(rect.GetScaledPos(screenDelta));
		}
	}
}
