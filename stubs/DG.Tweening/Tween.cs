// Stand-in for DOTween (it runs only inside Unity): the shortcuts and tween settings that are
// called, tweening for real on the engine stand-in's frames, in scaled time.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public delegate void TweenCallback ();

	public enum Ease { Linear, InBack, OutQuad }

	public enum LoopType { Restart, Yoyo }

	public class Tween
	{
		static readonly List<Tween> running = new List<Tween> ();
		readonly UnityEngine.Object target;
		readonly Func<float[]> get;
		readonly Action<float[]> set;
		float[] from, to;
		float duration, delay, elapsed;
		int loops = 1;
		LoopType loopType;
		Ease ease = Ease.OutQuad;
		bool relative, speedBased;
		TweenCallback onComplete;

		static Tween ()
		{
			Host.onFrame += () => running.ToList ().ForEach (t => {
				if (!t.Step ()) {
					running.Remove (t);
				}
			});
		}

		internal Tween (UnityEngine.Object target, Func<float[]> get, Action<float[]> set, float[] to, float duration)
		{
			this.target = target;
			this.get = get;
			this.set = set;
			this.to = to;
			this.duration = duration;
			if (duration <= 0) {
				set (to);
			}
			running.Add (this);
		}

		public Tween SetRelative (bool isRelative = true) { relative = isRelative; return this; }
		public Tween SetLoops (int count, LoopType type = LoopType.Restart) { loops = count; loopType = type; return this; }
		public Tween SetEase (Ease e) { ease = e; return this; }
		public Tween SetDelay (float d) { delay = d; return this; }
		public Tween SetSpeedBased (bool isSpeedBased = true) { speedBased = isSpeedBased; return this; }
		public Tween OnComplete (TweenCallback action) { onComplete = action; return this; }

		// Moves the tween on by a frame; false once it is over or its target is gone.
		bool Step ()
		{
			if (target == null) {
				return false;
			}
			elapsed += Time.deltaTime;
			if (elapsed < delay) {
				return true;
			}
			if (from == null) {
				from = get ();
				if (relative) {
					to = to.Select ((v, i) => v + from [i]).ToArray ();
				}
				if (speedBased) {
					duration = (float)Math.Sqrt (to.Select ((v, i) => (v - from [i]) * (v - from [i])).Sum ()) / duration;
				}
			}
			float t = duration <= 0 ? 1 : (elapsed - delay) / duration;
			int cycle = (int)t;
			if (loops >= 0 && cycle >= loops) {
				set (loopType == LoopType.Yoyo && loops % 2 == 0 ? from : to);
				if (onComplete != null) {
					Host.Run (() => onComplete ());
				}
				return false;
			}
			float p = t - cycle;
			p = loopType == LoopType.Yoyo && cycle % 2 == 1 ? 1 - p : p;
			p = ease == Ease.Linear ? p : ease == Ease.InBack ? p * p * (2.70158f * p - 1.70158f) : p * (2 - p);
			set (from.Select ((v, i) => v + (to [i] - v) * p).ToArray ());
			return true;
		}
	}

	public static class ShortcutExtensions
	{
		static Tween Move (Transform t, int axis, float to, float duration, bool local = false)
		{
			return new Tween (t, () => new [] { local ? t.localPosition.y : axis == 0 ? t.position.x : t.position.y }, v => {
				Vector3 p = local ? t.localPosition : t.position;
				if (axis == 0) {
					p.x = v [0];
				} else {
					p.y = v [0];
				}
				if (local) {
					t.localPosition = p;
				} else {
					t.position = p;
				}
			}, new [] { to }, duration);
		}

		/// <summary>
		/// The snapping argument is ignored here, whereas in DOTween a true value rounds the
		/// tweened values to whole numbers.
		/// </summary>
		public static Tween DOMoveX (this Transform t, float to, float duration, bool snapping = false) { return Move (t, 0, to, duration); }
		public static Tween DOMoveY (this Transform t, float to, float duration, bool snapping = false) { return Move (t, 1, to, duration); }
		public static Tween DOLocalMoveY (this Transform t, float to, float duration, bool snapping = false) { return Move (t, 1, to, duration, true); }

		public static Tween DOMove (this Transform t, Vector3 to, float duration, bool snapping = false)
		{
			return new Tween (t, () => new [] { t.position.x, t.position.y, t.position.z }, v => t.position = new Vector3 (v [0], v [1], v [2]), new [] { to.x, to.y, to.z }, duration);
		}

		public static Tween DORotate (this Transform t, Vector3 to, float duration)
		{
			// Only the z angle is tweened and x and y are set to 0, unlike DOTween's DORotate,
			// which tweens all three Euler angles.
			return new Tween (t, () => new [] { t.eulerAngles.z }, v => t.eulerAngles = new Vector3 (0, 0, v [0]), new [] { to.z }, duration);
		}

		public static Tween DOScale (this Transform t, float to, float duration)
		{
			return new Tween (t, () => new [] { t.localScale.x, t.localScale.y, t.localScale.z }, v => t.localScale = new Vector3 (v [0], v [1], v [2]), new [] { to, to, to }, duration);
		}

		public static Tween DOScaleY (this Transform t, float to, float duration)
		{
			return new Tween (t, () => new [] { t.localScale.y }, v => t.localScale = new Vector3 (t.localScale.x, v [0], t.localScale.z), new [] { to }, duration);
		}

		public static Tween DOFade (this Text text, float to, float duration)
		{
			return new Tween (text, () => new [] { text.color.a }, v => text.color.a = v [0], new [] { to }, duration);
		}

		public static Tween DOColor (this Text text, Color to, float duration)
		{
			return new Tween (text, () => new [] { text.color.r, text.color.g, text.color.b, text.color.a }, v => text.color = new Color (v [0], v [1], v [2], v [3]), new [] { to.r, to.g, to.b, to.a }, duration);
		}

		public static Tween DOFade (this SpriteRenderer sprite, float to, float duration)
		{
			return new Tween (sprite, () => new [] { sprite.color.a }, v => sprite.color.a = v [0], new [] { to }, duration);
		}
	}
}
