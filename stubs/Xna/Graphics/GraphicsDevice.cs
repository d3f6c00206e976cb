// Stand-in for the XNA Framework 3.1: GraphicsDevice (a back-buffer bitmap shown in the game window) and its settings.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Windows.Forms;

namespace Microsoft.Xna.Framework.Graphics
{
    public interface IGraphicsDeviceService
    {
        GraphicsDevice GraphicsDevice { get; }
    }

    /// <summary>
    /// Draws into a bitmap at the back-buffer size; Present shows it in the window. 3D state is kept, not drawn.
    /// </summary>
    public class GraphicsDevice : IDisposable
    {
        private readonly GameForm form;
        private readonly RenderState renderState = new RenderState();
        private PresentationParameters presentationParameters;
        private Bitmap backBuffer;
        private System.Drawing.Graphics canvas;
        private bool disposed;

        /// <summary>
        /// XNA's GraphicsDevice has a public constructor taking an adapter, device type, window
        /// handle and parameters; this one is internal and is built over the game's form.
        /// </summary>
        internal GraphicsDevice(PresentationParameters presentationParameters, GameForm form)
        {
            this.form = form;
            Reset(presentationParameters);
        }

        /// <summary>The back buffer (what the next Present shows).</summary>
        internal Bitmap BackBuffer
        {
            get { return backBuffer; }
        }

        /// <summary>System.Drawing surface over the back buffer.</summary>
        internal System.Drawing.Graphics Canvas
        {
            get { return canvas; }
        }

        public PresentationParameters PresentationParameters
        {
            get { return presentationParameters; }
        }

        public DisplayMode DisplayMode
        {
            get { return GraphicsAdapter.DefaultAdapter.CurrentDisplayMode; }
        }

        public Viewport Viewport { get; set; }

        public RenderState RenderState
        {
            get { return renderState; }
        }

        /// <summary>
        /// Unlike XNA's public Reset, this one is internal and takes only the back-buffer size from
        /// the parameters; multisampling and render-target usage are stored but have no effect.
        /// </summary>
        internal void Reset(PresentationParameters parameters)
        {
            presentationParameters = parameters;
            if (canvas != null)
            {
                canvas.Dispose();
            }
            Bitmap old = backBuffer;
            backBuffer = new Bitmap(parameters.BackBufferWidth, parameters.BackBufferHeight, PixelFormat.Format32bppRgb);
            canvas = System.Drawing.Graphics.FromImage(backBuffer);
            canvas.InterpolationMode = InterpolationMode.Bilinear;
            canvas.PixelOffsetMode = PixelOffsetMode.Half;
            canvas.TextRenderingHint = TextRenderingHint.AntiAlias;
            canvas.Clear(System.Drawing.Color.Black);

            Viewport viewport = new Viewport();
            viewport.Width = parameters.BackBufferWidth;
            viewport.Height = parameters.BackBufferHeight;
            Viewport = viewport;

            if (!form.IsDisposed)
            {
                form.Picture = backBuffer;
                form.ClientSize = new Size(parameters.BackBufferWidth, parameters.BackBufferHeight);
            }
            if (old != null)
            {
                old.Dispose();
            }
        }

        /// <summary>
        /// Only the back-buffer bitmap is cleared, since there is no depth or stencil buffer here;
        /// XNA's Clear(Color) clears those as well.
        /// </summary>
        public void Clear(Color color)
        {
            canvas.Clear(ToDrawing(color));
        }

        /// <summary>Shows the back buffer in the window.</summary>
        public void Present()
        {
            form.ShowPicture();
        }

        public void Dispose()
        {
            if (disposed)
            {
                return;
            }
            disposed = true;
            if (form != null && form.Picture == backBuffer)
            {
                form.Picture = null;
            }
            canvas.Dispose();
            backBuffer.Dispose();
        }

        internal static System.Drawing.Color ToDrawing(Color color)
        {
            return System.Drawing.Color.FromArgb(color.A, color.R, color.G, color.B);
        }
    }

    public class PresentationParameters
    {
        public int BackBufferWidth { get; set; }
        public int BackBufferHeight { get; set; }
        public MultiSampleType MultiSampleType { get; set; }
        public int MultiSampleQuality { get; set; }
        public RenderTargetUsage RenderTargetUsage { get; set; }
    }

    public class DisplayMode
    {
        internal DisplayMode(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public int Width { get; private set; }
        public int Height { get; private set; }

        public SurfaceFormat Format
        {
            // This is always Color here, whatever format the display really uses.
            get { return SurfaceFormat.Color; }
        }

        public float AspectRatio
        {
            get { return (float)Width / Height; }
        }

        /// <summary>On Windows the whole display is title safe.</summary>
        public Rectangle TitleSafeArea
        {
            get { return new Rectangle(0, 0, Width, Height); }
        }
    }

    public class GraphicsAdapter
    {
        private static readonly GraphicsAdapter defaultAdapter = new GraphicsAdapter();

        private GraphicsAdapter()
        {
        }

        public static GraphicsAdapter DefaultAdapter
        {
            get { return defaultAdapter; }
        }

        /// <summary>The primary screen.</summary>
        public DisplayMode CurrentDisplayMode
        {
            get
            {
                System.Drawing.Rectangle bounds = Screen.PrimaryScreen.Bounds;
                return new DisplayMode(bounds.Width, bounds.Height);
            }
        }

        /// <summary>No multisampling here.</summary>
        public bool CheckDeviceMultiSampleType(DeviceType deviceType, SurfaceFormat surfaceFormat, bool isFullScreen, MultiSampleType sampleType, out int qualityLevels)
        {
            // Every sample type reports as unsupported here, whereas XNA asks the adapter.
            qualityLevels = 0;
            return false;
        }
    }

    /// <summary>
    /// XNA's Viewport also has MinDepth, MaxDepth and projection helpers, which this struct lacks.
    /// </summary>
    public struct Viewport
    {
        public int X { get; set; }
        public int Y { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
    }

    /// <summary>Keeps the render states it is given (nothing is rendered in 3D).</summary>
    public class RenderState
    {
        public RenderState()
        {
            DepthBufferEnable = true;
            DepthBufferWriteEnable = true;
            SourceBlend = Blend.One;
            DestinationBlend = Blend.Zero;
            CullMode = CullMode.CullCounterClockwiseFace;
        }

        public bool DepthBufferEnable { get; set; }
        public bool DepthBufferWriteEnable { get; set; }
        public bool AlphaBlendEnable { get; set; }
        public Blend SourceBlend { get; set; }
        public Blend DestinationBlend { get; set; }
        public CullMode CullMode { get; set; }
    }
}
