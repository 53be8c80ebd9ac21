/*
 * Shows a panel and writes the given score string into its text field.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Dravatia.BabyCareDay
{
	[RequireComponent(typeof(RectTransform))]
	public class MinigamePanel : MonoBehaviour
	{
		public Text m_scoreText;

		public void Show(string score)
		{
			m_scoreText.text = score;
			gameObject.SetActive (true);
		}
	}
}
