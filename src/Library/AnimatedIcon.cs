using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;

namespace AutoUpdater.Library
{
    /// <summary>
    /// Turns each frame of an animated image into a tray icon once, then hands them out in turn.
    /// </summary>
    public class AnimatedIcon
    {
        private readonly IList<Icon> _frames = new List<Icon>();
        private int _currentFrame;

        public AnimatedIcon(Image image)
        {
            var dimension = new FrameDimension(image.FrameDimensionsList[0]);
            int count = image.GetFrameCount(dimension);
            for (int i = 0; i < count; i++)
            {
                image.SelectActiveFrame(dimension, i);
                using (var frame = new Bitmap(image))
                    _frames.Add(Icon.FromHandle(frame.GetHicon()));
            }
        }

        public Icon GetNextFrame()
        {
            Icon icon = _frames[_currentFrame];
            _currentFrame = (_currentFrame + 1) % _frames.Count;
            return icon;
        }
    }
}
