// Stand-in for the DOTween tweening library (DG.Tweening): the tweens that the game's scripts start,
// stepped in game time by the engine stand-in's frames, so they stop while Time.timeScale is 0.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public enum Ease { Linear, OutExpo }

	public class Tween
	{
		UnityEngine.Object target;
		float duration, delay, elapsed;
		Ease ease;
		Func<Action<float>> begin;
		Action<float> apply;
		Action onComplete;

		// begin takes the start value when the delay is over and gives what sets the value at time t.
		internal Tween (UnityEngine.Object target, float duration, Func<Action<float>> begin)
		{
			this.target = target;
			this.duration = duration;
			this.begin = begin;
			Host.tickers.Add (Step);
		}

		public Tween SetEase (Ease ease) { this.ease = ease; return this; }
		public Tween SetDelay (float delay) { this.delay = delay; return this; }
		public Tween OnComplete (Action action) { onComplete = action; return this; }

		// A tween whose target was destroyed stops; one that ends sits at its end value, then calls
		// OnComplete once.
		bool Step ()
		{
			if (target == null) {
				return false;
			}
			elapsed += Time.deltaTime;
			if (elapsed < delay) {
				return true;
			}
			apply = apply ?? begin ();
			float t = elapsed - delay >= duration - 0.0001f ? 1 : (elapsed - delay) / duration;
			apply (ease == Ease.OutExpo && t < 1 ? 1 - (float)Math.Pow (2, -10 * t) : t);
			if (t < 1) {
				return true;
			}
			if (onComplete != null) {
				Host.Guard (onComplete);
			}
			return false;
		}
	}

	public static class TweenShortcuts
	{
		public static Tween DOMove (this Transform target, Vector3 endValue, float duration)
		{
			return new Tween (target, duration, () => {
				Vector3 from = target.position;
				return t => target.position = Vector3.Lerp (from, endValue, t);
			});
		}

		public static Tween DOScale (this Transform target, Vector3 endValue, float duration)
		{
			return new Tween (target, duration, () => {
				Vector3 from = target.localScale;
				return t => target.localScale = Vector3.Lerp (from, endValue, t);
			});
		}

		public static Tween DOColor (this Image target, Color endValue, float duration)
		{
			return new Tween (target, duration, () => {
				Color from = target.color;
				return t => target.color = Color.Lerp (from, endValue, t);
			});
		}
	}
}
