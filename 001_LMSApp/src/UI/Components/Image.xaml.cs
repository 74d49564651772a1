/*
 * Shows an image from a URL or local path inside a grid, picking a bitmap view or an SVG view and
 * layering a randomly chosen gradient behind SVG content. Setting Source raises a property change
 * that the control handles itself. Remote addresses are fetched over HTTP and classified by
 * Content-Type, while local paths are classified by file extension, and the result lands in
 * SourceImage and IsSvg. RemoveAndRebuildComponents then adds or removes child views that are
 * built once and bound back to this control, so later changes to aspect, size, margin and
 * transformations reach them without rebuilding. A failed request or a view load error leads to
 * UpdateSourceToFallback, which shows a bundled SVG over the gradient.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;
using FFImageLoading.Transformations;
using FFImageLoading.Work;
using ModernHttpClient;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LMS.App.UI.Components
{
    [XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class Image : ContentView
    {
        /// <summary>
        /// Compared with the file extension of non-network sources after the leading dot is trimmed
        /// and both sides are lowered, so "svg", "SVG" and "Svg" all match.
        /// </summary>
        private const string SVGEXTENSION = "svg";
        /// <summary>
        /// Matched against the response media type with both sides lowered, so a server sending
        /// "Image/SVG+XML" still selects the SVG view.
        /// </summary>
        private const string SVGMIMETYPE = "image/svg+xml";

        /// <summary>
        /// Candidate gradients for the background view, each with two or three stops. This is an
        /// instance field, so every control builds its own copies, and the constructor picks one
        /// collection for Background.
        /// </summary>
        private readonly ObservableCollection<Color>[] GRADIENT_COLORS =
        {
            new ObservableCollection<Color>
            {
                Color.FromHex("#BFBFBF"),
                Color.FromHex("#EEEEEE"),
            },
            new ObservableCollection<Color>
            {
                Color.FromHex("#FDCBF1"),
                Color.FromHex("#E6DEE9"),
                Color.FromHex("#FDCBF1"),
            },
            new ObservableCollection<Color>
            {
                Color.FromHex("#9EB7C5"),
                Color.FromHex("#E2EBF0"),
            },
            new ObservableCollection<Color>
            {
                Color.FromHex("#FDFCFB"),
                Color.FromHex("#E2D1C3"),
            },
            new ObservableCollection<Color>
            {
                Color.FromHex("#FFF1EB"),
                Color.FromHex("#ACE0F9"),
            },
            new ObservableCollection<Color>
            {
                Color.FromHex("#E9DEFA"),
                Color.FromHex("#FBFCDB"),
            },
            new ObservableCollection<Color>
            {
                Color.FromHex("#EADFDF"),
                Color.FromHex("#DEBAB0"),
            },
            new ObservableCollection<Color>
            {
                Color.FromHex("#E3FDF5"),
                Color.FromHex("#FFE6FA"),
            },
            new ObservableCollection<Color>
            {
                Color.FromHex("#FDCBF1"),
                Color.FromHex("#E9DEFA"),
                Color.FromHex("#E6DEE9"),
            },
            new ObservableCollection<Color>
            {
                Color.FromHex("#EE9CA7"),
                Color.FromHex("#FFDDE1"),
            },
            new ObservableCollection<Color>
            {
                Color.FromHex("#E9DEFA"),
                Color.FromHex("#FBFCDB"),
            },
            new ObservableCollection<Color>
            {
                Color.FromHex("#FDDB92"),
                Color.FromHex("#D1FDFF"),
            },
        };

        /// <summary>
        /// Defaults to AspectFill, and the value is bound into both the bitmap view and the SVG
        /// view, so one setting governs both.
        /// </summary>
        public static readonly BindableProperty AspectProperty =
            BindableProperty.Create(
                nameof (Aspect),
                typeof(Aspect),
                typeof(Image),
                Aspect.AspectFill);

        /// <summary>
        /// Holds the raw address or path, and changing it is what starts a load, through the
        /// PropertyChanged handler wired in the constructor.
        /// </summary>
        public static readonly BindableProperty SourceProperty =
            BindableProperty.Create(
                nameof (Source),
                typeof(string),
                typeof(Image),
                null);

        /// <summary>
        /// Starts true so the gradient shows while nothing is loaded. OnChangeSourceAsync turns it
        /// off once the content is a bitmap, and RemoveAndRebuildComponents also shows the gradient
        /// whenever the fallback is active, whatever this value is.
        /// </summary>
        public static readonly BindableProperty HasBackgroundProperty =
            BindableProperty.Create(
                nameof (HasBackground),
                typeof(bool),
                typeof(Image),
                true);

        public Aspect Aspect
        {
            get => (Aspect)GetValue(AspectProperty);
            set
            {
                // Equal values return early, so this setter raises no event and the control's own
                // handler is not re-entered.
                if (Aspect == value)
                {
                    return;
                }

                SetValue(AspectProperty, value);
                OnPropertyChanged(nameof(Aspect));
            }
        }

        public string Source
        {
            get => (string)GetValue(SourceProperty);
            set
            {
                // Ordinal comparison, so changing only the letter case, as in "A.png" to "a.png",
                // counts as a new source and starts a new load.
                if (string.Equals(Source, value, StringComparison.Ordinal))
                {
                    return;
                }

                SetValue(SourceProperty, value);
                OnPropertyChanged(nameof(Source));
            }
        }

        public bool HasBackground
        {
            get => (bool)GetValue(HasBackgroundProperty);
            set
            {
                if (HasBackground == value)
                {
                    return;
                }

                SetValue(HasBackgroundProperty, value);
                OnPropertyChanged(nameof(HasBackground));
            }
        }

        /// <summary>
        /// The private setter means only this class picks the gradient, and the background view
        /// binds its GradientColors to this property by name.
        /// </summary>
        public static readonly BindableProperty BackgroundProperty =
            BindableProperty.Create(
                nameof (Background),
                typeof(ObservableCollection<Color>),
                typeof(Image),
                null);

        public ObservableCollection<Color> Background
        {
            get => (ObservableCollection<Color>)GetValue(BackgroundProperty);
            private set
            {
                if (Equals(Background, value))
                {
                    return;
                }

                SetValue(BackgroundProperty, value);
                OnPropertyChanged(nameof(Background));
            }
        }

        public static readonly BindableProperty CornersProperty =
            BindableProperty.Create(
                nameof(Corners),
                typeof(LMS.App.UI.Enums.UICorner),
                typeof(Image),
                LMS.App.UI.Enums.UICorner.None);

        /// <summary>
        /// Flags value read bit by bit in UpdateImageTransformations; the background view also
        /// receives it through a binding.
        /// </summary>
        public LMS.App.UI.Enums.UICorner Corners
        {
            get => (LMS.App.UI.Enums.UICorner)GetValue(CornersProperty);
            set
            {
                if (Corners == value)
                {
                    return;
                }

                SetValue(CornersProperty, value);
                OnPropertyChanged(nameof(Corners));
            }
        }

        /// <summary>
        /// Zero disables corner rounding for bitmaps, and the bitmap transformation receives only
        /// 65 percent of this value.
        /// </summary>
        public static readonly BindableProperty CornerRadiusProperty =
            BindableProperty.Create(
                nameof(CornerRadius),
                typeof(uint),
                typeof(Image),
                (uint)0);

        public uint CornerRadius
        {
            get => (uint)GetValue(CornerRadiusProperty);
            set
            {
                if (CornerRadius == value)
                {
                    return;
                }

                SetValue(CornerRadiusProperty, value);
                OnPropertyChanged(nameof(CornerRadius));
            }
        }

        /// <summary>
        /// Read only when UpdateImageTransformations runs, which the PropertyChanged handler starts
        /// on corner, radius, width and height changes.
        /// </summary>
        public static readonly BindableProperty CircleProperty =
            BindableProperty.Create(
                nameof(Circle),
                typeof(bool),
                typeof(Image),
                false);

        public bool Circle
        {
            get => (bool)GetValue(CircleProperty);
            set
            {
                if (Circle == value)
                {
                    return;
                }

                SetValue(CircleProperty, value);
                OnPropertyChanged(nameof(Circle));
            }
        }

        /// <summary>
        /// Both SVG size requests default to 60, the same size UpdateSourceToFallback sets for the
        /// fallback icon, and they are bound to the SVG view's WidthRequest and HeightRequest.
        /// </summary>
        public static readonly BindableProperty SvgWidthRequestProperty =
            BindableProperty.Create(
                nameof(SvgWidthRequest),
                typeof(double),
                typeof(Image),
                60d);

        public double SvgWidthRequest
        {
            get => (double )GetValue(SvgWidthRequestProperty);
            set
            {
                if (SvgWidthRequest == value)
                {
                    return;
                }

                SetValue(SvgWidthRequestProperty, value);
                OnPropertyChanged(nameof(SvgWidthRequest));
            }
        }

        public static readonly BindableProperty SvgHeightRequestProperty =
            BindableProperty.Create(
                nameof(SvgHeightRequest),
                typeof(double),
                typeof(Image),
                60d);

        public double SvgHeightRequest
        {
            get => (double )GetValue(SvgHeightRequestProperty);
            set
            {
                if (SvgHeightRequest == value)
                {
                    return;
                }

                SetValue(SvgHeightRequestProperty, value);
                OnPropertyChanged(nameof(SvgHeightRequest));
            }
        }


        /// <summary>
        /// The callback re-announces SvgTransformations whenever the color changes; the list itself
        /// is rebuilt by UpdateSvgTransformations from the PropertyChanged handler.
        /// </summary>
        public static readonly BindableProperty SvgColorProperty =
            BindableProperty.Create(
                nameof(SvgColor),
                typeof(string),
                typeof(Image),
                null,
                propertyChanged: (b, o, n) =>
                {
                    (b as Image)?.OnPropertyChanged(nameof(SvgTransformations));
                });

        public string SvgColor
        {
            get => (string )GetValue(SvgColorProperty);
            set
            {
                if (string.Equals(SvgColor, value, StringComparison.Ordinal))
                {
                    return;
                }

                SetValue(SvgColorProperty, value);
                OnPropertyChanged(nameof(SvgColor));
            }
        }

        /// <summary>
        /// Bound only to the SVG view's Margin; the bitmap view fills the grid without it.
        /// </summary>
        public static readonly BindableProperty SvgMarginProperty =
            BindableProperty.Create(
                nameof(SvgMargin),
                typeof(Thickness),
                typeof(Image),
                null);

        public Thickness SvgMargin
        {
            get => (Thickness)GetValue(SvgMarginProperty);
            set
            {
                if (SvgMargin == value)
                {
                    return;
                }

                SetValue(SvgMarginProperty, value);
                OnPropertyChanged(nameof(SvgMargin));
            }
        }

        /// <summary>
        /// A plain field rather than a bindable property. The child views bind to it by name, so
        /// the OnPropertyChanged call in the setter is what pushes a new image to them.
        /// </summary>
        private ImageSource sourceImage;
        public ImageSource SourceImage
        {
            get => sourceImage;
            protected set
            {
                if (Equals(sourceImage, value))
                {
                    return;
                }

                sourceImage = value;
                OnPropertyChanged(nameof(SourceImage));
            }
        }

        /// <summary>
        /// Decides which child view RemoveAndRebuildComponents keeps. It is set from the response
        /// media type or the file extension, or forced true by the fallback.
        /// </summary>
        private bool isSvg;
        public bool IsSvg
        {
            get => isSvg;
            protected set
            {
                if (isSvg == value)
                {
                    return;
                }

                isSvg = value;
                OnPropertyChanged(nameof(IsSvg));
            }
        }

        /// <summary>
        /// Once true, RemoveAndRebuildComponents keeps the gradient visible even when HasBackground
        /// was turned off for a bitmap.
        /// </summary>
        private bool isDefaultFallback;
        public bool IsDefaultFallback
        {
            get => isDefaultFallback;
            protected set
            {
                if (isDefaultFallback == value)
                {
                    return;
                }

                isDefaultFallback = value;
                OnPropertyChanged(nameof(IsDefaultFallback));
            }
        }

        /// <summary>
        /// Child views created on first need and then reused. RemoveAndRebuildComponents only adds
        /// them to or removes them from gridContainer, so their bindings survive being hidden.
        /// </summary>
        protected GradientView _backgroundView;
        protected CachedImage _imageView;
        protected SvgCachedImage _svgView;

        /// <summary>
        /// Replaced with a new list on each rebuild rather than edited in place, so the
        /// reference-equality check in the setter sees a change and raises the event.
        /// </summary>
        private IList<ITransformation> imageTransformations;
        public IList<ITransformation> ImageTransformations {
            get => imageTransformations;
            protected set
            {
                if (Equals(imageTransformations, value))
                {
                    return;
                }

                imageTransformations = value;
                OnPropertyChanged(nameof(ImageTransformations));
            }
        }

        private IList<ITransformation> svgTransformations;
        public IList<ITransformation> SvgTransformations {
            get => svgTransformations;
            protected set
            {
                if (Equals(svgTransformations, value))
                {
                    return;
                }

                svgTransformations = value;
                OnPropertyChanged(nameof(SvgTransformations));
            }
        }

        public Image()
        {
            // Orders the gradient sets by random Guid keys and takes the first, giving each
            // instance one of the twelve sets at random. It runs before InitializeComponent, so
            // the value is in place before the XAML content is built.
            Background = GRADIENT_COLORS.OrderBy(x => Guid.NewGuid()).First();
            InitializeComponent();
            // Because the subscription comes after InitializeComponent, property changes raised
            // while the XAML is built do not reach the handler; later changes, including ones from
            // bindings, do.
            PropertyChanged += OnPropertyChangedAsync;
        }

        /// <summary>
        /// Handles this control's own PropertyChanged events, so every setter that raises
        /// OnPropertyChanged feeds back into this method. It is async void, so no caller observes
        /// an exception; the network load handles its own failures.
        /// </summary>
        protected async void OnPropertyChangedAsync(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Each event carries one property name, so at most one branch runs. The load is
            // awaited here, but because the handler is async void, the code that raised the event
            // is not held up.
            if (e.PropertyName == SourceProperty.PropertyName)
            {
                await OnChangeSourceAsync();
            }

            // Size changes count because the corner transformation is built with the current Width
            // and Height.
            if (e.PropertyName == CornersProperty.PropertyName ||
                e.PropertyName == CornerRadiusProperty.PropertyName ||
                e.PropertyName == WidthProperty.PropertyName ||
                e.PropertyName == HeightProperty.PropertyName)
            {
                UpdateImageTransformations();
            }

            if (e.PropertyName == SvgColorProperty.PropertyName)
            {
                UpdateSvgTransformations();
            }
        }

        protected async Task OnChangeSourceAsync()
        {
            if (Source != null)
            {
                if (Uri.TryCreate(Source, UriKind.Absolute, out var uri) && !uri.IsFile)
                {
                    // Snapshot of the address this load serves. Comparing it with Source after
                    // each await tells whether a newer assignment has superseded it.
                    var source = Source;
                    // A fresh handler and client for each load, with a limit of 600000 ms, that is
                    // ten minutes, on the request. The handler's caching is turned off, so each
                    // change of Source fetches again.
                    var handler = new NativeMessageHandler(false, new TLSConfig(), null, null)
                    {
                        AllowAutoRedirect = true,
                        DisableCaching = true,
                        Timeout = TimeSpan.FromMilliseconds(600000),
                        UseCookies = true,
                    };

                    // The body is read before this block ends, since the client is disposed at its
                    // close.
                    using (var httpClient = new HttpClient(handler))
                    {
                        var request = new HttpRequestMessage(HttpMethod.Get, uri);
                        HttpResponseMessage response;
                        try
                        {
                            response = await httpClient.SendAsync(request);
                        }
                        catch (Exception)
                        {
                            // No network, an unreachable host or a time-out shows the fallback,
                            // unless a later Source has taken over.
                            if (source == Source)
                            {
                                UpdateSourceToFallback();
                            }
                            return;
                        }

                        // A later Source started its own load while this one waited, so this
                        // older response is dropped.
                        if (source != Source)
                        {
                            return;
                        }

                        if (response.IsSuccessStatusCode)
                        {
                            // SVG is detected from the response Content-Type, not from the URL, so
                            // an address ending in .svg served with another media type, or with
                            // none, is treated as a bitmap.
                            IsSvg = response.Content.Headers.ContentType?.MediaType.ToLower() == SVGMIMETYPE.ToLower();
                            if (IsSvg)
                            {
                                // SVG bodies are read as text because SvgImageSource.FromSvgString
                                // takes the markup itself.
                                var svgContent = await response.Content.ReadAsStringAsync();
                                SourceImage = SvgImageSource.FromSvgString(svgContent);
                            }
                            else
                            {
                                var contentBytes = await response.Content.ReadAsByteArrayAsync();
                                // The bytes are kept in the closure, and each call of the factory
                                // wraps them in a new MemoryStream, so the view can open the image
                                // again without downloading it again.
                                SourceImage = ImageSource.FromStream(() => new MemoryStream(contentBytes));
                            }
                        }
                    }
                }
                else
                {
                    // Local sources are classified by extension alone: "Icons/Home.SVG" gives
                    // ".SVG", then "svg", which matches, while "photo.png" gives "png" and stays a
                    // bitmap.
                    IsSvg = Path.GetExtension(Source).ToLower().TrimStart('.') == SVGEXTENSION.ToLower();
                    // The string converts implicitly to an ImageSource through Xamarin.Forms, and
                    // the bound view then resolves it.
                    SourceImage = Source;
                }
            }

            // The gradient is turned off for bitmaps before the rebuild, so the background view is
            // removed in the same pass that adds the bitmap view.
            if (!IsSvg)
            {
                HasBackground = false;
            }

            // Runs also when Source is null, using the state already held, so the children match
            // the current IsSvg, SourceImage and HasBackground.
            RemoveAndRebuildComponents();
        }

        protected void OnImageLoadingError(object sender, FFImageLoading.Forms.CachedImageEvents.ErrorEventArgs e)
        {
            // Sends an image-loading error from the library down the same fallback path the child
            // views use.
            UpdateSourceToFallback();
        }

        /// <summary>
        /// Swaps in the bundled fallback SVG, shown by the SVG view.
        /// </summary>
        protected void UpdateSourceToFallback()
        {
            // Set before the rebuild so RemoveAndRebuildComponents shows the gradient even when
            // HasBackground is false.
            IsDefaultFallback = true;
            IsSvg = true;
            // The bitmap view leaves before the SVG is set, so it never tries to decode it and
            // fail into this method again.
            if (_imageView != null)
            {
                gridContainer.Children.Remove(_imageView);
            }
            // A bare file name, converted by the implicit string conversion and shown by the SVG
            // view because IsSvg is already true.
            SourceImage = "icon_fallback.svg";
            // The fallback requests 60 by 60, replacing any size the caller set for its own SVG.
            SvgWidthRequest = 60;
            SvgHeightRequest = 60;
            RemoveAndRebuildComponents();
        }

        /// <summary>
        /// Keeps each of the three views in gridContainer only while its condition holds; the
        /// Contains checks stop a view from being added twice. For example, a PNG load leaves IsSvg
        /// and HasBackground false, so the gradient and SVG views are removed and the bitmap view
        /// is added. A later fallback removes the bitmap and adds the gradient and SVG views.
        /// </summary>
        protected void RemoveAndRebuildComponents()
        {
            // Background
            if (HasBackground || IsDefaultFallback)
            {
                // The builder returns at once when the view already exists, so repeated rebuilds
                // only change membership.
                BuildBackgroundView();
                if (!gridContainer.Children.Contains(_backgroundView))
                {
                    gridContainer.Children.Add(_backgroundView);
                }
            }
            else if (_backgroundView != null && gridContainer.Children.Contains(_backgroundView))
            {
                gridContainer.Children.Remove(_backgroundView);
            }

            // Image
            if (SourceImage != null && !IsSvg)
            {
                BuildImageView();
                if (!gridContainer.Children.Contains(_imageView))
                {
                    gridContainer.Children.Add(_imageView);    
                }
            }
            else if (_imageView != null && gridContainer.Children.Contains(_imageView))
            {
                gridContainer.Children.Remove(_imageView);
            }

            // Svg
            if (SourceImage != null && IsSvg)
            {
                BuildSvgView();
                if (!gridContainer.Children.Contains(_svgView))
                {
                    gridContainer.Children.Add(_svgView);    
                }
            }
            else if (_svgView != null && gridContainer.Children.Contains(_svgView))
            {
                gridContainer.Children.Remove(_svgView);
            }
        }

        protected void BuildBackgroundView()
        {
            // The early return means the settings below apply only to the first instance, set up
            // once.
            if (_backgroundView != null)
            {
                return;
            }
            _backgroundView = new GradientView();
            // The binding context is this control, so the string paths below name properties of
            // Image.
            _backgroundView.BindingContext = this;
            _backgroundView.LeftToRight = false;
            _backgroundView.HorizontalOptions = LayoutOptions.FillAndExpand;
            _backgroundView.VerticalOptions = LayoutOptions.FillAndExpand;
            _backgroundView.SetBinding(GradientView.GradientColorsProperty, "Background");
            _backgroundView.SetBinding(GradientView.CornersProperty, "Corners");
            _backgroundView.SetBinding(GradientView.CornerRadiusProperty, "CornerRadius");
        }

        protected void BuildImageView()
        {
            if (_imageView != null)
            {
                return;
            }
            
            _imageView = new CachedImage();
            _imageView.BindingContext = this;
            // Downsampling to the view size is off, so the bitmap is decoded at its own size.
            _imageView.BitmapOptimizations = true;
            _imageView.DownsampleToViewSize = false;
            _imageView.FadeAnimationEnabled = true;
            _imageView.FadeAnimationDuration = 300;
            // Copies the current list as a starting value, and the binding below replaces it
            // whenever ImageTransformations is announced.
            _imageView.Transformations = ImageTransformations?.ToList();
            _imageView.HorizontalOptions = LayoutOptions.FillAndExpand;
            _imageView.VerticalOptions = LayoutOptions.FillAndExpand;
            _imageView.SetBinding(CachedImage.AspectProperty, "Aspect");
            _imageView.SetBinding(CachedImage.SourceProperty, "SourceImage");
            _imageView.SetBinding(CachedImage.TransformationsProperty, "ImageTransformations");
            // Any load error in this view switches to the fallback. The handler is attached only
            // once because the view is built only once.
            _imageView.Error += (s, e) => UpdateSourceToFallback();
        }

        protected void UpdateImageTransformations()
        {
            ImageTransformations = new List<ITransformation>();

            if (Circle)
            {
                // The circle transformation, with its fixed border arguments, is listed before the
                // corner one.
                ImageTransformations.Add(new CircleTransformation(15, "#FFFFFF"));
            }

            // Each UICorner bit maps to the matching library flag or to zero; the literal 0
            // converts implicitly to the enum.
            var topLeft = (Corners & UI.Enums.UICorner.TopLeft) > 0 ? FFImageLoading.Transformations.CornerTransformType.TopLeftRounded : 0;
            var topRight = (Corners & UI.Enums.UICorner.TopRight) > 0 ? FFImageLoading.Transformations.CornerTransformType.TopRightRounded : 0;
            var bottomLeft = (Corners & UI.Enums.UICorner.BottomLeft) > 0 ? FFImageLoading.Transformations.CornerTransformType.BottomLeftRounded : 0;
            var bottomRight = (Corners & UI.Enums.UICorner.BottomRight) > 0 ? FFImageLoading.Transformations.CornerTransformType.BottomRightRounded : 0;

            // For example, Corners set to TopLeft and BottomRight with CornerRadius 20 gives
            // TopLeftRounded|BottomRightRounded and a radius of 20 * 0.65 = 13, sized to the
            // current Width and Height.
            var corners = topLeft | topRight | bottomLeft | bottomRight;
            if (corners > 0 && CornerRadius > 0)
            {
                ImageTransformations.Add(new FFImageLoading.Transformations.CornersTransformation(CornerRadius * .65, corners, Width, Height));
            }

            // Raised again after filling, because the setter announced the list while it was still
            // empty; this second event pushes the filled list to the bound view.
            OnPropertyChanged(nameof(ImageTransformations));
        }

        protected void BuildSvgView()
        {
            if (_svgView != null)
            {
                return;
            }
            
            _svgView = new SvgCachedImage();
            _svgView.BindingContext = this;
            _svgView.DownsampleToViewSize = false;
            _svgView.FadeAnimationEnabled = true;
            _svgView.FadeAnimationDuration = 300;
            _svgView.Transformations = SvgTransformations?.ToList();
            // Centred rather than filling, so the SVG keeps its requested size within the grid.
            _svgView.HorizontalOptions = LayoutOptions.Center;
            _svgView.VerticalOptions = LayoutOptions.Center;
            _svgView.SetBinding(CachedImage.AspectProperty, "Aspect");
            _svgView.SetBinding(CachedImage.MarginProperty, "SvgMargin");
            _svgView.SetBinding(CachedImage.SourceProperty, "SourceImage");
            _svgView.SetBinding(CachedImage.TransformationsProperty, "SvgTransformations");
            _svgView.SetBinding(CachedImage.WidthRequestProperty, "SvgWidthRequest");
            _svgView.SetBinding(CachedImage.HeightRequestProperty, "SvgHeightRequest");
            // Errors here also go to the fallback, which replaces this view's source with the
            // bundled SVG.
            _svgView.Error += (s, e) => UpdateSourceToFallback();
        }

        protected void UpdateSvgTransformations()
        {
            // A new list each time, so the setter's reference check sees a change.
            SvgTransformations = new List<ITransformation>();

            // A null, empty or whitespace color leaves the list empty, so the SVG is drawn with
            // its own colors.
            if (!string.IsNullOrWhiteSpace(SvgColor))
            {
                var colorTransform = new TintTransformation(SvgColor);
                // Asks the tint to apply SvgColor as a solid fill.
                colorTransform.EnableSolidColor = true;
                SvgTransformations.Add(colorTransform);
            }

            // Announced again after the list is filled, as in UpdateImageTransformations.
            OnPropertyChanged(nameof(SvgTransformations));
        }
    }
}
