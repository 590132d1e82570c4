// Stand-in for the Unity engine (not Unity's code): canvases and the UI graphics. Nothing is
// drawn: they keep the values that the scripts set, and alpha fades run over time.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public Camera worldCamera;
        public string sortingLayerName = "Default";
        public int sortingOrder;
    }

    public class CanvasGroup : Component
    {
        float value = 1f;

        /// <summary>
        /// Kept in 0..1.
        /// </summary>
        public float alpha
        {
            get { return value; }
            set { this.value = Mathf.Clamp01(value); }
        }
    }

    /// <summary>
    /// The alpha of a graphic as drawn.
    /// </summary>
    public class CanvasRenderer
    {
        readonly UI.Graphic graphic;

        internal CanvasRenderer(UI.Graphic graphic)
        {
            this.graphic = graphic;
        }

        public void SetAlpha(float alpha)
        {
            graphic.alpha = alpha;
        }

        public float GetAlpha()
        {
            return graphic.alpha;
        }

        public override string ToString()
        {
            return "alpha " + graphic.alpha.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        internal float alpha = 1f;
        float fadeFrom, fadeTo, fadeTime, fadeDuration = -1;

        public CanvasRenderer canvasRenderer
        {
            get { return new CanvasRenderer(this); }
        }

        /// <summary>
        /// Moves the canvas renderer's alpha from where it is to alpha over duration seconds.
        /// </summary>
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            fadeFrom = this.alpha;
            fadeTo = alpha;
            fadeTime = 0;
            fadeDuration = duration;
        }

        internal override void Tick(float deltaTime)
        {
            if (fadeDuration < 0)
            {
                return;
            }
            fadeTime += deltaTime;
            alpha = fadeTime >= fadeDuration ? fadeTo : Mathf.Lerp(fadeFrom, fadeTo, fadeTime / fadeDuration);
            if (fadeTime >= fadeDuration)
            {
                fadeDuration = -1;
            }
        }
    }

    public class Image : Graphic
    {
        float fill = 1f;
        public Sprite sprite;

        /// <summary>
        /// Kept in 0..1.
        /// </summary>
        public float fillAmount
        {
            get { return fill; }
            set { fill = Mathf.Clamp01(value); }
        }
    }

    public class Text : Graphic
    {
        public string text;
    }

    /// <summary>
    /// Its onClick is what the example calls for a click.
    /// </summary>
    public class Button : Behaviour
    {
        public readonly ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            readonly List<Action> calls = new List<Action>();

            public void AddListener(Action call)
            {
                calls.Add(call);
            }

            public void Invoke()
            {
                calls.ForEach(call => call());
            }
        }
    }
}
