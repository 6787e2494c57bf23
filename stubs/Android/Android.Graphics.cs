// Stand-in for the Android API surface (Android.Graphics, Android.Graphics.Drawables), not the real
// one: written from the app's callers in src/OperatorApp.UI/Droid, with only the members they call.
using System.Collections.Generic;
using AndroidStandIn;

namespace Android.Graphics
{
    /// <summary>An ARGB colour (MainApplication's mappers).</summary>
    public readonly struct Color
    {
        readonly uint argb;

        Color(uint argb)
        {
            this.argb = argb;
        }

        public static Color Transparent => new Color(0x00000000);
        public static Color White => new Color(0xFFFFFFFF);
        public static Color Gray => new Color(0xFF808080);

        public override string ToString() => "#" + argb.ToString("X8");
    }
}

namespace Android.Graphics.Drawables
{
    /// <summary>Something that can be drawn as a view's background.</summary>
    public abstract class Drawable : Java.Lang.Object
    {
    }

    /// <summary>A shape with a fill colour, rounded corners and a stroke (MainApplication's search-bar mapper).</summary>
    public class GradientDrawable : Drawable
    {
        Color? color;
        float cornerRadius;
        int strokeWidth;
        Color strokeColor;

        public GradientDrawable()
        {
        }

        public void SetColor(Color argb) => color = argb;

        public void SetCornerRadius(float radius) => cornerRadius = radius;

        public void SetStroke(int width, Color color)
        {
            strokeWidth = width;
            strokeColor = color;
        }

        public override string ToString()
        {
            var parts = new List<string>();
            if (color.HasValue) parts.Add("fill " + color.Value);
            if (cornerRadius != 0) parts.Add("corner radius " + cornerRadius);
            if (strokeWidth != 0) parts.Add($"stroke {strokeWidth} {strokeColor}");
            return "GradientDrawable(" + string.Join(", ", parts) + ")";
        }
    }

    /// <summary>A plain colour, as a view gets from SetBackgroundColor.</summary>
    internal sealed class ColorDrawable : Drawable
    {
        readonly Color color;

        public ColorDrawable(Color color)
        {
            this.color = color;
        }

        public override string ToString() => "ColorDrawable(" + color + ")";
    }

    /// <summary>A drawable resource of the app, as a view gets from SetBackgroundResource.</summary>
    internal sealed class ResourceDrawable : Drawable
    {
        readonly int id;

        public ResourceDrawable(int id)
        {
            this.id = id;
        }

        public override string ToString() => "@drawable/" + ResourceNames.Drawable(id);
    }
}
