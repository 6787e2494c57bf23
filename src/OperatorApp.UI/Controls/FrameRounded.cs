/*
 * Defines a Frame subclass that adds no behavior of its own.
 */
namespace OperatorApp.UI.Controls;

using Microsoft.Maui.Controls;

public class FrameRounded : Frame
{
    public FrameRounded()
    {
    }
}
