// Stands in for FFImageLoading (.Forms, .Svg.Forms, .Transformations and the core's Work): the
// image views and their transformations. Loading and drawing belong to a platform renderer, which
// this build has not: the views hold their values.
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace FFImageLoading.Work
{
    /// <summary>A change applied to a loaded image.</summary>
    public interface ITransformation
    {
    }
}

namespace FFImageLoading.Forms
{
    using FFImageLoading.Work;

    /// <summary>A view that shows an image, cached by the image loader.</summary>
    public class CachedImage : View
    {
        public static readonly BindableProperty SourceProperty =
            BindableProperty.Create(nameof(Source), typeof(ImageSource), typeof(CachedImage));

        public static readonly BindableProperty AspectProperty =
            BindableProperty.Create(nameof(Aspect), typeof(Aspect), typeof(CachedImage), Aspect.AspectFit);

        public static readonly BindableProperty TransformationsProperty =
            BindableProperty.Create(nameof(Transformations), typeof(List<ITransformation>), typeof(CachedImage));

        /// <summary>Raised when the image could not be loaded.</summary>
        public event EventHandler<CachedImageEvents.ErrorEventArgs> Error;

        public ImageSource Source
        {
            get => (ImageSource)GetValue(SourceProperty);
            set => SetValue(SourceProperty, value);
        }

        public Aspect Aspect
        {
            get => (Aspect)GetValue(AspectProperty);
            set => SetValue(AspectProperty, value);
        }

        public List<ITransformation> Transformations
        {
            get => (List<ITransformation>)GetValue(TransformationsProperty);
            set => SetValue(TransformationsProperty, value);
        }

        public bool? BitmapOptimizations { get; set; }

        public bool DownsampleToViewSize { get; set; }

        public bool? FadeAnimationEnabled { get; set; }

        public int? FadeAnimationDuration { get; set; }
    }

    public static class CachedImageEvents
    {
        public class ErrorEventArgs : EventArgs
        {
        }
    }
}

namespace FFImageLoading.Svg.Forms
{
    using FFImageLoading.Forms;

    /// <summary>A <see cref="CachedImage"/> whose source is an SVG.</summary>
    public class SvgCachedImage : CachedImage
    {
    }

    /// <summary>An SVG image, from a file or from its markup.</summary>
    public class SvgImageSource : ImageSource
    {
        /// <summary>The SVG file's name, when the image comes from a file.</summary>
        public string File { get; private set; }

        /// <summary>The SVG markup, when the image comes from a string.</summary>
        public string SvgString { get; private set; }

        public override bool IsEmpty => File == null && SvgString == null;

        public static new SvgImageSource FromFile(string file)
        {
            return new SvgImageSource { File = file };
        }

        public static SvgImageSource FromSvgString(string svg)
        {
            return new SvgImageSource { SvgString = svg };
        }
    }
}

namespace FFImageLoading.Transformations
{
    using FFImageLoading.Work;

    /// <summary>Crops the image to a circle with a border.</summary>
    public class CircleTransformation : ITransformation
    {
        public CircleTransformation(double borderSize, string borderHexColor)
        {
            BorderSize = borderSize;
            BorderHexColor = borderHexColor;
        }

        public double BorderSize { get; }

        public string BorderHexColor { get; }
    }

    [Flags]
    public enum CornerTransformType
    {
        TopLeftRounded = 1,
        TopRightRounded = 2,
        BottomLeftRounded = 4,
        BottomRightRounded = 8
    }

    /// <summary>Rounds the chosen corners of the image.</summary>
    public class CornersTransformation : ITransformation
    {
        public CornersTransformation(double cornersSize, CornerTransformType cornersTransformType, double cropWidthRatio, double cropHeightRatio)
        {
            CornersSize = cornersSize;
            CornersTransformType = cornersTransformType;
            CropWidthRatio = cropWidthRatio;
            CropHeightRatio = cropHeightRatio;
        }

        public double CornersSize { get; }

        public CornerTransformType CornersTransformType { get; }

        public double CropWidthRatio { get; }

        public double CropHeightRatio { get; }
    }

    /// <summary>Tints the image with a color.</summary>
    public class TintTransformation : ITransformation
    {
        public TintTransformation(string hexColor)
        {
            HexColor = hexColor;
        }

        public string HexColor { get; }

        /// <summary>Fills every non-transparent pixel with the color instead of blending it.</summary>
        public bool EnableSolidColor { get; set; }
    }
}
