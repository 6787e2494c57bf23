// Stand-in for the SkiaSharp.Views.Maui library (not the real one), written from the app's callers.
// Callers: the XAML pages that declare xmlns:skia="clr-namespace:SkiaSharp.Views.Maui.Controls;
// assembly=SkiaSharp.Views.Maui.Controls", and NetworkSettingsPage, whose PQDiagramPaint and
// IUDiagramPaint are PaintSurface handlers. With no platform to draw on, the view draws into a real
// SKSurface of its own size (400x400 while it has none) whenever it is invalidated or gets a new size,
// and keeps what was painted last (Snapshot), which the host can write to a file.
using SkiaSharp.Views.Maui;

namespace SkiaSharp.Views.Maui.Controls;

public class SKCanvasView : View
{
    const int DefaultSize = 400;

    public event EventHandler<SKPaintSurfaceEventArgs> PaintSurface;

    /// <summary>What the last paint left on the surface.</summary>
    public SKImage Snapshot { get; private set; }

    /// <summary>Redraws now: a surface of the view's size is made and PaintSurface draws on it.</summary>
    public void InvalidateSurface()
    {
        var info = new SKImageInfo(PixelSize(Width), PixelSize(Height));
        using var surface = SKSurface.Create(info);
        PaintSurface?.Invoke(this, new SKPaintSurfaceEventArgs(surface, info));
        Snapshot = surface.Snapshot();
    }

    // A platform view repaints when its size changes; so does this one.
    protected override void OnSizeAllocated(double width, double height)
    {
        base.OnSizeAllocated(width, height);
        if (width > 0 && height > 0)
            InvalidateSurface();
    }

    static int PixelSize(double size) => size > 0 ? (int)Math.Ceiling(size) : DefaultSize;
}
