namespace PERLS.Components.Cards {
    using System.Linq;
    using System.Windows.Input;
    using SkiaSharp.Views.Forms;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    
    
    public partial class CourseCard : BaseCard {
        
        public CourseCard() {
            this.InitializeComponent();
        }
        
        public static readonly BindableProperty SelectItemCommandProperty = BindableProperty.Create("SelectItemCommand", typeof(ICommand), typeof(CourseCard), default(ICommand), defaultBindingMode: BindingMode.OneWay);
        
        public ICommand SelectItemCommand {
            get {
                return ((ICommand)(base.GetValue(SelectItemCommandProperty)));
            }
            set {
                base.SetValue(SelectItemCommandProperty, value);
            }
        }
		
        /// <summary>
        /// Paints a vertical gradient behind the course card.
        /// </summary>
        private void OnCanvasViewPaintSurface (object sender, SkiaSharp.Views.Forms.SKPaintSurfaceEventArgs args)
        {
            // get the canvas and properties
            SkiaSharp.SKImageInfo info = args.Info;
            SkiaSharp.SKCanvas canvas = args.Surface.Canvas;
        
            // clear the canvas
            canvas.Clear ();

            // colors taken from the UI
            Xamarin.Forms.Color backgroundColor = Xamarin.Forms.Color.FromHex("#33000000");
            // The indexer needs CourseCardColor to exist in the application resources.
            Xamarin.Forms.Color cardColor = (Xamarin.Forms.Color)Application.Current.Resources["CourseCardColor"];

            // Define an array of colors for the gradient
            SkiaSharp.SKColor[] colors = new SkiaSharp.SKColor[]
            {
                SkiaSharp.SKColors.Black,
                backgroundColor.ToSKColor(),
                cardColor.ToSKColor(),
                cardColor.ToSKColor(),
                cardColor.ToSKColor()
            };
        
            // Tile mode for the gradient
            SkiaSharp.SKShaderTileMode tileMode = SkiaSharp.SKShaderTileMode.Clamp;

            // Define a paint object
            using (SkiaSharp.SKPaint paint = new SkiaSharp.SKPaint())
            // Create the Gradient
            using (SkiaSharp.SKShader shader = SkiaSharp.SKShader.CreateLinearGradient (new SkiaSharp.SKPoint (0, 0), new SkiaSharp.SKPoint (0, info.Height), colors, tileMode))
            {
                // The paint keeps the shader only for this draw, since both are disposed when the
                // block ends.
                paint.Shader = shader;
        
                // Draw a rectangle that fills the image
                canvas.DrawRect(info.Rect, paint);
            }
        }
    }
}
