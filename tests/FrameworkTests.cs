/*
 * Unit tests for the tween chainer, the linear interpolator and the persister lifecycle, run
 * without a scene. Tween tests share a chainer built by Chainer, which resets the host and wraps
 * one 0.5 s move tween. The persister test points Application.persistentDataPath at a temporary
 * folder so CountPersister reads and writes a fresh count.json, and restores the path afterwards.
 */
using System.IO;
using UnityEngine;
using Norvelix.Generic;
using Norvelix.Serialization;
using Norvelix.Tween;
using Xunit;

namespace Tests {
	public class FrameworkTests {
		public class SavedCount {
			public int count;
		}

		/// <summary>
		/// Keeps a count in count.json. Init loads it, and when the load yields null it falls back
		/// to Reset, which writes a zero count at once so the file exists before any SaveAll.
		/// </summary>
		public class CountPersister : MonoBehaviour, IPersister<SavedCount> {
			public SavedCount m_data;

			public void Init(IDataSerializer serializer) {
				m_data = serializer.Load<SavedCount>(Path());
				if (m_data == null) {
					Reset(serializer);
				}
			}

			public void Reset(IDataSerializer serializer) {
				m_data = new SavedCount();
				Save(serializer);
			}

			public void Save(IDataSerializer serializer) {
				serializer.Save(m_data, Path());
			}

			public void StartPersister(GamePersisters persisters) {
				// Adds 100 on every start, so the test can tell a fresh count (0 + 100 = 100) from
				// one carried over through the file.
				m_data.count += 100;
			}

			private static string Path() {
				// Built on each call, so it follows the temporary persistentDataPath the test
				// sets.
				return System.IO.Path.Combine(Application.persistentDataPath, "count.json");
			}
		}

		private static CTweenChainer Chainer(string id) {
			Host.Reset();
			GameObject root = new GameObject("root");
			GameObject child = new GameObject("child");
			child.transform.SetParent(root.transform, false);
			child.SetActive(false);
			TweenMove move = child.AddComponent<TweenMove>();
			move.m_id = id;
			move.m_duration = 0.5f;
			move.m_offset = new Vector2(10f, 0f);
			CTweenChainer chainer = new CTweenChainer();
			chainer.Add(root, true);
			return chainer;
		}

		[Fact]
		public void PlayExistingTween_CallsDoneAtOnce_WhenNoTweenHasTheId() {
			int done = 0;
			Chainer("tw_a").PlayExistingTween(new string[] { "tw_b" }, () => done++);
			Assert.Equal(1, done);
		}

		[Fact]
		public void PlayExistingTween_CallsDoneOnce_WhenItsTweensEnd() {
			CTweenChainer chainer = Chainer("tw_a");
			int done = 0;
			chainer.PlayExistingTween(new string[] { "tw_a" }, () => done++);
			// 0.4 s of the 0.5 s tween is not yet done. The next two steps reach 0.6 and 0.8 s,
			// and done must have run once, not once per step past the end.
			chainer.Update(0.4f);
			Assert.Equal(0, done);
			chainer.Update(0.2f);
			chainer.Update(0.2f);
			Assert.Equal(1, done);
		}

		[Fact]
		public void StoppedTweens_NeverCallDone() {
			CTweenChainer chainer = Chainer("tw_a");
			int done = 0;
			chainer.PlayExistingTween(new string[] { "tw_a" }, () => done++);
			chainer.Stop();
			chainer.Update(1f);
			chainer.PlayExistingTween(new string[] { "tw_a" }, () => done++);
			chainer.StopTween("tw_a");
			chainer.Update(1f);
			Assert.Equal(0, done);
		}

		[Fact]
		public void Lerp_StepReachingTheEnd_StillLerps_ThenStops() {
			CLerp lerp = new CLerp(Vector2.zero, new Vector2(10f, 0f), 0.2f);
			Vector2 pos;
			Assert.True(lerp.IsLerping(0.1f, out pos));
			// 0.1 + 0.15 = 0.25 s passes the 0.2 s end, yet this step still reports lerping, with
			// the position clamped to x 10. Only the next call returns false.
			Assert.True(lerp.IsLerping(0.15f, out pos));
			Assert.Equal(10f, pos.x);
			Assert.False(lerp.IsLerping(0.1f, out pos));
		}

		[Fact]
		public void PersisterData_SurvivesANewGamePersisters_ThroughItsFile() {
			Host.Reset();
			string path = Application.persistentDataPath;
			Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
			try {
				GamePersisters first = new GamePersisters();
				Assert.Equal(100, first.GetPersister<CountPersister>().m_data.count);
				first.GetPersister<CountPersister>().m_data.count += 5;
				first.SaveAll();
				Host.Reset();
				// 105 was saved; the new instance loads it and its start adds 100, giving 205.
				Assert.Equal(205, new GamePersisters().GetPersister<CountPersister>().m_data.count);
			} finally {
				Application.persistentDataPath = path;
			}
		}
	}
}
