// Stand-in for the SkiaSharp.Views.Maui library (not the real one), written from the app's callers.
// Caller: NetworkSettingsPage.PQDiagramPaint / IUDiagramPaint (`using SkiaSharp.Views.Maui;`) read
// args.Info (width and height of the drawing) and args.Surface.Canvas to draw on.
namespace SkiaSharp.Views.Maui;

public class SKPaintSurfaceEventArgs : EventArgs
{
    public SKPaintSurfaceEventArgs(SKSurface surface, SKImageInfo info)
    {
        Surface = surface;
        Info = info;
    }

    public SKSurface Surface { get; }

    public SKImageInfo Info { get; }
}
