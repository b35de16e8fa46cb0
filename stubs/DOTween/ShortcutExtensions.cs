// Stand-in for DOTween's shortcut extensions (DOScale, DOLocalMove*, Image.DOFade, Text.DOText); not the real library.
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Add(new Tweener(target, duration, () =>
            {
                Vector3 a = target.localScale;
                return e => target.localScale = new Vector3(Tween.Lerp(a.x, endValue.x, e),
                    Tween.Lerp(a.y, endValue.y, e), Tween.Lerp(a.z, endValue.z, e));
            }));
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Add(new Tweener(target, duration, () =>
            {
                Vector3 a = target.localPosition;
                return e => target.localPosition = new Vector3(Tween.Lerp(a.x, endValue.x, e),
                    Tween.Lerp(a.y, endValue.y, e), Tween.Lerp(a.z, endValue.z, e));
            }));
        }

        // The X/Y moves change only their axis, so an X and a Y tween can run on one transform.
        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return DOTween.Add(new Tweener(target, duration, () =>
            {
                float a = target.localPosition.x;
                return e => { Vector3 p = target.localPosition; p.x = Tween.Lerp(a, endValue, e); target.localPosition = p; };
            }));
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return DOTween.Add(new Tweener(target, duration, () =>
            {
                float a = target.localPosition.y;
                return e => { Vector3 p = target.localPosition; p.y = Tween.Lerp(a, endValue, e); target.localPosition = p; };
            }));
        }

        /// <summary>Moves the colour's alpha to endValue.</summary>
        public static Tweener DOFade(this UnityEngine.UI.Image target, float endValue, float duration)
        {
            return DOTween.Add(new Tweener(target, duration, () =>
            {
                float a = target.color.a;
                return e => { Color c = target.color; c.a = Tween.Lerp(a, endValue, e); target.color = c; };
            }));
        }

        /// <summary>Types endValue in: the first n characters, n growing with the eased time.</summary>
        public static Tweener DOText(this UnityEngine.UI.Text target, string endValue, float duration)
        {
            if (endValue == null) endValue = string.Empty;
            return DOTween.Add(new Tweener(target, duration, () => e =>
            {
                // Counts every character, tags included; DOTween's DOText by default keeps
                // rich-text tags whole instead of typing them out.
                int n = e >= 1f ? endValue.Length : (int)System.Math.Round(endValue.Length * System.Math.Max(0f, e));
                target.text = endValue.Substring(0, System.Math.Min(n, endValue.Length));
            }));
        }
    }
}
