/*
 * Loops a radial fill on an Image: while timerActive, the fill rises from 0 toward 1 over
 * timerLimit seconds as the alpha falls toward 0, then it restarts at 0.
 */
using UnityEngine;
using UnityEngine.UI;

namespace LorraNex
{
	public class RadialFillEffect : MonoBehaviour
	{
		private float timer = 0;
		// 用于遮挡Image并且产生渐变效果
		public Image image;
		public float timerLimit = 20;
		public bool timerActive = true;

		void Update()
		{
			if (timerActive)
			{
				timer += Time.deltaTime;
				if (timer >= timerLimit)
				{
					timer = 0;
				}
				else
				{
					UpdateFill();
				}
			}
		}

		void UpdateFill()
		{
			image.fillAmount = timer / timerLimit;// 改变图片的充满量 取值范围：0~1
			image.color = new Color(image.color.r, image.color.g, image.color.b, 1 - timer / timerLimit);// 修改图片色彩透明度
		}
	}
}
