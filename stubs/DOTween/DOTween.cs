// Stand-in for DOTween (namespace DG.Tweening): the tweens the scripts start. They run on the
// engine's frames through the Update of an object that DOTween makes, move linearly, end exactly
// on their end value and then call OnComplete once. A tween whose target was destroyed is dropped.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public delegate void TweenCallback();
	public delegate T DOGetter<out T>();
	public delegate void DOSetter<in T>(T value);

	public enum Ease
	{
		Linear
	}

	public enum LoopType
	{
		Yoyo
	}

	public enum LogBehaviour
	{
		ErrorsOnly
	}

	public class Tween
	{
		internal UnityEngine.Object target;
		internal object id;
		internal float duration;
		internal float elapsed;
		internal bool endless;
		internal bool paused;
		internal Action<float> apply;
		TweenCallback onComplete;

		public Tween SetEase(Ease ease)
		{
			return this;
		}

		public Tween OnComplete(TweenCallback action)
		{
			onComplete = action;
			return this;
		}

		public Tween SetId(object tweenId)
		{
			id = tweenId;
			return this;
		}

		/// <summary>Only endless (-1) Yoyo loops are started by the scripts: back and forth until killed.</summary>
		public Tween SetLoops(int loops, LoopType loopType)
		{
			endless = loops < 0;
			return this;
		}

		/// <summary>Moves on by deltaTime; true once the tween has ended.</summary>
		internal bool Advance(float deltaTime)
		{
			elapsed += deltaTime;
			if (!endless && elapsed >= duration) {
				return true;
			}
			int loop = (int)(elapsed / duration);
			float t = elapsed / duration - loop;
			apply(loop % 2 == 1 ? 1 - t : t);
			return false;
		}

		internal void Complete()
		{
			apply(1);
			if (onComplete != null) {
				onComplete();
			}
		}
	}

	public class DOTweenComponent : MonoBehaviour
	{
		internal readonly List<Tween> tweens = new List<Tween>();

		void Update()
		{
			foreach (Tween tween in tweens.ToArray()) {
				if (!tweens.Contains(tween) || tween.paused) {
					continue;
				}
				if (!(tween.target is null) && !tween.target) {
					tweens.Remove(tween);
				} else if (tween.Advance(Time.deltaTime)) {
					tweens.Remove(tween);
					tween.Complete();
				}
			}
		}
	}

	public static class DOTween
	{
		static DOTweenComponent runner;

		static List<Tween> Tweens { get { return Runner().tweens; } }

		/// <summary>Makes the object whose Update runs the tweens, again after a new game.</summary>
		static DOTweenComponent Runner()
		{
			if (runner == null) {
				runner = new GameObject("[DOTween]").AddComponent<DOTweenComponent>();
			}
			return runner;
		}

		public static void Init(bool recycleAllByDefault, bool useSafeMode, LogBehaviour logBehaviour)
		{
			Runner();
		}

		/// <summary>A string tween types its end value out letter by letter (the scripts start from empty).</summary>
		public static Tween To(DOGetter<string> getter, DOSetter<string> setter, string endValue, float duration)
		{
			return Play(null, duration, t => setter(endValue.Substring(0, (int)(endValue.Length * t))));
		}

		/// <summary>Ends the tweens with that id or target at once: end value set, OnComplete run.</summary>
		public static void Complete(object targetOrId, bool withCallbacks = false)
		{
			foreach (Tween tween in Tweens.ToArray()) {
				if ((Equals(tween.id, targetOrId) || ReferenceEquals(tween.target, targetOrId)) && Tweens.Remove(tween)) {
					tween.Complete();
				}
			}
		}

		internal static Tween Play(UnityEngine.Object target, float duration, Action<float> apply)
		{
			Tween tween = new Tween { target = target, duration = duration, apply = apply };
			Tweens.Add(tween);
			return tween;
		}

		internal static List<Tween> Of(UnityEngine.Object target)
		{
			return Tweens.FindAll(t => ReferenceEquals(t.target, target));
		}
	}

	public static class ShortcutExtensions
	{
		static Vector3 Lerp(Vector3 a, Vector3 b, float t)
		{
			return a + (b - a) * t;
		}

		public static Tween DOMove(this Transform target, Vector3 endValue, float duration)
		{
			Vector3 start = target.position;
			return DOTween.Play(target, duration, t => target.position = Lerp(start, endValue, t));
		}

		public static Tween DOLocalMove(this Transform target, Vector3 endValue, float duration)
		{
			Vector3 start = target.localPosition;
			return DOTween.Play(target, duration, t => target.localPosition = Lerp(start, endValue, t));
		}

		public static Tween DOLocalMoveY(this Transform target, float endValue, float duration)
		{
			Vector3 start = target.localPosition;
			return DOTween.Play(target, duration, t => target.localPosition = new Vector3(start.x, start.y + (endValue - start.y) * t, start.z));
		}

		public static Tween DORotate(this Transform target, Vector3 endValue, float duration)
		{
			Vector3 start = target.eulerAngles;
			return DOTween.Play(target, duration, t => target.eulerAngles = Lerp(start, endValue, t));
		}

		/// <summary>Goes from where the target is through each waypoint in straight lines.</summary>
		public static Tween DOPath(this Transform target, Vector3[] path, float duration)
		{
			List<Vector3> points = new List<Vector3> { target.position };
			points.AddRange(path);
			return DOTween.Play(target, duration, t => {
				float along = t * path.Length;
				int leg = Math.Min((int)along, path.Length - 1);
				target.position = Lerp(points[leg], points[leg + 1], along - leg);
			});
		}

		public static void DOPause(this Transform target)
		{
			DOTween.Of(target).ForEach(t => t.paused = true);
		}

		public static void DORestart(this Transform target, bool includeDelay)
		{
			foreach (Tween tween in DOTween.Of(target)) {
				tween.paused = false;
				tween.elapsed = 0;
				tween.apply(0);
			}
		}

		public static Tween DOColor(this Material target, Color endValue, float duration)
		{
			Color start = target.color;
			return DOTween.Play(target, duration, t => target.color = new Color(
				start.r + (endValue.r - start.r) * t, start.g + (endValue.g - start.g) * t,
				start.b + (endValue.b - start.b) * t, start.a + (endValue.a - start.a) * t));
		}
	}
}
