// Stand-in for the DOTween tween library's shortcuts (DG.Tweening): the DO* extension methods the
// game calls on Transform, Rigidbody, AudioSource and UI graphics. Each makes a tween of one
// property whose target is the component it drives.
using System;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return TweenRunner.Vector(target, () => target.position, v => target.position = v, endValue, duration);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
        {
            return Axis(target, () => target.position, v => target.position = v, 1, endValue, duration);
        }

        /// <summary>
        /// The snapping argument is ignored in this stub, so values are never rounded to whole
        /// numbers, unlike DOTween, which snaps them when it is true.
        /// </summary>
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return TweenRunner.Vector(target, () => target.localPosition, v => target.localPosition = v, endValue, duration);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return Axis(target, () => target.localPosition, v => target.localPosition = v, 0, endValue, duration);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return Axis(target, () => target.localPosition, v => target.localPosition = v, 1, endValue, duration);
        }

        public static Tweener DOLocalMoveZ(this Transform target, float endValue, float duration)
        {
            return Axis(target, () => target.localPosition, v => target.localPosition = v, 2, endValue, duration);
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration)
        {
            return Rotate(TweenRunner.Vector(target, () => target.eulerAngles, v => target.eulerAngles = v, endValue, duration), RotateMode.Fast);
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotate(TweenRunner.Vector(target, () => target.localEulerAngles, v => target.localEulerAngles = v, endValue, duration), mode);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return TweenRunner.Vector(target, () => target.localScale, v => target.localScale = v, endValue, duration);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        /// <summary>Shakes the scale about its start by up to punch, vibrato times, and ends back on the start.</summary>
        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            var t = TweenRunner.Vector(target, () => target.localScale, v => target.localScale = v, punch, duration);
            t.kind = Tweener.Kind.Punch;
            t.vibrato = vibrato;
            t.elasticity = Mathf.Clamp01(elasticity);
            return t;
        }

        internal static Tweener Rotate(Tweener t, RotateMode mode)
        {
            t.kind = mode == RotateMode.Fast ? Tweener.Kind.RotateFast : Tweener.Kind.Plain;
            return t;
        }

        /// <summary>Moves one axis; the other axes are left as they are at each step.</summary>
        internal static Tweener Axis(Object target, Func<Vector3> get, Action<Vector3> set, int axis, float endValue, float duration)
        {
            return TweenRunner.Float(target, () => get()[axis], a =>
            {
                var p = get();
                p[axis] = a;
                set(p);
            }, endValue, duration);
        }
    }

    public static class DOTweenModulePhysics
    {
        public static Tweener DOMove(this Rigidbody target, Vector3 endValue, float duration)
        {
            // This stub sets the body's position directly each step, unlike DOTween, which moves
            // it through Rigidbody.MovePosition.
            return TweenRunner.Vector(target, () => target.position, v => target.position = v, endValue, duration);
        }

        public static Tweener DOMoveX(this Rigidbody target, float endValue, float duration)
        {
            return ShortcutExtensions.Axis(target, () => target.position, v => target.position = v, 0, endValue, duration);
        }

        public static Tweener DOMoveZ(this Rigidbody target, float endValue, float duration)
        {
            return ShortcutExtensions.Axis(target, () => target.position, v => target.position = v, 2, endValue, duration);
        }

        public static Tweener DORotate(this Rigidbody target, Vector3 endValue, float duration)
        {
            // This stub sets the rotation directly, unlike DOTween, which turns the body through
            // Rigidbody.MoveRotation.
            return ShortcutExtensions.Rotate(TweenRunner.Vector(target, () => target.rotation.eulerAngles,
                v => target.rotation = Quaternion.Euler(v), endValue, duration), RotateMode.Fast);
        }
    }

    public static class DOTweenModuleAudio
    {
        public static Tweener DOFade(this AudioSource target, float endValue, float duration)
        {
            return TweenRunner.Float(target, () => target.volume, v => target.volume = v, endValue, duration);
        }
    }

    public static class DOTweenModuleUI
    {
        /// <summary>Fades the alpha of an Image, a Text or any other graphic.</summary>
        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return TweenRunner.Float(target, () => target.color.a, a =>
            {
                var c = target.color;
                target.color = new Color(c.r, c.g, c.b, a);
            }, endValue, duration);
        }
    }
}
