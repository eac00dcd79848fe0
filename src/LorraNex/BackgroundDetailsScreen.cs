/*
 * Exposes the last started instance statically; Show plays the main transition and starts the
 * looping one with Delay −0.5, while Hide fades out the main one and stops the loop.
 */
using UnityEngine;

namespace LorraNex
{
	public class BackgroundDetailsScreen : MonoBehaviour
	{
		public static BackgroundDetailsScreen Instance;

		public TransitionalObject mainTransition;
		public TransitionalObject loopingTransition;

		private void Start()
		{
			Instance = this;
		}

		public void Show()
		{
			mainTransition.TriggerTransition();
			loopingTransition.Delay = -0.5f;
			loopingTransition.TriggerTransition();
		}

		public void Hide()
		{
			mainTransition.TriggerFadeOut();
			loopingTransition.Stop();
		}
	}
}
