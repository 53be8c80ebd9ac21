/*
 * Reads one text command at a time (wait, tap, drag, send or show), drives the scene through
 * EventSystem pointer calls and Host frames, and writes report lines to the given writer. Objects
 * are named by slash paths: Find resolves them, and Segment and PathOf build them, with #N telling
 * same-named siblings apart. That lets paths printed by show or drag be typed back into tap and
 * drag. Numbers are read and printed in the invariant culture, trimmed to two decimals.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Norvelix.Pretend;

namespace Example {
	// The host's input: one command a line (see README).
	class Commands(TextWriter output) {
		public void Run(string line) {
			string[] a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (a.Length == 0) {
				return;
			}
			// The object is looked up only for tap and drag, and a null here lets the final branch
			// report "no object" instead of an unknown command.
			GameObject go = a.Length > 1 && (a[0] == "tap" || a[0] == "drag") ? Find(a[1]) : null;
			if (a[0] == "wait" && a.Length == 2 && Num(a[1], out float s)) {
				Host.Run(s);
				output.WriteLine($"wait {N(s)}s, time {N(Time.time)}s");
			} else if (a[0] == "tap" && go != null) {
				Vector2 p = go.transform.position;
				EventSystem.PointerDown(p);
				EventSystem.PointerUp(p);
				output.WriteLine($"tap {a[1]} at {P(p)}");
			} else if (a[0] == "drag" && go != null && a.Length == 3) {
				Drag(a[1], go.transform, a[2]);
			} else if (a[0] == "send" && a.Length == 3) {
				Send(a[1], a[2]);
			} else if (a[0] == "show") {
				if (a.Length == 1) {
					Show(Host.Roots, "");
				} else if (Find(a[1]) != null) {
					// The prefix is the parent part of the given path, so "Canvas/Grid/Grid_3_3"
					// prints under "Canvas/Grid/" and its children keep full paths.
					Show(new[] { Find(a[1]) }, a[1].Substring(0, a[1].LastIndexOf('/') + 1));
				} else {
					output.WriteLine("no object " + a[1]);
				}
			} else {
				output.WriteLine(go == null && a.Length > 1 && (a[0] == "tap" || a[0] == "drag") ? "no object " + a[1] : "unknown command: " + line);
			}
		}

		// Presses on the object, then moves the finger by what is left to go (at most 20 px a frame) until the object is there.
		void Drag(string path, Transform t, string to) {
			Vector2 start = t.position, target;
			string[] d = to.Split(',');
			// A "dx,dy" pair is tried before an object path: "0,-80" from (100,200) targets
			// (100,120).
			if (d.Length == 2 && Num(d[0], out float dx) && Num(d[1], out float dy)) {
				target = start + new Vector2(dx, dy);
			} else if (Find(to) != null) {
				target = Find(to).transform.position;
			} else {
				output.WriteLine("no object " + to);
				return;
			}
			// Objects active before the press; the set difference after the loop keeps those that
			// appeared during the drag.
			HashSet<GameObject> before = new HashSet<GameObject>(), shown = new HashSet<GameObject>();
			Active(Host.Roots, before);
			Vector2 finger = start;
			EventSystem.PointerDown(finger);
			int steps = 0;
			// The remaining offset is measured from where the object now is, not from the finger,
			// so the loop stops once the object is within 2 px, or after 300 frames if it never
			// follows.
			for (Vector2 off = target - start; off.magnitude > 2 && steps < 300; off = target - (Vector2)t.position, steps++) {
				// Steps are clamped to 20 px: an offset of (30,40), length 50, gives a step of
				// (12,16); a last offset shorter than 20 px is taken whole.
				finger += off.magnitude > 20 ? off * (20 / off.magnitude) : off;
				EventSystem.PointerMove(finger);
				Host.Frame(1f / 30);
			}
			// Taken before PointerUp, so objects shown only while the finger is held are still
			// counted.
			Active(Host.Roots, shown);
			shown.ExceptWith(before);
			if (shown.Count > 0) {
				output.WriteLine("shown while dragging: " + string.Join(", ", shown.Select(PathOf)));
			}
			EventSystem.PointerUp(finger);
			output.WriteLine($"drag {path} from {P(start)} to {P(target)}: {steps} steps, now at {P(t.position)}");
		}

		public void Send(string sender, string ev) {
			PtdGameController controller = Host.Roots.SelectMany(g => g.GetComponentsInChildren<PtdGameController>(true)).FirstOrDefault();
			if (controller == null) {
				output.WriteLine("send: no pretend controller");
				return;
			}
			controller.BroadcastEvent(new BaseSenderEv(sender, ev));
		}

		void Show(IEnumerable<GameObject> list, string prefix) {
			foreach (GameObject g in list) {
				if (!g.activeInHierarchy) {
					continue;
				}
				string path = prefix + Segment(g);
				RectTransform rt = (RectTransform)g.transform;
				string s = $"{path} {P(rt.position)} {N(rt.sizeDelta.x)}x{N(rt.sizeDelta.y)}";
				if (N(rt.lossyScale.x) != "1" || N(rt.lossyScale.y) != "1") {
					s += $" scale {N(rt.lossyScale.x)},{N(rt.lossyScale.y)}";
				}
				Text txt = g.GetComponent<Text>();
				Image img = g.GetComponent<Image>();
				if (txt != null) {
					s += $" text \"{txt.text}\"";
				}
				if (img != null) {
					s += $" sprite {(img.sprite == null ? "none" : img.sprite.name)} alpha {N(img.color.a)}";
				}
				output.WriteLine(s);
				Show(Children(g), path + "/");
			}
		}

		static void Active(IEnumerable<GameObject> list, HashSet<GameObject> set) {
			foreach (GameObject g in list) {
				if (g.activeInHierarchy) {
					set.Add(g);
					Active(Children(g), set);
				}
			}
		}

		static string PathOf(GameObject g) => (g.transform.parent == null ? "" : PathOf(g.transform.parent.gameObject) + "/") + Segment(g);

		/// <summary>
		/// A null object stands for the scene root, whose children are Host.Roots; Segment and Find
		/// depend on this for top-level objects.
		/// </summary>
		static List<GameObject> Children(GameObject g) {
			List<GameObject> list = new List<GameObject>();
			if (g == null) {
				list.AddRange(Host.Roots);
			} else {
				for (int i = 0; i < g.transform.childCount; i++) {
					list.Add(g.transform.GetChild(i).gameObject);
				}
			}
			return list;
		}

		// The name, with #N when siblings share it.
		static string Segment(GameObject g) {
			List<GameObject> same = Children(g.transform.parent?.gameObject).FindAll(s => s.name == g.name);
			// Three siblings named "Item" become "Item#1" to "Item#3"; a unique name gets no
			// suffix.
			return same.Count > 1 ? g.name + "#" + (same.IndexOf(g) + 1) : g.name;
		}

		// Names from the scene root joined by '/'; "name#N" is the Nth (from 1) of the children so named.
		public static GameObject Find(string path) {
			GameObject cur = null;
			foreach (string seg in path.Split('/')) {
				int h = seg.LastIndexOf('#'), n = 1;
				// The condition h > 0 keeps a segment that starts with '#' whole; "Item#2" gives
				// the name "Item" and n 2.
				string name = h > 0 && int.TryParse(seg.Substring(h + 1), out n) ? seg.Substring(0, h) : seg;
				// A failed parse leaves n at 0 with the whole segment as the name, so n is reset
				// to 1: "A#x" finds the first child named "A#x".
				n = name == seg ? 1 : n;
				List<GameObject> same = Children(cur).FindAll(g => g.name == name);
				if (n < 1 || n > same.Count) {
					return null;
				}
				cur = same[n - 1];
			}
			return cur;
		}

		static bool Num(string s, out float f) => float.TryParse(s, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out f);
		static string N(float f) => f.ToString("0.##", CultureInfo.InvariantCulture);
		static string P(Vector2 p) => $"({N(p.x)},{N(p.y)})";
	}
}
