// Stand-in for the DOTween tween library (DG.Tweening): a small working replacement of the calls the game
// makes. Tweens advance with the engine's frames; a value moves from where it is when the tween starts (after
// its delay) to the end value, lands exactly on it, and OnComplete runs after the last loop.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening {
	public enum Ease {
		OutQuad,
		Linear
	}

	public enum LoopType {
		Restart,
		Yoyo
	}

	public delegate void TweenCallback ();

	public class Tweener {
		internal Component target;
		internal bool killed;
		Func<float> getter;
		Action<float> setter;
		float startValue, endValue, duration, delay, elapsed;
		int loops = 1;
		LoopType loopType;
		Ease ease = Ease.OutQuad;
		bool speedBased, started;
		TweenCallback onComplete;

		internal Tweener (Component target, Func<float> getter, Action<float> setter, float endValue, float duration) {
			this.target = target;
			this.getter = getter;
			this.setter = setter;
			this.endValue = endValue;
			this.duration = duration;
			DOTween.tweens.Add (this);
		}

		// The duration becomes units per second.
		public Tweener SetSpeedBased () {
			speedBased = true;
			return this;
		}

		public Tweener SetEase (Ease ease) {
			this.ease = ease;
			return this;
		}

		public Tweener SetLoops (int loops, LoopType loopType) {
			this.loops = loops;
			this.loopType = loopType;
			return this;
		}

		public Tweener SetDelay (float delay) {
			this.delay = delay;
			return this;
		}

		public Tweener OnComplete (TweenCallback action) {
			onComplete = action;
			return this;
		}

		internal void step (float deltaTime) {
			elapsed += deltaTime;
			if (elapsed < delay) {
				return;
			}
			if (!started) {
				start ();
			}
			float time = elapsed - delay;
			if (time >= duration * loops) {
				complete ();
				return;
			}
			int loop = (int) (time / duration);
			float position = time / duration - loop;
			if (loopType == LoopType.Yoyo && loop % 2 == 1) {
				position = 1 - position;
			}
			setter (startValue + (endValue - startValue) * (ease == Ease.Linear ? position : position * (2 - position)));
		}

		void start () {
			started = true;
			startValue = getter ();
			if (speedBased) {
				duration = Math.Abs (endValue - startValue) / duration;
			}
		}

		// Lands on the end value (back on the start after an even number of yoyo loops), then OnComplete.
		internal void complete () {
			killed = true;
			DOTween.tweens.Remove (this);
			if (!started) {
				start ();
			}
			setter (loopType == LoopType.Yoyo && loops % 2 == 0 ? startValue : endValue);
			if (onComplete != null) {
				onComplete ();
			}
		}
	}

	public static class DOTween {
		internal static List<Tweener> tweens = new List<Tweener> ();

		static DOTween () {
			PlayerLoop.systems += update;
		}

		// Kills the tweens of the target, or of the target's components when it is a GameObject;
		// with complete they first land on their end value and run OnComplete.
		public static int Kill (object target, bool complete = false) {
			List<Tweener> found = tweens.FindAll (t => t.target == target || t.target.gameObject == target);
			foreach (Tweener tween in found) {
				if (tween.killed) {
					continue;
				}
				if (complete) {
					tween.complete ();
				} else {
					tween.killed = true;
					tweens.Remove (tween);
				}
			}
			return found.Count;
		}

		// Tweens of destroyed objects are dropped, as DOTween's safe mode does.
		static void update (float deltaTime) {
			foreach (Tweener tween in tweens.ToArray ()) {
				if (tween.target.gameObject.destroyed) {
					tweens.Remove (tween);
				} else if (!tween.killed) {
					tween.step (deltaTime);
				}
			}
		}
	}

	public static class ShortcutExtensions {
		public static Tweener DOLocalMoveY (this Transform transform, float endValue, float duration, bool snapping = false) {
			return new Tweener (transform, () => transform.localPosition.y, y => transform.localPosition = new Vector3 (transform.localPosition.x, y, transform.localPosition.z), endValue, duration);
		}

		public static Tweener DOScaleX (this Transform transform, float endValue, float duration) {
			return new Tweener (transform, () => transform.localScale.x, x => transform.localScale = new Vector3 (x, transform.localScale.y, transform.localScale.z), endValue, duration);
		}

		public static Tweener DOFade (this Image image, float endValue, float duration) {
			return new Tweener (image, () => image.color.a, a => image.color = new Color (image.color.r, image.color.g, image.color.b, a), endValue, duration);
		}
	}
}
