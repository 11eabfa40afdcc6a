// Stand-in for DOTween (DG.Tweening), which cannot be had here: tweens that move a float from its
// value at the first frame to a target over frames, sequences that play them one after another,
// loops, eases, unscaled updates and kills. The engine stand-in steps them once a frame.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public enum Ease { Linear, InOutSine }

	public abstract class Tween
	{
		internal int loops = 1;
		internal bool unscaled, killed;
		internal object target;
		Action onComplete;
		int loopsDone;

		public Tween SetLoops(int loops) { this.loops = loops; return this; }

		public Tween SetUpdate(bool isIndependentUpdate) { unscaled = isIndependentUpdate; return this; }

		public Tween OnComplete(Action action) { onComplete = action; return this; }

		public Tween SetTarget(object target) { this.target = target; return this; }

		public void Kill() { killed = true; }

		// Plays on for dt seconds; returns the time left over when this loop ends, else -1.
		internal abstract float Play(float dt);

		internal abstract void Rewind();

		// Returns true once the tween is over: killed, or all its loops played.
		internal bool Step(float dt)
		{
			if (killed || Play(dt) < 0)
				return killed;
			loopsDone++;
			if (loops >= 0 && loopsDone >= loops)
			{
				if (onComplete != null)
					onComplete();
				return true;
			}
			Rewind();
			return killed;
		}
	}

	public class Tweener : Tween
	{
		Func<float> getter;
		Action<float> setter;
		float from, to, duration, elapsed;
		bool begun;
		Ease ease;

		internal Tweener(object target, Func<float> getter, Action<float> setter, float to, float duration)
		{
			this.target = target;
			this.getter = getter;
			this.setter = setter;
			this.to = to;
			this.duration = duration;
		}

		public Tween SetEase(Ease ease) { this.ease = ease; return this; }

		internal override float Play(float dt)
		{
			if (!begun)
			{
				from = getter();
				begun = true;
			}
			elapsed += dt;
			float t = duration <= 0 ? 1 : Math.Min(elapsed / duration, 1);
			if (ease == Ease.InOutSine)
				t = (float)(1 - Math.Cos(Math.PI * t)) / 2;
			setter(from + (to - from) * t);
			return elapsed >= duration ? elapsed - duration : -1;
		}

		internal override void Rewind() { elapsed = 0; }
	}

	public class Sequence : Tween
	{
		List<Tween> tweens = new List<Tween>();
		int index;

		public Sequence Append(Tween tween)
		{
			DOTween.active.Remove(tween);
			tweens.Add(tween);
			return this;
		}

		internal override float Play(float dt)
		{
			for (; index < tweens.Count; index++)
			{
				dt = tweens[index].Play(dt);
				if (dt < 0)
					return -1;
			}
			return dt;
		}

		internal override void Rewind()
		{
			index = 0;
			tweens.ForEach(t => t.Rewind());
		}
	}

	public static class DOTween
	{
		internal static List<Tween> active = new List<Tween>();

		public static Sequence Sequence() { return Add(new Sequence()); }

		internal static T Add<T>(T tween) where T : Tween
		{
			active.Add(tween);
			return tween;
		}

		internal static void Step(float scaledDelta, float unscaledDelta)
		{
			foreach (Tween t in active.ToArray())
				if (t.Step(t.unscaled ? unscaledDelta : scaledDelta))
					active.Remove(t);
		}

		internal static void KillAll() { active.Clear(); }
	}

	public static class ShortcutExtensions
	{
		public static Tweener DOFade(this Graphic target, float endValue, float duration)
		{
			return DOTween.Add(new Tweener(target, () => target.color.a, a =>
			{
				Color c = target.color;
				c.a = a;
				target.color = c;
			}, endValue, duration));
		}

		public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
		{
			return DOTween.Add(new Tweener(target, () => target.localPosition.x, x =>
			{
				Vector3 p = target.localPosition;
				p.x = x;
				target.localPosition = p;
			}, endValue, duration));
		}

		public static void DOKill(this Component target)
		{
			foreach (Tween t in DOTween.active.Where(t => t.target == (object)target).ToArray())
				t.Kill();
		}
	}
}
