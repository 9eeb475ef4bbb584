// Stand-in for the camera device that the image capture dialog takes its pictures from; no camera
// can be had here. It hands over a blank frame of the size asked for.
using System.Drawing;

namespace Camera
{
    /// <summary>The camera.</summary>
    public static class CameraDevice
    {
        /// <summary>The picture the camera sees now, width x height pixels: here a blank frame.</summary>
        public static Bitmap TakeFrame(int width, int height)
        {
            return new Bitmap(width, height);
        }
    }
}
